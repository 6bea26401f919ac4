/*
 * Plays a timed flight of one sprite from Update. For SUN_TIME seconds it glides from startPos to
 * sunPos. For the next FIRE_TIME seconds of its own counter it burns, jitters near sunPos and
 * fades both flags. It then drops to downPos over DOWN_TIME seconds and stays there. Refresh
 * restarts the sequence and also runs from Start.
 */
using UnityEngine;

public class Ikar : MonoBehaviour
{
    #region Constants

	private const string NORMAL_IKAR = "Ikar_1";
	private const string FIRE_IKAR = "Ikar_2";
	private const string DOWN_IKAR = "Ikar_3";

	private const string NORMAL_FLAG = "wecome";
	private const string FIRE_FLAG = "wecome_burn";

	private const float SUN_METERS = 400f;
	private const float DOWN_METERS = 50f;

	private const float FIRE_TIME = 1f;
	private const float SUN_TIME = 36f;
	private const float DOWN_TIME = 7f;

    #endregion


    #region Properties and Variables

    public static Ikar Instance { get; private set; }

	[SerializeField]private exSprite ikar;
	[SerializeField]private exSprite flag;
	[SerializeField]private exSprite flagBurn;

	[SerializeField]private Transform startPos;
	[SerializeField]private Transform sunPos;
	[SerializeField]private Transform downPos;

	[SerializeField]private Material mat;

	#endregion


	private Transform ikarTransform;
	private float fireTime, time;



	/// <summary>
	/// Puts the sprite back at startPos with the first image and zeroes both timers, which sends
	/// Update back to the glide phase. The plain flag becomes opaque and the burning flag is
	/// hidden.
	/// </summary>
	public void Refresh()
	{
		ikar.SetSprite(ikar.atlas, ikar.atlas.GetIndexByName(NORMAL_IKAR));
		ikarTransform.position = startPos.position;
		fireTime = time = 0f;

		flagBurn.enabled = false;
		flag.color = new Color(1, 1, 1, 1);
	}



	#region monobehaviors

	void Awake()
	{
		Instance = this;
		ikarTransform = ikar.transform;
	}


	void Start()
	{
		// The three anchors are moved onto the sprite's depth so the Lerp calls below change only
		// x and y.
		if (startPos.position.z != ikarTransform.position.z)
		{
			Vector3 v = startPos.position;
			v.z = ikarTransform.position.z;
			startPos.position = v;
		}
		if (sunPos.position.z != ikarTransform.position.z)
		{
			Vector3 v = sunPos.position;
			v.z = ikarTransform.position.z;
			sunPos.position = v;
		}
		if (downPos.position.z != ikarTransform.position.z)
		{
			Vector3 v = downPos.position;
			v.z = ikarTransform.position.z;
			downPos.position = v;
		}

		Refresh();
	}


	void Update()
	{
		time += Time.deltaTime;

		if (time < SUN_TIME)
		{
			ikarTransform.position = Vector3.Lerp(startPos.position, sunPos.position, Mathf.Min(1, time / SUN_TIME));
		}
		else if (fireTime < FIRE_TIME)
		{
			// A zero counter marks the first frame of the fire phase, so the sprite swap and flag
			// enable run once.
			if (fireTime == 0f)
			{
				ikar.SetSprite(ikar.atlas, ikar.atlas.GetIndexByName(FIRE_IKAR));
				flagBurn.enabled = true;
			}

			fireTime += Time.deltaTime;
			// With FIRE_TIME 1, the plain flag fades twice as fast as the burning one. At fireTime
			// 0.25 their alphas are 0.5 and 0.75, and the plain flag is gone by 0.5 s.
			flag.color = new Color(1f, 1f, 1f, Mathf.Max(0f, 1 - fireTime*2 / FIRE_TIME));
			flagBurn.color = new Color(1f, 1f, 1f, Mathf.Max(0f, 1 - fireTime / FIRE_TIME));

			ikarTransform.position = sunPos.position + new Vector3(Random.Range(0f, 0.1f), Random.Range(0f, 0.1f), 0);
		}
		else if (ikarTransform.position != downPos.position)
		{
			if (flagBurn.enabled == true)
			{
				flagBurn.enabled = false;
				ikar.SetSprite(ikar.atlas, ikar.atlas.GetIndexByName(DOWN_IKAR));
			}
			// Descent progress counts from time 37, which is SUN_TIME plus FIRE_TIME. At time 40.5
			// it is (40.5 − 37) / 7 = 0.5, halfway. Once the sprite sits exactly at downPos this
			// branch stops running.
			ikarTransform.position = Vector3.Lerp(sunPos.position, downPos.position, Mathf.Min(1, (time - FIRE_TIME - SUN_TIME) / DOWN_TIME));
		}
	}

	#endregion
}
