/*
 * Background layer that moves one tooltip. SetTooltip shows an image just past the camera view's
 * right edge. UpdateLayer shifts this object by three quarters of each scroll delta and hides the
 * tooltip once it is well past the left edge. cam is read in Start, so SetTooltip needs Start to
 * have run.
 */
using UnityEngine;

public class TooltipManager : MonoBehaviour, IBackgroundLayer {
	private const float MAX_CAM_SIZE = 8f;
	
	#region параметры
	Camera cam;
	[SerializeField] Tooltip tooltip;
	#endregion
	
	void Start () {
		cam = Camera.mainCamera;
	}
	
	void Awake () {
		Instance = this;
	}
	
	public static TooltipManager Instance { get; private set; }
		
	public void UpdateLayer(float dx, float px) {
		
        Vector3 pos = transform.position;
		pos.x += dx * 0.75f;
		transform.position = pos;
		
		if (tooltip.Show) {
			// Hides once the camera's left edge, x − orthographicSize·aspect, passes the tooltip's
			// right side plus a 2-unit margin.
			if (cam.transform.position.x - cam.orthographicSize * cam.aspect > 
					(tooltip.transform.position.x + tooltip.Width * 0.5f + 2.0f)) {
				
				tooltip.Show = false;
			}
		}
	}
	
	public void SetTooltip(string imageName) {
		tooltip.Show = true;
		tooltip.SetSprite(imageName);
		
		// рассчитать x из текущей позиции камеры
		float right = 0;
		right = cam.transform.position.x + 
					cam.orthographicSize * cam.aspect;

		Vector3 pos = tooltip.transform.position;
		// The centre sits half a width past the right edge, so the tooltip starts just out of
		// view. Camera x 10, size 5, aspect 1.5 and width 4 give 10 + 7.5 + 2 = 19.5.
		pos.x = right + tooltip.Width * 0.5f;
		tooltip.transform.position = pos;
	}
}
