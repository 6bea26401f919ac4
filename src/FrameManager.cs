/*
 * Shows one model per keyframe of a frame-by-frame animation. SetFrames takes the frame list and
 * looks at childless mesh frames with the most common vertex count: it keeps the first as a shared
 * sprite and destroys the rest, so their frames are drawn by rewriting that sprite's mesh.
 * CalculateData remaps those frames' UVs into the sprite mesh's UV space. Init stores the result
 * on a mesh clone, and AnimUpdate shows whichever object or sprite frame matches the rounded
 * keyframe.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-frame UV and vertex arrays, indexed like the manager's frame list; entries stay null for
/// frames that keep their own object.
/// </summary>
public struct FrameData
{
	public Vector2[][] uvs
	{
		get;
		private set;
	}
	
	public Vector3[][] vrtx
	{
		get;
		private set;	
	}

	public FrameData(Vector2[][] frmUvs, Vector3[][] frmVrtxPos) : this()
	{
		uvs 	= frmUvs;
		vrtx	= frmVrtxPos;
	}

	/// <summary>
	/// Divides each UV by tiling and then adds offset, writing into the arrays in place; e.g. uv
	/// (0.5, 0.5) with tiling (2, 2) and offset (0.1, 0) becomes (0.35, 0.25).
	/// </summary>
	public void OffsetUV(Vector2 tiling, Vector2 offset)
	{
		for (int i = 0, im = uvs.GetLength(0); i < im; i++)
		{
			Vector2[] uvArr = uvs[i];
			// Frames that keep their own objects have no UVs here.
			if (uvArr == null)
			{
				continue;
			}
			
			for (int j = 0, jm = uvArr.Length; j < jm; j++)
			{
				Vector2 uv = uvArr[j];
				uv.x /= tiling.x;
				uv.y /= tiling.y;
				uv.x += offset.x;
				uv.y += offset.y;
				uvArr[j] = uv;
			}
			uvs[i] = uvArr;	
		}	
	}
}

public class FrameManager : MonoBehaviour
{	
	/// <summary>
	/// Parallel to frames and spriteMeshs. It is null for the frame that became animSprite, and
	/// holds a destroyed object for frames merged into it, which Unity's == also reports as null.
	/// </summary>
	[SerializeField]
	private GameObject[] 		objs;
	
	[SerializeField, HideInInspector]
	private Mesh[] 				spriteMeshs;
	
	[SerializeField, HideInInspector]
	private Vector2[] 			spriteBaseUv;
	
	[SerializeField, HideInInspector]
	private int[] 				frames;
	
	/// <summary>
	/// Keyframe to show; it is rounded before being compared with frames.
	/// </summary>
	[SerializeField]
	private float				frm_KeyAnimFrame;
	
	private Vector3				animFrames;
	
	[SerializeField, HideInInspector]
	private GameObject 			animSprite;
	
	[SerializeField]
	private Mesh 				animMesh;
	
	private bool				onCrossHold;
	
	/// <summary>
	/// Last keyframe drawn; -1 forces the next AnimUpdate to redraw.
	/// </summary>
	private float 				curFrame = -1;
	
	[SerializeField, HideInInspector]
	private int staticListIndex = -1;
	
	public 	Vector2[][] 		frmUvs 			{ get; private set; }
	public 	Vector3[][] 		frmVrtxPos 		{ get; private set; }	
	/// <summary>
	/// Vertices now on the sprite mesh, or null while a separate object is shown; FrameScaler
	/// scales from this.
	/// </summary>
	public	Vector3[] 			curFrmVrtx 		{ get; private set; }
	
	
	private void Awake()
	{
		frm_KeyAnimFrame = 0;
	}
	
	public FrameData CalculateData()
	{
	
		FrameData frmData = new FrameData();
		
		// Without a merged sprite the result is a default FrameData with null arrays.
		if (animSprite != null)
		{
			// spriteBaseUv must have at least as many entries as animMesh.uv, as both loops index
			// it by that length.
			Vector2[] meshBakeUv 	= animMesh.uv;
			
			Vector2 meshBakeUvCenter = new Vector2();
			Vector2 spriteBaseUvCenter = new Vector2();
			
			for (int i = 0, im = meshBakeUv.Length; i < im; i++)
			{
				meshBakeUvCenter += meshBakeUv[i];
				spriteBaseUvCenter += spriteBaseUv[i];
			}
			
			meshBakeUvCenter /= meshBakeUv.Length;
			spriteBaseUvCenter /= meshBakeUv.Length;
			
			Vector2 meshBakeUvScaleRate = new Vector2();
			Vector2 spriteBaseUvScaleRate = new Vector2();
			
			for (int i = 0, im = meshBakeUv.Length; i < im; i++)
			{
				meshBakeUvScaleRate.x += Mathf.Abs(meshBakeUv[i].x - meshBakeUvCenter.x);
				meshBakeUvScaleRate.y += Mathf.Abs(meshBakeUv[i].y - meshBakeUvCenter.y);
				
				spriteBaseUvScaleRate.x += Mathf.Abs(spriteBaseUv[i].x - spriteBaseUvCenter.x);
				spriteBaseUvScaleRate.y += Mathf.Abs(spriteBaseUv[i].y - spriteBaseUvCenter.y);
			}
			
			// The per-axis scale is the ratio of mean absolute spread about each centroid, and the
			// offset moves the scaled base centroid onto the baked one; e.g. baked x 0.5 and 1
			// against base x 0 and 1 give scale 0.5 and offset 0.5.
			Vector2 uvScale = new Vector2(meshBakeUvScaleRate.x / spriteBaseUvScaleRate.x, meshBakeUvScaleRate.y / spriteBaseUvScaleRate.y);
			Vector2 uvOffset = meshBakeUvCenter - new Vector2(spriteBaseUvCenter.x * uvScale.x, spriteBaseUvCenter.y * uvScale.y);
			
			frmUvs = new Vector2[objs.Length][];
			frmVrtxPos = new Vector3[objs.Length][];
			
			for (int i = 0, im = objs.Length; i < im; i++)
			{
				Vector2[] frmUv = null;
				Vector3[] frmVrtx = null;
				
				// Only frames drawn through the sprite get data: their base mesh UVs, remapped
				// with that scale and offset.
				if (objs[i] == null)
				{
					Mesh baseMesh = spriteMeshs[i];
					
					frmVrtx = baseMesh.vertices;
					frmUv = baseMesh.uv;
					
					for (int j = 0, jm = frmUv.Length; j < jm; j++)
					{
						Vector2 frmUvVal = frmUv[j];
						
						frmUvVal = new Vector2(frmUvVal.x * uvScale.x, frmUvVal.y * uvScale.y) + uvOffset; 
						
						frmUv[j] = frmUvVal;
					}
				}
				
				frmUvs[i] = frmUv;
				frmVrtxPos[i] = frmVrtx;
				
			}
			
			frmData = new FrameData(frmUvs, frmVrtxPos);
		}
		
		return frmData;
	}
	
	/// <summary>
	/// Call with CalculateData's result. The sprite gets its own clone of animMesh, so per-frame
	/// writes go to that clone; then everything is hidden.
	/// </summary>
	public void Init(FrameData frmData)
	{
		if (animSprite != null)
		{
			frmUvs = frmData.uvs;
			frmVrtxPos = frmData.vrtx;
			
			MeshFilter mf = animSprite.GetComponent<MeshFilter>();
			animMesh = (Mesh)GameObject.Instantiate(animMesh);
			mf.sharedMesh = animMesh;
		}
		
		ResetManager();
	}
	
	/// <summary>
	/// Hides the sprite and every frame object and sets curFrame to -1, so the next AnimUpdate
	/// redraws even for an unchanged keyframe.
	/// </summary>
	private void ResetManager()
	{
		
		if (animSprite != null)
		{
			animSprite.SetActiveRecursively(false);
		}
		
		for (int i = 0, im = objs.Length; i < im; i++)
		{
			GameObject go = objs[i];
			
			if (go != null)
			{
				go.SetActiveRecursively(false);
			}
		}
		
		curFrame = -1;
	}
	
	public void ModuleUpdate()
	{
		AnimUpdate();		
	}
	
	public void AnimUpdate()
	{
		frm_KeyAnimFrame = Mathf.RoundToInt(frm_KeyAnimFrame);
		
		if (curFrame != frm_KeyAnimFrame && !onCrossHold)
		{
			bool onRender = false;
			
			// Indexes objs by the length of frames; SetFrames makes both arrays the same length.
			for (int i = 0, im = frames.Length; i < im; i++)
			{
				GameObject go = objs[i];
				
				// Each entry whose frame matches is shown; if several sprite frames match, the
				// last one's data stays on the mesh.
				if (frames[i] == frm_KeyAnimFrame)
				{
					if (go != null)
					{
						curFrmVrtx = null;
						go.SetActiveRecursively(true);
						
						onRender = true;
						
						if (animSprite != null)
						{
							animSprite.SetActiveRecursively(false);
						}
					}
					else if (animSprite != null)
					{
						// Merged frame: the shared sprite is shown, with this frame's UVs and
						// vertices written into its mesh.
						if (!animSprite.active)
						{
							animSprite.SetActiveRecursively(true);
						}
						
						curFrmVrtx = frmVrtxPos[i];
						
						animMesh.uv = frmUvs[i];
						animMesh.vertices = curFrmVrtx;
						
						onRender = true;
					}
					
				}
				else
				{
					if (go != null)
					{
						if (go.active)
						{
							if (go != null)
								go.SetActiveRecursively(false);
						}
					}
				}
			}
			
			// If no entry matched, nothing stays visible, since non-matching objects were hidden
			// in the loop.
			if (!onRender && animSprite != null)
			{
				animSprite.SetActiveRecursively(false);
			}
			
			curFrame = frm_KeyAnimFrame;
		}
	}

	/// <summary>
	/// Only z carries the keyframe; x and y are ignored.
	/// </summary>
	public void SetAnimValue(Vector3 val)
	{
		frm_KeyAnimFrame = Mathf.RoundToInt(val.z);
	}

	public void SetOnHold(bool val)
	{
		onCrossHold = val;
	}

	/// <summary>
	/// The first pass tallies how many frames have each vertex count. Unless dontMergeSprites is
	/// set, the second pass merges childless mesh frames with the most common count into one
	/// sprite.
	/// </summary>
	public void SetFrames(FrameObject[] gmFrames, bool dontMergeSprites)
	{
		int framesCount = gmFrames.Length;
		objs = new GameObject[framesCount];
		frames = new int[framesCount];
		spriteMeshs = new Mesh[framesCount];

		List<KeyValuePair<int, int>> vertexCounts = new List<KeyValuePair<int, int>>();

		//fill list with unique modelsAnim vertices count
		for (int i = 0; i < framesCount; i++)
		{
			GameObject modelObj = gmFrames[i].gm;
			
			MeshFilter meshFilter = modelObj.GetComponent<MeshFilter>();
			
			if (meshFilter == null)
			{
				continue;
			}

			int vertCount = meshFilter.sharedMesh.vertices.Length;

			bool onAdded = false;

			for (int j = 0, jm = vertexCounts.Count; j < jm; j++)
			{
				KeyValuePair<int, int> vc = vertexCounts[j];

				if (vc.Key == vertCount) 
				{
					vertexCounts[j] = new KeyValuePair<int, int>(vc.Key, vc.Value + 1);
					onAdded = true;
					break;
				}
			}

			if (!onAdded) 
			{
				vertexCounts.Add (new KeyValuePair<int, int>(vertCount, 1));
			}
		}

		//get appropriate vertex count
		int maxCount = 0;
		int maxVertexCount = 0;

		// Only a strictly larger tally wins, so ties keep the count seen first; with no MeshFilter
		// at all, maxVertexCount stays 0.
		foreach (KeyValuePair<int, int> vc in vertexCounts)
		{
			if (vc.Value > maxCount)
			{
				maxCount = vc.Value;
				maxVertexCount = vc.Key;
			}
		}

		for (int i = 0, im = framesCount; i < im; i++)
		{
			FrameObject frameData = gmFrames[i];	
			
			GameObject modelObj = frameData.gm;
			
			frames[i] = frameData.frame;
			
			objs[i] = modelObj;
			
			if (modelObj.transform.childCount == 0)
			{
				MeshFilter meshFilter = modelObj.GetComponent<MeshFilter>();

				if (meshFilter == null || dontMergeSprites) 
					continue;
				
				Mesh msh = meshFilter.sharedMesh;
				
				Vector2[] uvs = msh.uv;
				
				// Frames whose UV count differs from the chosen count, or that carry a
				// FrameScaler, stay separate objects.
				if (uvs.Length != maxVertexCount || modelObj.GetComponent<FrameScaler>())
				{
					continue;
				}

				spriteMeshs[i] = msh;
				
				// The first qualifying frame becomes animSprite; later ones are destroyed, keeping
				// only their mesh in spriteMeshs.
				if (animSprite != null)
				{
					GameObject.DestroyImmediate (modelObj);
				}
				else
				{
					animSprite = modelObj;
					animMesh = animSprite.GetComponent<MeshFilter>().sharedMesh;
					spriteBaseUv = uvs;
					objs[i] = null;
					FrameScaler fs = animSprite.GetComponent<FrameScaler>();
					if (fs)
					{
						fs.SetFrameManager(this);
					}
				}
			}
		}
	}
	
	private void OnDestroy()
	{
		frmVrtxPos = null;
		frmUvs = null;
		Mesh.Destroy(animMesh);
	}
	
	private void OnEnable()
	{
		ResetManager();
	}
}
