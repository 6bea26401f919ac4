/*
 * A full-screen sprite overlay that Info switches on and off through Enabled; it starts disabled.
 */
using UnityEngine;

public class MainMenuToner : MonoBehaviour {
	
	private exSprite sprite;

    public static MainMenuToner Instane { private set; get; }

    public bool Enabled {
		set {
			sprite.enabled = value;
		}

		get {
			return sprite.enabled;
		}
	}

    void Awake() {
        Instane = this;
		sprite = GetComponent<exSprite>();
		
		Camera camera = GameObject.FindGameObjectWithTag("UI_Camera").camera;

		float h = camera.orthographicSize * 2;
		float w = h * camera.aspect;
		// Scale is view size divided by sprite size. For example, orthographicSize 5 and aspect
		// 1.5 give a 15 × 10 view, and a sprite 30 units wide gets scaleW 0.5.
		float scaleW = w / sprite.width;
		float scaleH = h / sprite.height;

		sprite.scale = new Vector2(scaleW, scaleH);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);

		// заставляем спрайт занимать весь экран

		Enabled = false;
	}
}
