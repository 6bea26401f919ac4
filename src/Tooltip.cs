/*
 * Wraps the exSprite on the same object. SetSprite swaps the image by atlas name and rebuilds the
 * mesh, Width and Height give the scaled size, and Show maps to the enabled flag. Start hides it.
 */
using UnityEngine;

public class Tooltip : MonoBehaviour 
{
	exSprite sprite;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<exSprite>();
		Show = false;
	}
	
	public void SetSprite(string spriteName) {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(spriteName));
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
	}
	
	public float Width {
		get {
			// Sprite width times x scale: width 200 at scale 0.02 gives 4 units.
			return sprite.scale.x * sprite.width;
		}
	}
	
	public float Height {
		get {
			return sprite.scale.y * sprite.height;
		}
	}
	
	public bool Show {
		get {
			return sprite.enabled;
		}
		set {
			sprite.enabled = value;
		}
	}
}
