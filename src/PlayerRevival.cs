/*
 * Runs a player revival and prices it. Start disables the component, and Resurrect enables it, so
 * Update runs once on the next frame. That Update counts the revival, strikes lightning from
 * above-left of the fallen player toward the sacrifice sheep, starts WaitRevival and disables
 * itself again. A quarter second later, WaitRevival swaps the fallen player for the revival
 * animation, strikes again onto the player's position, plays smoke and moves the sled. The revival
 * count feeds GetResurrectCost and CanResurrect.
 */
using System.Collections;
using UnityEngine;

public class PlayerRevival : MonoBehaviour
{
	private static PlayerRevival instance = null;

	public static PlayerRevival Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(PlayerRevival)) as PlayerRevival;
			}

			return instance;
		}
	}

	public bool ResurrectEnabled = true;
	public float CameraSpeed = 10;
	public float PlayerAccel = 10;
	public float ResurrectTime = 3;
	public int ResurrectLimit = 100500;
	public float IconOpacity = 0.6f;

	public float MaxDistance = 12000f;
	public float PowerCount = 2;
	public float SpeedCount = 600;

	public float PowerDistance = 1.1f;
	public float SpeedRange = 30f;
	public float StartSpeed;

    [SerializeField] private Transform Sled;

	private int resurrectCount;
	private RevivalLightningAnim lightning;
	private Vector3 playerPos;
	private PlayObject playerFall;

	/// <summary>
	/// Worked example with the defaults: with no revivals yet the base is 190 + 0² × 600 = 190. A
	/// run of 300 adds (300 / 30)^1.1 ≈ 12.6, giving 202.6, which rounds to 300. With a 10%
	/// discount the result is 270.
	/// </summary>
	public int GetResurrectCost()
	{
		float standardPrice = 190f + Mathf.Pow(resurrectCount, PowerCount) * SpeedCount;
		float distance = Mathf.Min(GameInfo.GetInstance().GetRun(), MaxDistance);
		
		standardPrice += Mathf.Pow(distance / SpeedRange, PowerDistance);
		// Always rounds up to the next hundred, even from an exact multiple: 200 becomes 300.
		standardPrice = ((int)(standardPrice / 100f) + 1) * 100f;
		// The cap applies before the discount is taken off.
		standardPrice = Mathf.Min(standardPrice, 255000);

		return (int) (standardPrice * (100 - PropertiesResolverStartMarket.ValueDiscountPercent) / 100f);
	}

	public void Resurrect()
	{
		enabled = true;

		SacrificeDevilSheepAnim.GetInstance ().KickSheep ();
		AchievementsListener.AddProgress (AchNames.CHEAT_DEATH, 10d);
		
		RevivalTimer321.Instance.Stop();
	}

	public void ResetResurrectCount()
	{
		resurrectCount = 0;
	}

	public int ResurrectCount
	{
		get { return resurrectCount; }
	}

	private bool resurrectEnabledInGame = true;
	public bool ResurrectEnabledInGame
	{
		get{ return resurrectEnabledInGame;}
		set{ resurrectEnabledInGame = value;}
	}

	public Transform SledTransform
	{
		get{ return Sled;}
		set{Sled = value;}
	}

	public bool CanResurrect()
	{
		return resurrectCount < ResurrectLimit && ResurrectEnabled && resurrectEnabledInGame;
	}

	void Start()
	{
		enabled = false;
	}

	void Update()
	{
		resurrectCount++;

		PlayerVelocityInfo.Instance.SetLastCoef(StartSpeed / 100f);
		
		playerFall = GameInfo.GetInstance().Player;
		playerPos = playerFall.transform.position;
		
		// The strike uses the lightning object kept in the field. WaitRevival strikes with it
		// again, which restarts its timer.
		lightning = (RevivalLightningAnim) PlayObjectStorage.GetInstance().CreatePlayObjectByName("revivalLightning", playerPos, Quaternion.identity, null, false);
		
		Vector3 lightPos = playerPos;
		lightPos.x -= 15;
		lightPos.y += 18;
		
		Vector3 toPos = SacrificeDevilSheepAnim.GetInstance().finishPos;
		toPos.x -= 3;
		
		lightning.StartLighting(lightPos, toPos);
		
		StartCoroutine(WaitRevival());
		Bonus.ForceDeactivate(false);
		BonusX.ResetAllPowerUps();
		// Disabling stops further Update calls, but the WaitRevival coroutine already started
		// keeps running.
		enabled = false;
	}

	private IEnumerator WaitRevival()
	{
		yield return new WaitForSeconds(0.25f);
		
		PlayObjectStorage.GetInstance().DeactivatePlayObject(playerFall);

		PlayerRevivalAnimation revivalAnim = (PlayerRevivalAnimation) PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/StartRevival", playerPos, Quaternion.identity, null, false);

		revivalAnim.Play(playerPos);

		GameInfo.GetInstance().Player = revivalAnim;
		
		Vector3 lPos = playerPos;
		lPos.x -= 10;
		lPos.y += 17;
		
		lightning.StartLighting(lPos, playerPos);
		
		RevivalSmokeAnim smoke = (RevivalSmokeAnim) PlayObjectStorage.GetInstance().CreatePlayObjectByName("revivalSmoke", playerPos, Quaternion.identity, null, false);
		
		Vector3 smokePos = playerPos;
		smokePos.y -= 7;
		smokePos.x -= 0.3f;
		smoke.Play(smokePos);
		
		playerPos.z += 0.1f;
		playerPos.y -= 0.5f;

        Sled.position = playerPos;
	}
}
