/*
 * Places Transforms along the z axis by draw layer: 14 live layers start at z 5, and 12 dead
 * layers follow them, each 1.5 deep. Static per-layer counters cycle through three sublayers, so
 * successive objects set on one layer get different depths.
 */
using UnityEngine;
public class DrawingOrder 
{		
	private const int Z_LIVE_LAYERS = 14;
	private const int Z_DEAD_LAYERS = 12; 
	private const int Z_LIVE_LAST = Z_LIVE_LAYERS - 1; 
	private const int Z_DEAD_LAST = Z_DEAD_LAYERS - 1; 
	
	private const float Z_LAYER_WIDTH = 1.5f;
	private const int Z_SUBLAYERS = 3;
	private const float Z_OFFSET = Z_LAYER_WIDTH / Z_SUBLAYERS;
	private const float Z_LIVE = 5;
	
	private const float Z_DEAD = 27.5f;
	
	private const float isometryX = 0.1f;
	private const float isometryY = 0.25f;
	private const float isometryXLerp = 0.2f;
	private const float isometryYLerp = 0.5f;
		
	
	private static float[] liveLayers = new float[ Z_LIVE_LAYERS ];
	private static float[] deadLayers = new float[ Z_DEAD_LAYERS ];
	
	private static bool layersReady = false;
	
	public static void SetLayer ( Transform visual, int layer, bool live, bool isometry = false )
	{
		if ( !layersReady )
		{
			for ( int i = 0; i < Z_LIVE_LAYERS; i++ )
			{
				liveLayers [i] = 0;
			}
			for ( int i = 0; i < Z_DEAD_LAYERS; i++ )
			{
				deadLayers [i] = 0;
			}
			layersReady = true;
		}
		
		if ( live )
		{
			if ( layer < Z_LIVE_LAYERS && layer > -1 )
			{
				Vector3 pos = visual.position;
				// Layers outside the range are ignored. Example for live layer 2: calls give z 8,
				// then 8.5, then 9, then 8 again as the counter wraps.
				pos.z = liveLayers [layer] + layer * Z_LAYER_WIDTH + Z_LIVE;
				visual.position = pos;
				
				if ( isometry )
				{
					pos = visual.localPosition;
					// lerp is 0, 1/3 or 2/3, so local y for live layers goes -0.15, about 0.017,
					// then about 0.183.
					float lerp = liveLayers [layer] / Z_LAYER_WIDTH;
					pos.y = -isometryY + isometryYLerp * lerp + isometryX;
					visual.localPosition = pos;
				}
				
				// Adding 0.5 modulo 1.5 wraps the counter back to 0 after three objects.
				liveLayers [layer] = (liveLayers [layer] + Z_OFFSET) % (Z_LAYER_WIDTH);
			}
		}
		else
		{
			if ( layer < Z_DEAD_LAYERS && layer > -1 )
			{
				Vector3 pos = visual.position;
				// Dead layers are offset past all 14 live layers, so dead layer 0 starts at z 26.
				pos.z = deadLayers [layer] + (layer + Z_LIVE_LAYERS) * Z_LAYER_WIDTH + Z_LIVE;
				visual.position = pos;				
				if ( isometry )
				{
					pos = visual.localPosition;
					float lerp = deadLayers [layer] / Z_LAYER_WIDTH;
					pos.y = -isometryY + isometryYLerp * lerp;
					visual.localPosition = pos;
				}
				deadLayers [layer] = (deadLayers [layer] + Z_OFFSET) % (Z_LAYER_WIDTH);
			}
		}
	}
}
