/*
 * Draws a store item's fields as stacked labels at a set screen position, with Buy and Use buttons
 * that call the item's Purchase and Reduce.
 */
using UnityEngine;

public class StuffVisual : MonoBehaviour
{
	private const float HEIGHT = 25, LENGTH = 200;
	private GameStore.Stuff stuff;
	private float x, y;
	
	public void Set(GameStore.Stuff stuff, float x, float y)
	{
		this.stuff = stuff;
		this.x = x;
		this.y = y;
	}
	
	private void OnGUI()
	{
		if (stuff != null)
		{
			// Each row moves down by HEIGHT, 25 pixels, so the seventh label sits 150 pixels below
			// y.
			float curX = x, curY = y;
		
			GUI.Label(new Rect(curX, curY, LENGTH, HEIGHT), "id:" + stuff.GetID());
			curY += HEIGHT;
			GUI.Label(new Rect(curX, curY, LENGTH, HEIGHT), "aid:" + stuff.GetAppId());
			curY += HEIGHT;
			GUI.Label(new Rect(curX, curY, LENGTH, HEIGHT), "name:" + stuff.GetName());
			curY += HEIGHT;
			GUI.Label(new Rect(curX, curY, LENGTH, HEIGHT), "price:" + stuff.GetPrice());
			curY += HEIGHT;
			GUI.Label(new Rect(curX, curY, LENGTH, HEIGHT), "gold:" + stuff.GetGold());
			curY += HEIGHT;
			GUI.Label(new Rect(curX, curY, LENGTH, HEIGHT), "count:" + stuff.GetCount());
			curY += HEIGHT;
			GUI.Label(new Rect(curX, curY, LENGTH, HEIGHT), "maxCount:" + stuff.GetMaxCount());
			curY += HEIGHT;
			
			// Buy shows while the count is below the maximum, or always when the maximum is zero
			// or less.
			if (stuff.GetCount() < stuff.GetMaxCount() || stuff.GetMaxCount() <= 0)
			{
				if (GUI.Button(new Rect(curX, curY, 100, HEIGHT), "Buy"))
					stuff.Purchase();
				curY += HEIGHT;
			}
			
			// Use removes one unit and appears only while the count is positive.
			if (stuff.GetCount() > 0)
			{
				if (GUI.Button(new Rect(curX, curY, 100, HEIGHT), "Use"))
					stuff.Reduce(1);
			}
		}
	}
}
