/*
 * Moves the parent BattleGermes root to the right at flySpeed. It first climbs along a direction
 * 30 degrees above horizontal that blends toward flat as height nears maxFlyHeight, then it flies
 * level. Initialize caches the root and the player's run speed. Only a repeat Initialize call lets
 * Update move the root. ChangeSpeedT sets flySpeed from the player's speed, a 0 to 1 factor and
 * the progress of the FM2_Hermes upgrade.
 */
using UnityEngine;

public class Cmp_BattleControl : ComponentBase 
{
    public static Cmp_BattleControl Instance { get; private set; }

	private BattleGermes m_battle;
	private ModelSheme m_visual;
	[SerializeField] private float maxFlyHeight;
	[SerializeField] private float flySpeedMax;
	[SerializeField] private float flySpeedMin;
	
	private Transform rootTransform;
	private float playerSpeed;
	
	private float flySpeed;
	
	private Vector3 climbDir;
	private bool isClimbing;
	
	private bool isInitilized = false;
    private bool started = false;
	
	private float elapsedTime = 0.0f;
	
	private Cmp_RunMetersCounter metersCounter;
	
	private float metersCounterDefault = -1;
	
	public void MetersCounterEnable(bool enable)
	{
		if (metersCounter != null)
		{
			
		}
	}
	
    void Awake()
    {
        Instance = this;
        metersCounter = GetComponent<Cmp_RunMetersCounter>();
		if (metersCounter != null && metersCounterDefault < 0)
		{
			// The -1 sentinel makes the first MeterMult seen the one that is kept.
			metersCounterDefault = metersCounter.MeterMult;
		}
    }
	
	public override void Initialize (bool firstInit)
    {
		if (!isInitilized)
		{
			// This needs the parent to have a BattleGermes component.
			m_battle = transform.parent.GetComponent<BattleGermes>();
			rootTransform = m_battle.transform;
            isInitilized = true;
            started = false;
		}
        else
        {
            // A later call starts movement, and every call below restarts the climb.
            started = true;
        }
        
		isClimbing = true;
		playerSpeed = PlayerVelocityInfo.Instance.GetVelocity();		
		ChangeSpeedT(0);
		// This is about (0.866, 0.5, 0).
		climbDir = Quaternion.AngleAxis(30, Vector3.forward) * new Vector3(1, 0, 0);
	}
	
	void Update () 
	{
        if (!started) return;

		Vector3 rootPos = rootTransform.position;
		if (isClimbing)
		{
			Vector3 moveDir = Vector3.right;
			if (Mathf.Abs(maxFlyHeight - rootPos.y) > 0.01f)
			{
				// Lerp clamps t, so at height 0 the root moves along climbDir and at half of
				// maxFlyHeight halfway toward flat.
				float t = rootPos.y / maxFlyHeight;
				moveDir = Vector3.Lerp(climbDir, moveDir, t);
			}
			else
			{
				// Within 0.01 of maxFlyHeight the root snaps to that height and flies level from
				// then on.
				isClimbing = false;
				rootPos.y = maxFlyHeight;
			}
			rootPos += moveDir * flySpeed * Time.deltaTime;
		}
		else
		{
			rootPos += new Vector3(flySpeed * Time.deltaTime, 0, 0);
		}
		rootTransform.transform.localPosition = rootPos;
	}
	
	public void ChangeSpeedT(float t)
	{
		
		FM2_Hermes hermes = FM2_PowerUpBase.GetPowerUp<FM2_Hermes>();
		float upgradeProgress = 0;
		if (hermes != null)
		{
			// For example, index 2 with 5 upgrades gives a progress of 0.5.
			float index = hermes.CurrentUpgradeIndex;
			float max = hermes.UpgradesCount - 1;
			if (max > 0)
			{
				upgradeProgress = index / max;
			}
		}
		
		// With the upgrade progress at 0, the bounds are half of min and half of max; at full
		// upgrade, 0.75 times min and 1.5 times max. Both are added to the player's run speed.
		flySpeed = playerSpeed + Mathf.Lerp(flySpeedMin * (0.5f + 0.25f * upgradeProgress), flySpeedMax * (0.5f + 1.0f * upgradeProgress), t);
		if (metersCounter.MeterMult > 0)
		{
			// This adds 12 at no upgrade and 32 at full upgrade, and 22 at a progress of 0.5.
			GameInfo.GetInstance().AddRun(12 + 20 * upgradeProgress);
		}
	}
	
	public float MaxFlyHeight
	{
		get
		{
			return maxFlyHeight;
		}
	}
}
