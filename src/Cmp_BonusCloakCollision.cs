/*
 * Collision child of the cloak: any collision deactivates the owning PlayObject and calls
 * PlayerCloakLife.NewCloak. Each LateUpdate moves the object to the Default layer while the player
 * is a PlayerFall, and back to the coin layer otherwise.
 */
using UnityEngine;

public class Cmp_BonusCloakCollision : MonoBehaviour
{
	[SerializeField]
	private PlayObject playObject;

	private bool isDead;
	private int layerDead;
	private int layerLive;

	private void Awake()
	{
		layerLive = LayerMask.NameToLayer("_obstacles/Coin");
		layerDead = LayerMask.NameToLayer("Default");
	}

	private void SetLayer(bool dead)
	{
		if (dead == isDead)
		{
			return;
		}
		isDead = dead;
		gameObject.layer = dead ? layerDead : layerLive;
	}

	private void LateUpdate()
	{
		PlayObject player = GameInfo.GetInstance().Player;
		if (player != null)
		{
			SetLayer(player is PlayerFall);
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		PlayObjectStorage.GetInstance().DeactivatePlayObject(playObject);
		PlayerCloakLife.NewCloak();
	}
}
