/*
 * Awards a random trophy after a won battle and animates it on screen, except in missions. On Win,
 * BattleGermesEvent fills a weight table and draws an index with CalculateBonusIndex. It then
 * builds a magnet or shield, a power-up icon, a helmet outfit or a cloak, and draws again when the
 * choice cannot be used. The trophy is parented to a bitmap text whose Interpolator runs Loop,
 * then ShowUp twice, then Hide; InterpolationEnd advances that chain, applies a power-up or cloak
 * and, on Hide, spawns magnet or shield pickups in the world before DestroyWinBonus clears up. A
 * persisted "fbattle" flag forces a helmet, or else a power-up, on the first battle.
 */
using UnityEngine;

public class Cmp_BattleBonus : ComponentBase, IInterpolationListener, IMainThread, IBattleGermesListener {

    /// <summary>
    /// Relative weights rather than probabilities: CalculateBonusIndex divides them by their sum,
    /// so only their ratios matter.
    /// </summary>
    [SerializeField]
    private float chanceNONE = 0;
    [SerializeField]
    private float chanceBonus = 0;
    [SerializeField]
    private float chancePowerUp = 0;
    [SerializeField]
    private float chanceHelmet = 0;
    [SerializeField]
    private float chanceCloak = 0;

    [SerializeField]
    private GameObject winBonusTextPrefab = null;
    
    private GameObject winBonusText = null;
    

    [SerializeField]
    private FM2_Icon[] powerUps = null;
    private FM2_Icon activeIcon = null;

    [SerializeField]
    private AnimationCurve crvShowUp = null;
    [SerializeField]
    private AnimationCurve crvHide = null;
    [SerializeField]
    private AnimationCurve crvCycle = null;

    [SerializeField]
    private Color winColorTop = Color.white;
    [SerializeField]
    private Color winColorBot = Color.white;

    private exSpriteFont bmpText = null;
    private Interpolator bmpTextInterpolator = null;

    private GameObject winBonus = null;
    private System.Type winBonusType = null;

    private bool isLevelRestarted;

    [SerializeField]
    private OutfitItem outfitForFirstBattle = null;

    /// <summary>
    /// Static and loaded in Awake from PlayerPrefs "fbattle", defaulting to 1, so it is true when
    /// nothing is stored. Only the helmet branch clears and saves it, so while no helmet is
    /// earnable every win keeps forcing a power-up.
    /// </summary>
    static bool isFirstBattle = true;

    /// <summary>
    /// Nesting depth of redraw calls; the guard at the top of BattleGermesEvent returns once it
    /// exceeds 3, so one win makes at most four draws.
    /// </summary>
    private int recursuionsCount = 0;

    void Awake()
    {
        isFirstBattle = PlayerPrefs.GetInt("fbattle", 1) > 0;
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            playObject.GetComponent<Cmp_BattleGermesGame>().AddListener(this);


            // The text is built once from a string of spaces, and its Interpolator carries the
            // trophy through every animation state, interpolating position only.
            bmpText = BmpTextManager.BuildText("           ", new Vector2(0.9f, 0.75f), winColorTop, winColorBot, exPlane.Anchor.MidRight);
            bmpTextInterpolator = bmpText.gameObject.GetComponent<Interpolator>();
            bmpTextInterpolator.Curve = crvShowUp;
            bmpTextInterpolator.LerpPosition = true;
            bmpTextInterpolator.LerpRotation = false;
            bmpTextInterpolator.LerpScale = false;
            bmpTextInterpolator.SetListener(this);

            MainThread.GetInstance().AddListener(this);
            
            // Reseeds the Random field with the current millisecond, replacing the instance
            // created by its initializer.
            this.random = new System.Random(System.DateTime.Now.Millisecond);

            // Label is parented to the text at a fixed local offset of (-2, 0.6), so it moves with
            // it.
            winBonusText = (GameObject)Instantiate(winBonusTextPrefab);
            winBonusText.transform.parent = bmpText.transform;
            winBonusText.transform.position = Vector3.zero;
			winBonusText.transform.localPosition = new Vector3(-2f, 0.6f);
        }


        // A trophy left over from an earlier battle is destroyed on re-initialization.
        if (winBonus != null)
            Destroy(winBonus.gameObject);

        // From and To both point at 'from', so the text sits still there until a win starts the
        // animation.
        bmpTextInterpolator.SetFrom(BmpTextManager.GetLocalToCameraCoord(from));
        bmpTextInterpolator.SetTo(BmpTextManager.GetLocalToCameraCoord(from));       

        bmpText.gameObject.SetActiveRecursively(false);

		// to.x follows the aspect ratio: at 4:3, 0.75 × 4/3 = 1 gives exactly 0.6; at 16:9, 0.75 ×
		// 1.778 ≈ 1.333 gives 0.6 + 0.1 − 0.133 ≈ 0.567, a lower x on wider screens.
		to.x = 0.6f + (0.1f -0.1f * (0.75f * Camera.main.pixelWidth / Camera.main.pixelHeight));  
    }

    Vector3 from = new Vector3(0.95f, 1.5f);
    Vector3 to = new Vector3(0.6f, 0.55f);

    #region IBattleGermesListener implementation

	/// <summary>
	/// Index 0 is a fixed zero so the running sums start at 0; indexes 1 to 5 are none, bonus,
	/// power-up, helmet and cloak. CalculateBonusIndex overwrites the array with running sums, so
	/// it must be refilled before every draw.
	/// </summary>
	float[] chanceArray = new float[6];
	int lastChanceIndex = -1;

    System.Random random = new System.Random();

    public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
    {
        // Missions get no trophy, and the depth check ends a chain of redraws.
        if (LevelController.IsMission || recursuionsCount > 3)
            return;

        // When otherBonus ends false, no trophy object was built and only ShowAvatar runs.
        bool otherBonus = true;
        int recall = -1;
        
        switch (battleEvent)
        {                       
            case Cmp_BattleGermesGame.BattleEvent.Win:
				recursuionsCount++;

                System.Collections.Generic.Dictionary<OutfitType, OutfitItem[]> helms =
                    OutfitManager.GetPossibleToAchive(OutfitItemAchieveType.WIN_BATTLE);
                // Helmets earnable by winning a battle; an empty list zeroes the helmet weight
                // below.
                OutfitItem[] possibleHelms = helms[OutfitType.HELMET];

				int index = -1;
				int count = 3;
	
				chanceArray[0] = 0f;
				chanceArray[1] = chanceNONE;	
				chanceArray[2] = chanceBonus;
				chanceArray[3] = chancePowerUp;
				// The helmet weight is scaled by a global coefficient, while the cloak can be
				// drawn only while PlayerCloakLife reports the cloak lost.
				chanceArray[4] = chanceHelmet * PropertiesResolverHermes.ValueHelmetsChanceCoefTotal;
		
				if (PlayerCloakLife.CloakLost)
				{
					chanceArray[5] = chanceCloak;
				}				
				else
				{
					chanceArray[5] = 0f;
				}
	            
			    // no outfits available.
				if (possibleHelms.Length < 1)
						chanceArray[4] = 0f;	        

				index = CalculateBonusIndex();
				
				--count;

				// Index 0 (no slice matched) and 1 (none) are promoted to 2, so after this line a
				// win always at least tries a magnet or shield.
				if(index < 2 || recall >= 0)
					index = 2;
				
				recall = -1;
				               	
              	// The first battle overrides the draw: a helmet when one is earnable, otherwise a
              	// power-up.
              	if(isFirstBattle)
                {                    
                    if(possibleHelms.Length > 0)
                        index = 4;
                    else
                        index = 3;
                }

				lastChanceIndex = index;

                // Default offset puts the trophy half the text width left of the text's origin;
                // each branch then sets or adjusts y.
                Vector3 pos = new Vector3(-bmpText.boundingRect.width * 0.5f, 0f);

				switch(index)
				{
					case 1:
						otherBonus = false;
						break;
					case 2:

                        // NextDouble is in [0, 1), so a magnet comes out about two times in three
                        // and a shield one time in three.
                        if ((float)random.NextDouble() > 1f / 3f)
                        {
                            winBonusType = typeof(BonusMagnet);
                            winBonus = BonusMagnet.Instance.BuildUIIcon();

							Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Bonus");
							Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", "Magnet");
                        }
                        else
                        {
                            winBonusType = typeof(BonusShield);
                            winBonus = BonusShield.Instance.BuildUIIcon();

							Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Bonus");
							Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", "Shield");
                        }                     

                        // A shield drawn while the shield bonus is already Activated is discarded
                        // and the Win handling runs again with a fresh draw. The nested call
                        // builds and shows the trophy, and this call returns early, so it resets
                        // the depth counter itself instead of reaching the decrement below.
                        if (winBonusType == typeof(BonusShield) && BonusShield.Instance.State == Bonus.States.Activated)
                        {
                            Destroy(winBonus);
                            this.BattleGermesEvent(battleEvent, data);
                            recursuionsCount = 0;
                            recall = 1;
                            return;
                        }
                        else
                            pos.y = -1.5f;

						break;
					case 3:

						if(powerUps.Length > 0)
						{
							// random.Next() is non-negative, so the modulo always yields a valid
							// prefab index.
							activeIcon = (FM2_Icon)Instantiate(powerUps[random.Next() % powerUps.Length]);					       
							activeIcon.renderer.sharedMaterial = FM2_LevelStartMarket.Instance.IconMaterial;
							activeIcon.gameObject.layer = LayerMask.NameToLayer("UI_Components");

                            // A bonus-life power-up with no free slot is discarded and redrawn the
                            // same way as an active shield.
                            if (activeIcon.PowerUp is FM2_BonusLife && !(activeIcon.PowerUp as FM2_BonusLife).IsSlotsAvailable())
                            {
                                Destroy(activeIcon.gameObject);
                                this.BattleGermesEvent(battleEvent, data);
                                recursuionsCount = 0;
                                recall = 1;
                                return;
                            }

                            
								
							Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Powerup");
							Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", activeIcon.PowerUp.DisplayName);

							winBonus = activeIcon.gameObject;
							winBonusType = typeof(FM2_Icon);
                            pos.y = -1.75f;
						}
                        else
                        {
                            // With no power-up prefabs configured, the win is redrawn.
                            this.BattleGermesEvent(battleEvent, data);
                            recursuionsCount = 0;
                            recall = 1;
                            return;
                        }

						break;
					case 4:
                        // possibleHelms is non-empty here: a zero weight is never returned by
                        // CalculateBonusIndex, and the first-battle override picks 4 only when the
                        // list has entries.
                        int helmIndex = random.Next() % possibleHelms.Length;
                        winBonusType = typeof(OutfitItem);
                        OutfitItem helm = possibleHelms[helmIndex];

                        // On the first battle the configured outfit replaces the random pick when
                        // an earnable helmet has the same outfitName; either way the flag is then
                        // cleared and saved as 0.
                        if (isFirstBattle)
                        {
                            if (outfitForFirstBattle != null)
                            {
                                foreach (var item in possibleHelms)
                                {
                                    if (outfitForFirstBattle.outfitName == item.outfitName)
                                    {
                                        helm = item;
                                        break;
                                    }
                                }
                            }

                            isFirstBattle = false;
                            PlayerPrefs.SetInt("fbattle", 0);
                        }

                        winBonus = helm.gameObject;
						
						if(winBonus == null)
						{
							otherBonus = false;
							break;
						}

                        // The outfit is earned at once; the trophy shown is the icon built from
                        // it, placed at the icon's upper-centre snap point, 0.5 lower.
                        OutfitItem helmOI = winBonus.GetComponent<OutfitItem>();

                        if (helmOI != null)
                        {
                            OutfitManager.EarnOutfit(helmOI, OutfitItemAchieveType.WIN_BATTLE);
                            helmOI = helmOI.BuildIcon() as OutfitItem;
                            pos = helmOI.GetSnapPos(TextAnchor.UpperCenter);
                            pos.y -= 0.5f;
                            winBonus = helmOI.gameObject;

							AchievementsListener.AddProgress(AchNames.HELM_HUNTER, 33.333333333333336);

							Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Helmet");
							Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", helm.outfitName);
							
						}
						
						pos.x -= bmpText.boundingRect.width * 0.5f;

                        break;
					case 5:
						
						// The cloak model is created from the play-object pool, copied, and the
						// pooled object deactivated straight away. The copy loses its
						// Cmp_BonusCloak component, and it and all its mesh renderers move to the
						// UI_Components layer.
						PlayObject cloakPlObj = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusCloak", Vector3.zero, Quaternion.identity, null, false);
						GameObject cloak = (GameObject)Instantiate(cloakPlObj.gameObject, Vector3.zero, Quaternion.identity);
						PlayObjectStorage.GetInstance().DeactivatePlayObject(cloakPlObj);

						Destroy(cloak.gameObject.GetComponent<Cmp_BonusCloak>());

						winBonus = cloak;
						winBonusType = typeof(PlayerCloakLife);
						winBonus.layer = LayerMask.NameToLayer("UI_Components");

						MeshRenderer[] mr = winBonus.GetComponentsInChildren<MeshRenderer>(true);
						for(int j=0, jmax = mr.Length; j < jmax; ++j)
						{
							mr[j].gameObject.layer = LayerMask.NameToLayer("UI_Components");
						}

						Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofyType", "Cape");
						Cmp_BattleGermesGame.AddParameterToCurrentBattleInfo("trofy", "Cape");

						pos.y -= 1.5f;

						break;
					default: 
						Debug.Log("NO BONUS CHOOSED");
						otherBonus = false;
						break;
				}

				
				// Pairs with the increment at the top of the Win case; redraw paths return before
				// it and reset the counter instead.
				--recursuionsCount;
                if (!otherBonus)
                {
                    ShowAvatar();
                    break;
                }

                Transform bmpTextT = bmpTextInterpolator.transform;

                Transform winBonusT = winBonus.transform;
                // The trophy rides on the text's transform, so every interpolated move of the text
                // carries it along.
                winBonusT.parent = bmpTextT;
                winBonusT.localPosition = pos;
                winBonusT.localRotation = Quaternion.identity;

                bmpText.gameObject.SetActiveRecursively(true);

                // Starts the chain that InterpolationEnd continues, with the Loop state on
                // crvCycle at speed 2.
                bmpTextInterpolator.Speed = 2f;
                bmpTextInterpolator.Curve = crvCycle;  
                bmpTextInterpolator.SetState(InterpolationState.Loop);
                bmpTextInterpolator.Play();                
                break;
            

            case Cmp_BattleGermesGame.BattleEvent.Lose:
                ShowAvatar();
                break;
        }
    }

    void ChanceTester()
    {
        float counter_NONE   = 0f;
        float counter_HELMET = 0f;
        float counter_POWERUP  =0f;
        float counter_BONUS  = 0f;
        float counter_CLOAK = 0f;

        float testsCounter = 20000f;

        int testIndex = -1;

        for(int i =0, imax = (int)testsCounter; i < imax; ++i)
        {
            testIndex = CalculateBonusIndex();
            chanceArray[0] = 0f;
            chanceArray[1] = chanceNONE;
            chanceArray[2] = chanceBonus;
            chanceArray[3] = chancePowerUp;
            chanceArray[4] = chanceHelmet;
            chanceArray[5] = chanceCloak;
            

            switch(testIndex)
            {
                case 1:
                    counter_NONE++;
                    break;
                case 2:
                    counter_BONUS++;
                    break;
                case 3:
                    counter_POWERUP++;
                    break;
                case 4:
                    counter_HELMET++;
                    break;
                case 5:
                    counter_CLOAK++;
                    break;
            }
        }

        Debug.Log("NONE: " + (counter_NONE / testsCounter) + " HELMET: " + (counter_HELMET / testsCounter) + " POWERUP: " + (counter_POWERUP / testsCounter) + " BONUS: " + (counter_BONUS/testsCounter) + " CLOACK: " + (counter_CLOAK / testsCounter));
    }

    /// <summary>
    /// Turns the weights into running totals and returns the first index whose slice of [0, 1]
    /// holds a uniform draw. Example: weights {0, 1, 1, 2, 0, 0} sum to 4 and accumulate to {0, 1,
    /// 2, 4, 4, 4}. A draw of 0.6 misses 0–0.25 and 0.25–0.5, lands in 0.5–1.0 and returns 3.
    /// Zero-weight entries are never returned, a draw on a boundary goes to the lower index, and a
    /// zero total gives NaN comparisons and returns 0.
    /// </summary>
    private int CalculateBonusIndex()
    {
        float allSum = 0f;

        for (int count = chanceArray.Length, i = 0; i < count; ++i)
        {
            allSum += chanceArray[i];
        }

        for (int count = chanceArray.Length, i = 1; i < count; ++i)
        {
            // Accumulates in place, overwriting the weights in chanceArray.
            chanceArray[i] = chanceArray[i - 1] + chanceArray[i];
        }

        float draw = (float)this.random.NextDouble();
        int retIndex = 0;

        for(int count = chanceArray.Length, i = 1 ; i < count; ++i)
        {
            if(draw >= chanceArray[i-1]/allSum && draw <= chanceArray[i]/allSum)
            {                
                retIndex = i;
                break;
            }
        }

        return retIndex;
    }

    private void ShowAvatar()
    {
    }

    #endregion

    #region IInterpolationListener implementation

    /// <summary>
    /// Advances the trophy animation: Loop, then ShowUp on crvShowUp toward 'to', then ShowUp again
    /// on crvCycle at speed 0.25, then Hide and cleanup. The Curve field is what tells the two
    /// ShowUp passes apart, so it must be set together with each state change.
    /// </summary>
    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        switch(state)
        {
            case InterpolationState.Loop:
                
                bmpTextInterpolator.SetTo(BmpTextManager.GetLocalToCameraCoord(to));
                bmpTextInterpolator.Curve = crvShowUp;
                bmpTextInterpolator.Speed = 2f;

                bmpTextInterpolator.SetState(InterpolationState.ShowUp);

                bmpTextInterpolator.Play();

                break;
            case(InterpolationState.ShowUp):
                

                // Second ShowUp pass finished: a won power-up is detached from the text, executed,
                // added as a bonus life when it is one, and translated by −100500 on x;
                // DestroyWinBonus destroys it later.
                if (bmpTextInterpolator.Curve == crvCycle)
                {
                    bmpTextInterpolator.Speed = 2f;
                    bmpTextInterpolator.SetState(InterpolationState.Hide);                    
                    bmpTextInterpolator.Curve = crvShowUp;

                    #region Picking up
                    if (winBonusType == typeof(FM2_Icon))
                    {
                        activeIcon.transform.parent = null;
                        activeIcon.PowerUp.Execute();
                        if (activeIcon.PowerUp is FM2_BonusLife)
                        {
                            FM2_AdditionalLifesController.Instance.AddBonusLife(activeIcon.transform.position, activeIcon, true);
                        }
                        activeIcon.transform.Translate(-100500f, 0f, 0f);
                    }
                    #endregion
                }
                else
                {
                    // First ShowUp pass finished: the text holds on crvCycle at an eighth of the
                    // previous speed before the second pass.
                    bmpTextInterpolator.Speed = 0.25f;
                    bmpTextInterpolator.SetState(InterpolationState.ShowUp);
                    bmpTextInterpolator.Curve = crvCycle;
                }
                
                bmpTextInterpolator.Play();

                if(winBonusType == typeof(PlayerCloakLife))
                {
                    PlayerCloakLife.NewCloak();
                }

                break;
            case InterpolationState.Hide:

                // Only trophy types whose direct base type is Bonus become world pickups; the
                // checks below handle magnet and shield.
                if (winBonusType.BaseType == typeof(Bonus))
                {
                    // Maps the icon from UI-camera space into main-camera space by removing the UI
                    // camera's position and adding the main camera's.
                    Vector3 tempPos =
                        winBonus.transform.position - UIComponentCamera.GetInstance().transform.position + Camera.mainCamera.transform.position;

                    if (winBonusType == typeof(BonusMagnet))
                    {
                        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusMagnet", tempPos, Quaternion.identity, null, true);
                        BonusMagnet.Instance.OnCollected();
                    }

                    if (winBonusType == typeof(BonusShield))
                    {
                        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/bonusShield", tempPos, Quaternion.identity, null, true);
                        BonusShield.Instance.OnCollected();
                    }
                }

                DestroyWinBonus();
                ShowAvatar();
                break;
        }
    }

    /// <summary>
    /// Expects winBonus to be set; afterwards it is null, and the text is stopped and hidden until
    /// the next win.
    /// </summary>
    void DestroyWinBonus()
    {
        Destroy(this.winBonus.gameObject);
        this.winBonus = null;

        bmpTextInterpolator.Stop();
        bmpTextInterpolator.gameObject.SetActiveRecursively(false);
    }

    #endregion

    /// <summary>
    /// A trophy whose type derives directly from Bonus and is still on screen when a level starts
    /// is removed at once.
    /// </summary>
    public void LevelStart()
    {
        this.isLevelRestarted = true;

        if(winBonus != null && winBonusType.BaseType == typeof(Bonus))
        {
            DestroyWinBonus();
        }
    }

    public void LevelEnd() { }
    public void PlayerDeath() { }
    public void PlayerFinish() { }
    public void PlayerDeathStart(){}
}
