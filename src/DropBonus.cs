/*
 * Spawns a randomly chosen pickup at a given point and animates it. It first flies toward a spot
 * maxDistance ahead of the player, then drifts back along a sine wave until it leaves the left
 * edge of the view or is activated. DropRandomizer decides the kind, PlayObjectStorage creates the
 * object, and every spawned pickup is tracked in the bonuses list that Update walks each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropBonus : MonoBehaviour
{
	/// <summary>
	/// Drop is the flight to the spot ahead of the player; Fly is the wave along which the pickup
	/// can be collected.
	/// </summary>
	private enum State
	{
		Drop,
		Fly
	}
	
	/// <summary>
	/// phase is the sine phase and amplitude the wave height for this bonus.
	/// </summary>
	private class DropedBonus
	{
		public Bonus bonus;
		public Transform transform;
		public State state;
		public float targetY;
		public float phase;
		public float amplitude;
	}
	
	/// <summary>
	/// Set in Awake. DropRandomizer reads its chance fields through this, so it must exist before
	/// the randomizer is first used.
	/// </summary>
	private static DropBonus instance = null;
	public static DropBonus Instance
	{
		get
		{
			return instance;
		}
	}
	
	public float maxBonusAngle;
	
	[SerializeField] float minY = 5f;
	[SerializeField] float maxY = 10f;
	[SerializeField] float speed = 2f;
	[SerializeField] float amplitude = 6f;
	[SerializeField] float period = 8f;
	[SerializeField] float frequency = 4f;
	[SerializeField] bool velocityDepends = true;
	[SerializeField] float maxDistance = 17f;
	[SerializeField] float randomAmplitude = 1f;
	
	/// <summary>
	/// These five weights are copied into DropRandomizer only once, when the randomizer is first
	/// created.
	/// </summary>
	public float nothingChance = 0.2f;
	public float magnetChance = 0.2f;
	public float shieldChance = 0.2f;
	public float heartChance = 0.1f;
	public float coinChance = 0.3f;
	
	new Camera camera;
	
	List<DropedBonus> bonuses;
	
	void Awake()
	{
		instance = this;
		camera = Camera.mainCamera;
		bonuses = new List<DropedBonus>();
	}
	
	public void Reset()
	{
		bonuses.Clear();
	}
	
	/// <summary>
	/// Returns false when storage reports the key as inactive or the created object is not a Bonus.
	/// On success it fills in the tracking record and blocks collection until the Fly state begins.
	/// </summary>
	private bool SetBonus(string keyName, DropedBonus bonus, Vector3 pos)
	{
		PlayObject playObject = null;
		if (!PlayObjectStorage.GetInstance().ObjectIsActive(keyName))
		{
			return false;
		} else
		{
			playObject = PlayObjectStorage.GetInstance().CreatePlayObjectByName(keyName, pos, Quaternion.identity, null, true);
		}
		
		if ((playObject is Bonus))
		{
			bonus.bonus = playObject as Bonus;
			bonus.bonus.CanCollect = false;
			bonus.transform = bonus.bonus.transform;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Shield and magnet are excluded while already active, and heart is excluded when the life
	/// power-up has no free slot. These exclusions last for this one draw only, because
	/// GetRandomBonus restores the default flags.
	/// </summary>
	public void CreateBonus(Vector3 pos)
	{
		if (BonusShield.Instance.State == Bonus.States.Activated)
			DropRandomizer.Instance.SetEnableBonus(DropRandomizer.SHIELD, false);
		if (BonusMagnet.Instance.State == Bonus.States.Activated)
			DropRandomizer.Instance.SetEnableBonus(DropRandomizer.MAGNET, false);
		
		FM2_BonusLife heartPowerUp = FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>();
		if (heartPowerUp != null && !heartPowerUp.IsSlotsAvailable())
			DropRandomizer.Instance.SetEnableBonus(DropRandomizer.HEART, false);
		
		DropedBonus bonus = new DropedBonus();
		bonus.targetY = Random.Range(minY, maxY);
		// Used as the sine argument in radians, so it is just a random starting point on the wave.
		bonus.phase = Random.Range(0f, 360f);
		bonus.amplitude = amplitude + Random.Range(-randomAmplitude/2f, randomAmplitude/2f);
		int randBon = DropRandomizer.Instance.GetRandomBonus();
		bool needSubstitute = false;
		switch (randBon)
		{
		case DropRandomizer.MAGNET:
			if (!SetBonus("_obstacles/bonusMagnet", bonus, pos))
				needSubstitute = true;
			break;
		case DropRandomizer.SHIELD:
			if (!SetBonus("_obstacles/bonusShield", bonus, pos))
				needSubstitute = true;
			break;
		case DropRandomizer.HEART:
			if (!SetBonus("_obstacles/bonusHeart", bonus, pos))
				needSubstitute = true;
			break;
		case DropRandomizer.COIN:
			// A coin that cannot be created is dropped outright, with no substitute.
			if (!SetBonus("_obstacles/bonusCoin", bonus, pos))
				bonus = null;
			break;
		default:
			bonus = null;
			break;
		}
		if (needSubstitute)
		{
			// GetRandomBonus has already restored the defaults, so this reads the default coin
			// flag, not an exclusion made above.
			if (DropRandomizer.Instance.GetEnableBonus(DropRandomizer.COIN))
			{
				if (!this.SetBonus("_obstacles/bonusCoin", bonus, pos))
					bonus = null;
			}
			else
			{
				bonus = null;
			}
			
		}
		
		if (bonus != null)
			bonuses.Add(bonus);
		
	}
	
	void Update()
	{
		if (bonuses.Count == 0)
			return;
		
		PlayObject player = GameInfo.GetInstance().Player;
		
		float playerVelocity = 0f;
		float playerX        = 0f;
		if(player != null) {
			playerX = player.transform.position.x;
			var r = player.rigidbody;
			if(r != null) {
				playerVelocity = r.velocity.x;
			}
		}
		
		for (int i = 0; i < bonuses.Count; i++)
		{
			switch (bonuses[i].state)
			{
			case State.Drop:
				// Proportional approach: each axis closes speed times the remaining gap per
				// second, and y closes twice as fast. With playerX 0, maxDistance 17, velocity 0,
				// the bonus at x 7, speed 2 and a 0.02 s frame, it moves 0.4 in x.
				bonuses[i].transform.Translate((playerX + maxDistance  - bonuses[i].transform.position.x + playerVelocity) * speed * Time.deltaTime,
														(bonuses[i].targetY + bonuses[i].amplitude * Mathf.Sin(bonuses[i].phase) / 2f - bonuses[i].transform.position.y) * speed * 2 * Time.deltaTime, 0f);
				// Switches to Fly once x is within 1 of the target spot and y is above the wave
				// point minus 0.5.
				if (bonuses[i].transform.position.x > playerX + maxDistance - 1f)
				{
					if (bonuses[i].transform.position.y > bonuses[i].targetY + bonuses[i].amplitude * Mathf.Sin(bonuses[i].phase) / 2f - 0.5f)
						bonuses[i].state = State.Fly;
				}
				break;
			case State.Fly:
				bonuses[i].bonus.CanCollect = true;
				Vector3 position  = bonuses[i].transform.position;
				// Moves at playerVelocity minus period in world space, so it falls behind the
				// player at period units per second.
				position.x = position.x + (playerVelocity - period) * Time.deltaTime;
				position.y = bonuses[i].targetY + bonuses[i].amplitude * Mathf.Sin(bonuses[i].phase) / 2f;
				bonuses[i].transform.position = position;
			
				// The phase only advances in Fly, so the target height used during Drop stays
				// fixed.
				bonuses[i].phase += frequency * Time.deltaTime;
				break;
			}
			
			float left = camera.ViewportToWorldPoint(new Vector3(0f, 0f, camera.nearClipPlane)).x - 2f;
			if (bonuses[i].transform.position.x < left || bonuses[i].bonus.State == Bonus.States.Activated)
			{
				// Only heart and coin objects are destroyed here; other kinds are only dropped
				// from the list.
				if (bonuses[i].bonus.GetKeyName() == "_obstacles/bonusHeart" || bonuses[i].bonus.GetKeyName() == "_obstacles/bonusCoin")
				{
					bonuses[i].bonus.DestroyThis();
				}
				bonuses.RemoveAt(i);
				// Steps back so the element that shifted into slot i is not skipped.
				--i;
			}
		}
	}
}
