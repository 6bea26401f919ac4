/*
 * Bonus subclass that, when activated, clones its serialized heart icon into the UI layer, runs
 * the clone's power-up, and hands it to the additional-lives controller at a point mapped onto the
 * UI camera. The static instance tracks the latest Awake, and a second activation while Activated
 * returns early.
 */
using UnityEngine;

/// <summary>
/// Bonus class for extra life.
/// </summary>
public class BonusHeart : Bonus
{
 	private const string SOUNDS_BONUS_SHIELD = "Objects/ShieldBonus";
	
	[SerializeField]
	private FM2_Icon heart;

	private static Bonus instance;

	public static Bonus Instance {
		get {
			return instance;
		}
	}

	private void Awake()
	{
		instance = this; // Initializes singleton.
	}
	
	public override void Initialize(bool firstInit = false)
	{
		base.Initialize(false);
		timeBeforeDeavtivateAnimation = 0.6f;
	}

	public override string GetKeyName()
	{
		return "_obstacles/bonusHeart";
	}

	protected override void ActivateBonus()
	{
        if (state == States.Activated)
        {
            return;
        }

		// A fresh clone is made on each activation, so the serialized heart itself is never
		// reparented or executed.
		FM2_Icon newUsable = (FM2_Icon) Object.Instantiate(heart);
		newUsable.renderer.sharedMaterial = FM2_LevelStartMarket.Instance.IconMaterial;
		newUsable.gameObject.layer = LayerMask.NameToLayer("UI_Components");
		newUsable.transform.parent = null;
		newUsable.PowerUp.Execute();
		Camera uiCamera = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		// Shifts the world position by the offset between the UI and main cameras: bonus (10,2,0),
		// UI camera (100,0,-10) and main camera (8,1,-10) give (102,1,0), then z is forced to
		// -0.1.
		Vector3 positionForUsableCreation = transform.position + uiCamera.transform.position - Camera.mainCamera.transform.position;
		positionForUsableCreation.z = -0.1f;
		FM2_AdditionalLifesController.Instance.AddBonusLife(positionForUsableCreation, newUsable, false);
		
		useTime = false;
		base.ActivateBonus();
		
		PlaySound(SOUNDS_BONUS_SHIELD);
	}

    protected override void OnDeactivate()
    {
        if (state == States.Activated)
        {

            base.OnDeactivate();
        }
    }
	
	public override bool ChanceToCreate
	{
		get
		{
			return true;
		}
	}

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
	
	public override void DestroyThis()
	{
		OnDeactivate();
		SetNormalScale();
		base.DestroyThis();
	}
}
