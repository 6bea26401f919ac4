using UnityEngine;

/// <summary>
/// The mission-mode generator: lays the chosen mission level's scenes out one after another, in
/// order, and finishes the mission when the player runs past the last one (or when the mission's own
/// goal calls FinishMission, as the Hermes battle does). Stars rate the coins collected against the
/// coins placed, out of 3.
/// </summary>
public sealed class MissionGenerator : BaseSceneGenerator
{
	private const string COIN_KEY = "_obstacles/Coin";
	private const int MAX_STARS = 3;

	/// <summary>
	/// The first scene starts this far from the level's offset, leaving room for the start area.
	/// </summary>
	private const float START_X = 35f;

	private SceneInfo[] scenes = new SceneInfo[0];
	private int levelPack = -1;
	private int level = -1;

	private int nextScene;
	private float nextSceneX;
	private int coinsPlaced;
	private bool finished;
	private int stars;

	/// <summary>
	/// The stars of the last finished mission (0 until one is finished in this run).
	/// </summary>
	public int Stars
	{
		get { return stars; }
	}

	public override void UnitySceneLoaded()
	{
		base.UnitySceneLoaded();
		NewLevel();
		UpdateResources();
	}

	public override void UnitySceneUnLoaded()
	{
		base.UnitySceneUnLoaded();
		scenes = new SceneInfo[0];
	}

	/// <summary>
	/// Loads the scenes of the level stored as the current mission; none outside mission mode.
	/// </summary>
	public override void UpdateResources()
	{
		LevelController.GetLevelPackLevel(out levelPack, out level);
		scenes = levelPack > 0 ? ScenesManager.Instance.GetMissionScenes(levelPack, level) : new SceneInfo[0];
		base.UpdateResources();
	}

	public override void LevelStart()
	{
		base.LevelStart();
		nextScene = 0;
		nextSceneX = START_X + offset;
		coinsPlaced = 0;
		stars = 0;
		finished = false;
	}

	public override void UpdateScene()
	{
		base.UpdateScene();
		if (finished)
		{
			return;
		}

		while (nextScene < scenes.Length && Edge >= nextSceneX)
		{
			SceneInfo si = scenes[nextScene++];
			SceneInfo.SceneObject[] objects = si.Objects;
			for (int i = 0; i < objects.Length; i++)
			{
				if (objects[i].KeyName == COIN_KEY)
				{
					coinsPlaced++;
				}
			}
			nextSceneX = AddObjects(si, nextSceneX, 0f);
		}

		// Past the end of the last scene the mission is done.
		PlayObject player = GameInfo.GetInstance().Player;
		if (scenes.Length > 0 && nextScene >= scenes.Length && null != player && player.transform.position.x > nextSceneX)
		{
			FinishMission();
		}
	}

	/// <summary>
	/// A death ends the mission run at once, with no stars.
	/// </summary>
	public override void PlayerDeath()
	{
		base.PlayerDeath();
		if (!finished)
		{
			finished = true;
			MainThread.GetInstance().EndLevel();
		}
	}

	/// <summary>
	/// Rates the run, keeps the level's best stars (the pack's star total grows by the gain) and ends
	/// the level. A mission with no coins to collect gives full stars. Only the first call counts.
	/// </summary>
	public void FinishMission()
	{
		if (finished)
		{
			return;
		}
		finished = true;

		stars = coinsPlaced > 0 ?
			Mathf.Clamp(Mathf.RoundToInt(GameInfo.GetInstance().GetCoin() / (float)coinsPlaced * MAX_STARS), 0, MAX_STARS) :
			MAX_STARS;

		if (levelPack > 0)
		{
			Constants.LevelPack pack = (Constants.LevelPack)levelPack;
			int best = LevelLoader.Instance.GetLevelProgress(pack, level);
			if (stars > best)
			{
				GameInfo.AddGlobalStars(stars - best, pack);
				LevelLoader.Instance.SetLevelProgress(pack, level, stars);
			}
		}

		MainThread.GetInstance().EndLevel();
	}
}
