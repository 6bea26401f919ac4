/*
 * Draws a short lightning strike between two points. StartLighting records the ends, shows the
 * sprite and plays the lightning sound. For 0.3 seconds after that, Update places the sprite along
 * the line from the start to a hit point. Afterwards it hides the sprite and parks it at
 * outsidePosition.
 */
using UnityEngine;

public class RevivalLightningAnim : PlayObject
{
	private const string LIGHTNING = "Hermes/Lightning";
	
	[SerializeField] private Transform lightingTransform;
	private bool show;
	private int lightningSoundIndex; 
	
	public override string GetKeyName()
	{
		return "revivalLightning";
	}
	
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			lightingTransform.renderer.enabled = false;
			
			lightingTransform.position = outsidePosition;
			lightingTransform.localScale = new Vector3(2f, 2f, 2f);
			
			lightningSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(LIGHTNING);
			
		}
	}

	private static Vector3 outsidePosition = new Vector3(-100f, 0f, 0f);
	
	public void StartLighting(Vector3 start, Vector3 finish)
	{
		lightTick = 0;
		// With one flash the hit point is chosen on the first frame only, so the bolt stays fixed
		// for the whole strike.
		flashCount = 1;
		
		start.z -= 0.1f;
		finish.z -= 0.1f;
		
		this.start = start;
		this.finish = finish;

		lightingTransform.renderer.enabled = true;
		
		show = true;

		// The second source is used while the first still plays, as when the revival strikes twice
		// in quick succession.
		if (HermesSourcesStorage.Instance.Lightning.isPlaying)
		{
			SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Lightning_2, lightningSoundIndex, QueueType.NotEnqueueForce);
		} else {
			SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Lightning, lightningSoundIndex, QueueType.NotEnqueueForce);
		}
	}

	private float lightTick;
	private int flashCount;

	private Vector3 boltStart;
	private Vector3 playerPos;
	private Vector3 hitPos;
	private Vector3 diff;
	private Vector3 middle;
	private Vector3 start;
	private Vector3 finish;

	void Update()
	{
		// Returns when the sprite is missing or nothing is showing; only a strike advances the timer.
		if (lightingTransform == null || !show)
		{
			return;
		}

		lightTick += Time.deltaTime;
		
		if (lightTick < 0.3f)
		{
			boltStart = start;
			boltStart.z = 0f;
			playerPos = finish;
			playerPos.x += Random.Range(-0.5f, 0.5f);
			
			if (flashCount > 0)
			{
				hitPos = playerPos;
				flashCount --;
			}
			
			diff = hitPos - boltStart;
			
			
			// Example: start (0, 0) and hit (3, 4) put the sprite at (2.1, 2.8), with rotation
			// atan2(4, 3) ≈ 53.1° plus 180, about 233.1°.
			middle = boltStart + diff * 0.7f;
			
			lightingTransform.rotation = Quaternion2DHelper.RotationWithDegrees(Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + 180);
			
			lightingTransform.position = middle;
			lightingTransform.renderer.enabled = true;
		} else {
			show = false;
			lightingTransform.renderer.enabled = false;
			lightingTransform.position = outsidePosition;
		}
	}
}
