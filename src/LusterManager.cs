/*
 * Drives the shared stadium backdrop during a run. It runs a distance-based day, evening and night
 * cycle that tints one material and the camera, and it also handles meteors, Zeus, level titles
 * and hints, and scenery stages set off by Hermes distance and battle events. Start registers with
 * MainThread and requests two streamed atlas textures. Each LevelStart resets the scenery through
 * NormalizeAll, shows the title and subscribes to the Hermes listeners. Update then advances the
 * distance and timer rules only when background objects are enabled, and colour is written only
 * when night is enabled.
 */
using UnityEngine;


public class LusterManager : MonoBehaviour, IMainThread, IBattleGermesListener, IGermesListener, IStreamAssetsReceiver{

	/// <summary>
	/// Static and changeable: SetColor writes a caller's duration here and RecalculateDistnaceColor
	/// puts back the 2-second default, so a custom duration lasts until the next distance step.
	/// </summary>
	private static float CHANGING_TIME = 2f;
	private const float DEFAULT_CHANGING_TIME = 2f;
	private const float RESTORE_BUILDING_METERS = 1000f;
	private const float ZEUS_METERS = 500f;
	private const float SHAKE_FACTOR_DELTA = .05f;
	private const float HINTS_DELAY = 1f;

	private const string ShaderPath = "Custom/Atlas/TextureXColor";
	private const string ShaderPathLowDevice = "Custom/Atlas/Flat";

	private const string STADION_COMPRESSED_FILE_NAME = "atl_stadion_compressed.jpg";
	private const string STADION_COMPRESSED_ALPHA_FILE_NAME = "atl_stadion_compressed_alpha.png";

	private Color previousColor = Color.white;
	private Color nextColor = Color.white;

	private Camera mainCam;
	[SerializeField]
	private Material matToChange;

	private float[] colorsMeters;
	private float[] meteorsMeters;
	private Color[] colors;

	private Color curMatColor;

	/// <summary>
	/// UpdateColor multiplies this by the material tint, so the camera background darkens along
	/// with the backdrop.
	/// </summary>
	public static readonly Color CAMERA_BACKGROUND_COLOR = new Color32(000,053,118,255);

	public static LusterManager Insatnce{ get; private set;}

	private float lastChangeMeters;
	private float lastMeteorMeters;
	private float changingTime;
	private float thirdFightTime;

	private int colorIndex;
	private int meteorIndex;
	private bool needColorChange;
	private bool changingColorNow;
	private bool needHints;
	private bool thirdFightCountdown;

	private bool needRestoreBuildings;
	private float buildingQuakeMeters;

	private float timeHints;
	private int hermesBattleCount;

	private void Start(){
		// Four steps: day, evening, night, evening; the cycle wraps to day at colors.Length.
		colors = new Color[4];
		colors[0] = new Color(1f, 1f, 1f, 1f);
		
		colors[1] = new Color();
		colors[1].r = 103f/255f;
		colors[1].g = 81f/255f;
		colors[1].b = 102f/255f;
		colors[1].a = 1f;

		colors[2] = new Color();
		colors[2].r = 70f/255f;
		colors[2].g = 70f/255f;
		colors[2].b = 80f/255f;
		colors[2].a = 1f;
		
		colors[3] = new Color();
		colors[3].r = 103f/255f;
		colors[3].g = 81f/255f;
		colors[3].b = 102f/255f;
		colors[3].a = 1f;
		
		// Metres to hold each colour before moving on, indexed like colors.
		colorsMeters = new float[5];
		colorsMeters[0] = 3000f;
		colorsMeters[1] = 50f;
		colorsMeters[2] = 800f;
		colorsMeters[3] = 50f;
		
		// Each gap is read before the index advances, so the first meteor comes after 3000, then
		// 300, 500 and 100, then 3000 again.
		meteorsMeters = new float[4];
		meteorsMeters[0] = 3000f;
		meteorsMeters[1] = 300f;
		meteorsMeters[2] = ZEUS_METERS;
		meteorsMeters[3] = 100f;
		
		Insatnce = this;
		
		MainThread.GetInstance().AddListener(this);
		// This sets the full shader at any quality, and NormalizeAll applies the low-device shader
		// again at each level start.
		matToChange.shader = Shader.Find(ShaderPath);
		StreamAssetsLoader.Instance.LoadTexture(STADION_COMPRESSED_FILE_NAME, this);
		StreamAssetsLoader.Instance.LoadTexture(STADION_COMPRESSED_ALPHA_FILE_NAME, this);
	}

	public bool isDay(){
		// Only the night step counts as not day; both evening steps report day.
		return colorIndex == 2 ? false : true;
	}
	
	/// <summary>
	/// The colour image goes to _MainTex and the separate alpha image to _Alpha. A failed load is
	/// only logged, and the material keeps its current texture.
	/// </summary>
	public void TextureLoadingSucceeded(string fileName, Texture2D texture){
		if(fileName == STADION_COMPRESSED_FILE_NAME){
			matToChange.SetTexture("_MainTex", texture);
			Debug.Log("background stadion atlas texture changed.");
		}
		if(fileName == STADION_COMPRESSED_ALPHA_FILE_NAME){
			matToChange.SetTexture("_Alpha", texture);
			Debug.Log("background stadion atlas alpha texture changed.");
		}
	}
	
	public void TextureLoadingFailed(string fileName){
		Debug.LogError("LusterManager: can't load texture " + fileName);
	}
	
	private static bool streamingDone = false;
	
	private void Awake(){
		if(!QualityEnabler.EnableNight && matToChange != null){
			matToChange.shader = Shader.Find(ShaderPathLowDevice);
		}else{
		Debug.Log("Change atlas");
		
		matToChange.shader = Shader.Find(ShaderPath);
		Debug.Log("Changed atlas");
		}
		
		mainCam = Camera.mainCamera;
		
		// The starting tint is read only when night is enabled, the only mode in which the tint is
		// ever changed.
		if(QualityEnabler.EnableNight)
		curMatColor = matToChange.GetColor("_Color");
	}
	
	public void LevelStart(){
		needColorChange = true;
		// NormalizeAll sets needColorChange from LevelController.IsSurvival, so the colour cycle
		// runs only in survival mode.
		NormalizeAll();

		if(!QualityEnabler.EnableNight){
			Camera.mainCamera.backgroundColor = new Color(35f/255f, 205f/255f, 220f/255f);
		}

		ShowLevel();
		Cmp_GermesControl.AddListener(this);

		if(Cmp_BattleGermesGame.Instance != null){
			Cmp_BattleGermesGame.Instance.AddListener(this);
		}

		Zeus.Instance.ShowLightingBattleGermes(false);
	}
	
	public void LevelEnd(){
	}
	
	public void PlayerDeath(){
	}
	
	public void PlayerFinish(){
	}
	
	public void PlayerDeathStart(){
	}

	public void GermesEvent (GermesState germesState, object obj){
		if(!QualityEnabler.EnableBackgroundObjects) return;
		switch(germesState){
		case GermesState.Distance:
			if(obj is float){
				// The float payload is truncated, so 12.7 selects case 12; only 12, 11, 10, 7, 5
				// and 3 trigger anything.
				int  distK = (int)((float)obj);
				switch(distK){
				case 12:
					// hermesBattleCount is 2 only while exactly two battles have ended.
					if(hermesBattleCount == 2){
						LeftMountain.Instance.Show(false);
					}
					break;
				case 11:
					Zeus.Instance.Show(ZeusType.Angry);
					break;
				case 10:
					// This counter belongs to Cmp_BattleGermesGame and is separate from
					// hermesBattleCount. A small volcano is added at 10, 7 and 5 when it equals 2.
					if(Cmp_BattleGermesGame.Instance != null && Cmp_BattleGermesGame.Instance.battleCount == 2){
						SmallVolcanoManager.Instance.AddVolcano();
					}
					break;
				case 7:
					if(Cmp_BattleGermesGame.Instance != null && Cmp_BattleGermesGame.Instance.battleCount == 2){
						SmallVolcanoManager.Instance.AddVolcano();
					}
					break;
				case 5:
					if(Cmp_BattleGermesGame.Instance != null && Cmp_BattleGermesGame.Instance.battleCount == 2){
						SmallVolcanoManager.Instance.AddVolcano();
					}
					BuildingManagers.Instance.ThrowDown();
					break;
				case 3:
					VolcanoBig.Instance.Show();
					break;
				}
			}
			break;
		}
	}

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data){
		switch(battleEvent){
		case Cmp_BattleGermesGame.BattleEvent.Ready:
			Zeus.Instance.ShowLightingBattleGermes(true);
			break;
		case Cmp_BattleGermesGame.BattleEvent.Over:
			Zeus.Instance.ShowLightingBattleGermes(false);
			// Each Over moves one scenery stage on. The first opens the back road pit and brings
			// in Terminator and Haron, the second opens the forward pit and raises the right
			// mountain, and the third starts the five-second countdown. Pits and the third stage
			// apply at every quality level; the other objects appear only when background objects
			// are enabled.
			switch(hermesBattleCount){
			case 0:
				SetBackwartPit(true);
				if(QualityEnabler.EnableBackgroundObjects){
					StadionSeatingPlace.Instance.SetColumnVisible(false);
					Terminator.Instance.Show();
					Haron.Instance.Show();
				}
				break;
			case 1:
				SetForwardPit(true);
				if(QualityEnabler.EnableBackgroundObjects){
					StadionSeatingPlace.Instance.SetArchVisible(false);
					Haron.Instance.SetZombies();
					RightMountain.Instance.Show(MountainPhase.Body);
					SmallVolcanoManager.Instance.Hide();
					RightMountain.Instance.Show(MountainPhase.HeadHand);
					Zeus.Instance.ShowAphine();
					Terminator.Instance.ShowLaser();
				}
				break;
			case 2:
				LeftMountain.Instance.Show(true);
				thirdFightCountdown = true;
				break;
			}
			// Counting after the switch picks the next stage, and from the fourth battle on only
			// the building restore runs. The run recorded here makes RestoreBuildings act 1000
			// metres later.
			hermesBattleCount++; 
			needRestoreBuildings = true;
			buildingQuakeMeters = GameInfo.GetInstance().GetRun();
			break;
		}
	}

	/// <summary>
	/// The blend advances in SetNextColor, so it moves only when background objects are enabled,
	/// and a distance step can replace its target part way through.
	/// </summary>
	public void SetColor(Color color, float timeChange){
		previousColor = curMatColor;
		changingColorNow = true;
		changingTime = 0f;
		CHANGING_TIME = timeChange;
		nextColor = color;
	}
	
	/// <summary>
	/// Takes effect at once, but only when night is enabled, like every colour write.
	/// </summary>
	public void SetColorInstantly(Color color){
		UpdateColor(color);
	}
	
	private void NormalizeAll(){
		TittleManager.Instance.ForceHide(); // hide hints
		
		lastChangeMeters = 0f;
		colorIndex = 0;
		hermesBattleCount = 0;

		needColorChange = LevelController.IsSurvival;
		changingColorNow = false;
		previousColor = Color.white;

		lastMeteorMeters = 0f;
		meteorIndex = 0;
		changingTime = 0f;
		
		Color clr = colors[colorIndex];
		
		// With night enabled the camera starts black and takes the tinted background only once
		// UpdateColor runs.
		if(QualityEnabler.EnableNight){
			matToChange.SetColor("_Color", clr);
			curMatColor = clr;
			mainCam.backgroundColor = new Color(0f, 0f, 0f, 1f);
		}
		
		needHints = false;
		needRestoreBuildings = false;
		thirdFightTime = 0f;
		thirdFightCountdown = false;
		
		Sky.Instance.SetState(SkyState.Day, RESTORE_BUILDING_METERS);
		
		Haron.Instance.Hide();
		
		StadionSeatingPlace.Instance.SetColumnVisible(true);
		StadionSeatingPlace.Instance.SetArchVisible(true);
		Zeus.Instance.Hide();
		Meteorits.Instance.HideAll();
		
		SetForwardPit(false);
		SetBackwartPit(false);
		
		Terminator.Instance.Hide();
		SmallVolcanoManager.Instance.Hide();
		
		Ikar.Instance.Refresh();
		
		SunLogic.Instance.Refresh();
		
		VolcanoBig.Instance.Hide();
		
		BuildingManagers.Instance.ShowUp();
		
		RightMountain.Instance.Hide();
		LeftMountain.Instance.Hide();

		if(!QualityEnabler.EnableNight && matToChange != null){
			matToChange.shader = Shader.Find(ShaderPathLowDevice);
			Camera.mainCamera.backgroundColor = new Color(35f/255f, 205f/255f, 220f/255f);
		}else{
			matToChange.shader = Shader.Find(ShaderPath);
		}
	}
	
	private void ShowLevel(){
		// The pack number is shown as given and the level index plus one, so pack 2 level 0 reads
		// "Level 2-1". Hints follow HINTS_DELAY seconds later through ShowLevelsHints.
		if(LevelController.IsMission){
			int lpNum = -1;
			int lNum = -1;
			LevelController.GetLevelPackLevel(out lpNum, out lNum);
			if(lpNum >= 0 && lNum >= 0){
				TittleInfo[] ti = new TittleInfo[1];
				ti[0] = new TittleInfo("Level " + lpNum + "-" + (lNum+1), 0f, 2f);
				TittleManager.Instance.ShowText(ti, TittlePos.Center);
				needHints = true;
				timeHints = 0f;
			}
		}
	}
	 
	private void SetNextColor(){
		// Each step is held for colorsMeters of the current index, counted from the run value at
		// the previous step. The index advances even with night disabled, which keeps isDay in
		// step although no colour or sky changes.
		if(needColorChange && lastChangeMeters + colorsMeters[colorIndex] < GameInfo.GetInstance().GetRun())
		{
			colorIndex++;
			if(colorIndex == colors.Length)
			{
				colorIndex = 0;
			}
			lastChangeMeters = GameInfo.GetInstance().GetRun();
			
			RecalculateDistnaceColor();

		}
		if(changingColorNow){
			changingTime += Time.deltaTime * 1;
			// Color.Lerp clamps its factor, so a frame that passes CHANGING_TIME lands exactly on
			// nextColor before the blend stops.
			Color clr = Color.Lerp(previousColor, nextColor, changingTime/CHANGING_TIME);
			
			UpdateColor(clr);
			
			if(changingTime >= CHANGING_TIME){
				changingColorNow = false;
				clr = colors[colorIndex];
			}
		}
	}
	
	private void UpdateColor(Color clr){
		if(QualityEnabler.EnableNight)
		{
			curMatColor = clr;
			matToChange.SetColor("_Color", clr);
			mainCam.backgroundColor = CAMERA_BACKGROUND_COLOR * clr;
		}
	}
	
	private void SetMeteors(){
		// Meteors follow the run distance whether or not the colour cycle is on.
		if(lastMeteorMeters + meteorsMeters[meteorIndex] < GameInfo.GetInstance().GetRun()){
			meteorIndex++;
			
			if(meteorIndex == meteorsMeters.Length){
				meteorIndex = 0;
			}
			
			lastMeteorMeters = GameInfo.GetInstance().GetRun();
			
			Meteorits.Instance.AddMeteor();
		}
	}
	
	private void ShowLevelsHints(){
		if(needHints){
			timeHints += Time.deltaTime;
			if(timeHints >= HINTS_DELAY){
				needHints = false;
				
				int lpNum = -1;
				int lNum = -1;
				LevelController.GetLevelPackLevel(out lpNum, out lNum);
				if(lpNum >= 0 && lNum >= 0){
					// The result is null for levels without hints and is passed on as it is.
					TittleManager.Instance.ShowText(HintsStorage.GetTittles(lpNum, lNum), TittlePos.LeftTop);
				}
			}
		}
	}
	
	private void SetForwardPit(bool pit){
		StadionForwardRoad.Instance.ForceSetPit(pit);
	}
	
	private void SetBackwartPit(bool pit){
		StadionBackRoad.Instance.ForceSetPit(pit);
	}
	 
	private void RestoreBuildings(){
		if(!needRestoreBuildings){
			return;
		}
		// For example, a battle ending at run 2400 restores the building layer once the run
		// reaches 3400.
		if(GameInfo.GetInstance().GetRun() - buildingQuakeMeters >=  RESTORE_BUILDING_METERS){
			BuildingManagers.Instance.UpdateLayer(StadionBackground.Dx, StadionBackground.Px);
			needRestoreBuildings = false;
		}
	}
	
	private void SetZeus(){
		// This is checked every frame, so Zeus is shown again whenever its Showed flag is false
		// past 500 metres.
		if(!Zeus.Instance.Showed && GameInfo.GetInstance().GetRun() >= ZEUS_METERS){
			Zeus.Instance.Show(ZeusType.Casual);
		}
	}

	private void ThirdFightCountdown(){
		if(!thirdFightCountdown){
			return;
		}

		thirdFightTime += Time.deltaTime;
		// Five seconds of scaled time after the third battle ends, Zeus's lightning and the left
		// mountain's fire start together.
		if(thirdFightTime  >= 5f){
			Zeus.Instance.ShowLighting();
			LeftMountain.Instance.ShowFire();
			thirdFightCountdown = false;
			thirdFightTime = 0f;
		}
	}
	
	private void RecalculateDistnaceColor(){
		if(!QualityEnabler.EnableNight){
			return;
		}

		CHANGING_TIME = DEFAULT_CHANGING_TIME;

		changingColorNow = true;
		changingTime = 0f;
		
		previousColor = curMatColor;
		nextColor = colors[colorIndex];
		// The sun goes down on entering the evening after day and comes up on entering the evening
		// before day; day and night change only the sky.
		switch(colorIndex){
		case 0: 
			Sky.Instance.SetState(SkyState.Day, 0.5f);
			break;
		case 1:
			Sky.Instance.SetState(SkyState.Evening, 0.5f);
			SunLogic.Instance.Down();
			break;
		case 2:
			Sky.Instance.SetState(SkyState.Night, 0.5f);
			break;
		case 3:
			Sky.Instance.SetState(SkyState.Evening, 0.5f);
			SunLogic.Instance.Up();
			break;
		}
	}

	public bool NeedColorControl{
		set{ 
			// Setting true restarts a blend toward the current step's colour without moving the
			// index. Setting false stops further steps, but a blend already running still
			// finishes.
			needColorChange = value;
			if(value)
				RecalculateDistnaceColor();
		}
		get{ return needColorChange;}
	}

	public Color CurrentColor{
		get{ return curMatColor;}
	}

	private void Update(){
		if(!QualityEnabler.EnableBackgroundObjects){
			return;
		}

		SetNextColor();
		ShowLevelsHints();
		RestoreBuildings();
		SetZeus();
		SetMeteors();
		ThirdFightCountdown();
	}
}
