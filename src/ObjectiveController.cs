/*
 * Keeps a fixed catalog of objectives and three active slots, and persists both through
 * PlayerPrefsWrapper between levels. At level start the catalog is built once and saved progress
 * JSON is laid over it by ID. Slot IDs are then restored, and any empty or completed slot is
 * refilled by SetNewObjective, which picks at random using prerequisites, difficulty and group.
 * During play, other code reports events through the ChangeProgress and SetZeroProgress methods;
 * these act only in survival mode while the level is playing, unless forced. A completion adds
 * achievement progress and notifies registered listeners, and progress is written back at level
 * end, after a forced change, and after a coin purchase that completes a slot.
 */
using System.Collections.Generic;
using ExtensionsModule;
using P31RestKit;
using UnityEngine;

/// <summary>
/// MainThread drives this class through the IMainThread hooks; only LevelStart and LevelEnd do any
/// work, and the three player hooks are empty.
/// </summary>
public class ObjectiveController : MonoBehaviour, IMainThread {
	/// <summary>
	/// PlayerPrefs key for the JSON array of every catalog entry's progress; SaveObjectives,
	/// LoadOrRestoreObjectives, GetObjectives and SetObjectives all share it.
	/// </summary>
	private const string OBJECTIVES_KEY = "Missions";
	/// <summary>
	/// Slot keys become "Slot_0" to "Slot_2", and each holds the ID of the objective in that slot.
	/// </summary>
	private const string SLOT_PREFIX = "Slot_";
	/// <summary>
	/// SetNewObjective sizes busyGroups as MAX_ACTIVE - 1 but reads only its indexes 0 and 1, so
	/// the group check there assumes exactly three slots.
	/// </summary>
	public const int MAX_ACTIVE = 3;
	/// <summary>
	/// Assigned in Awake, so the most recently awakened component is the one Instance returns.
	/// </summary>
	private static ObjectiveController m_instance;
	public static ObjectiveController Instance { get { return m_instance; } }
	/// <summary>
	/// Slot 0 draws from objectives whose Global is false, and slots 1 and 2 draw from global ones.
	/// Entries are references into m_objectives, so progress changed through a slot is the same
	/// object that SaveObjectives writes out.
	/// </summary>
	private Objective[] m_slots = new Objective[MAX_ACTIVE];
	public Objective[] Slots { get { return m_slots; } }
	/// <summary>
	/// Built by RestoreObjectives only while empty, or replaced wholesale by LoadObjectives.
	/// </summary>
	private List<Objective> m_objectives = new List<Objective>();
	/// <summary>
	/// Notified in insertion order by CompleateObjective; nothing ever removes a listener.
	/// </summary>
	private List<IObjectiveEvent> m_listeners = new List<IObjectiveEvent>();

	void Awake() {
		m_instance = this;
		// Registering with MainThread is what makes LevelStart and LevelEnd get called.
		MainThread.GetInstance().AddListener(m_instance);
	}
	public void LevelStart() {
		// The catalog must exist before TryLoadSlots, which looks slot IDs up in it. LoadProgress
		// clears Active flags, so TryLoadSlots has to run afterwards to mark the restored slots
		// active again.
		LoadOrRestoreObjectives();
		TryLoadSlots();
		// A slot restored with a completed objective, or with none, gets a fresh pick. A slot
		// whose saved ID was not found keeps whatever it held before.
		for (int i = 0; i < m_slots.Length; i++)
		if (m_slots[i] == null || m_slots[i].Comleated) {
			SetNewObjective(i);
		}
	}
	public void LevelEnd() { Save(); }
	/// <summary>
	/// This is the only point where progress from non-forced changes reaches PlayerPrefs; LevelEnd
	/// relies on it.
	/// </summary>
	public void Save() { SaveSlotsInfo(); SaveObjectives(); }
	public void PlayerDeath() { }
	public void PlayerFinish() { }
	public void PlayerDeathStart() { }

	/// <summary>
	/// Reward tables are indexed by tier minus one. For example, "2_3" is tier 3, so it gets
	/// awardHit[2] = 500 and ransomHit[2] = 1000.
	/// </summary>
	private static readonly int[] awardHit = new int[] { 100, 250, 500, 1000 };
	private static readonly int[] awardHitTrial = new int[] { 50, 100, 250, 500 };
	private static readonly int[] ransomHit = new int[] { 200, 500, 1000, 2000 };
	private static readonly int[] ransomHitTrial = new int[] { 100, 200, 500, 1000 };
	/// <summary>
	/// Candidates must be inactive and either not completed or periodical. Their prerequisites must
	/// be completed, their Global flag must match the slot, and they must not be the objective just
	/// leaving this slot.
	/// </summary>
	public void SetNewObjective(int slotId) {
		if (slotId < 0 || slotId >= m_slots.Length) return;
		Objective oldObjective = m_slots[slotId];
		m_slots[slotId] = null;
		List<Objective> avaible = new List<Objective>();
		bool global = slotId != 0;
		// Starts at 5 and drops to the lowest Difficult among candidates. With candidates of
		// difficulty 2, 3 and 3 it ends at 2; with no candidates it stays 5.
		int minDifficult = 5;
		foreach (Objective obj in m_objectives) {
			// Periodical objectives stay eligible after completion, so they can come round again.
			if (obj.Comleated == false || obj.Periodical) {
				if (obj.Active == false && IsAvailable(obj) && obj.Global == global) {
					// Leaving out the outgoing ID keeps a just-finished or just-skipped objective
					// from being dealt straight back into the same slot.
					if (oldObjective == null || obj.ID != oldObjective.ID) {
						avaible.Add(obj);
						if (obj.Difficult < minDifficult) minDifficult = obj.Difficult;
					}
				}
			}
		}
		// select objectives without turning off in now busy slots
		string[] busyGroups = new string[MAX_ACTIVE - 1];
		// Collects the GroupIDs of the two other slots. For slotId 1 this gives {slot 0 group,
		// slot 2 group}; an empty slot contributes string.Empty.
		int busyCount = 0;
		for (int i = 0; i < MAX_ACTIVE; i++) {
			if (i != slotId) {
				busyGroups[busyCount] = (m_slots[i] == null) ? string.Empty : m_slots[i].GroupID;
				busyCount++;
			}
		}

		List<Objective> chooseObjectives = new List<Objective>(avaible);
		avaible = new List<Objective>();
		foreach (Objective obj in chooseObjectives) {
			// First pass: keep only candidates whose group differs from both other slots and whose
			// difficulty equals the minimum. For example, with candidates A (group X, difficulty
			// 1) and B (group Y, difficulty 2), and X busy in another slot, this pass is empty,
			// because minDifficult was taken before the group check.
			if (obj.GroupID != busyGroups[0] && obj.GroupID != busyGroups[1]) {
				if (obj.Difficult <= minDifficult) {
					avaible.Add(obj);
				}
			}
		}
		// Second pass keeps the group rule but drops the difficulty rule; in the example above it
		// yields B.
		if (avaible.Count == 0) {
			avaible = new List<Objective>();
			foreach (Objective obj in chooseObjectives) {
				if (obj.GroupID != busyGroups[0] && obj.GroupID != busyGroups[1]) {
					avaible.Add(obj);
				}

			}
		}
		// Last resort: any inactive catalog entry, whatever its completion, Global flag, group or
		// prerequisites. The outgoing objective is still Active at this point, so even this pass
		// cannot pick it.
		if (avaible.Count == 0) { // all objectives was in using
			avaible = new List<Objective>();
			foreach (Objective obj in m_objectives) {
				if (obj.Active == false) {
					avaible.Add(obj);
				}
			}
			Debug.Log("NO OBJECTIVES!! USE ALL ACTIVE");
		}
		int count = avaible.Count;
		Objective selectObjective;
		if (count > 0) {
			// Random.Range with ints excludes the upper bound, so index is in 0..count-1.
			int index = Random.Range(0, count);
			selectObjective = avaible[index];
			// Progress is reset only on this path, so a reused periodical objective starts from
			// zero.
			selectObjective.Progress = 0;
		} else {
			// Reached only when every catalog entry is Active. The pick may already sit in another
			// slot, and its progress is not reset.
			selectObjective = m_objectives[Random.Range(0, m_objectives.Count)];
			Debug.Log("NO OBJECTIVES!!");
		}
		selectObjective.Active = true;
		// The outgoing objective is released only after the pick, which keeps it out of every
		// candidate pass above.
		if (oldObjective != null) oldObjective.Active = false;
		m_slots[slotId] = selectObjective;
		// Slot IDs are written at once, but objective progress is not saved here.
		SaveSlotsInfo();
	}

	/// <summary>
	/// Matches by reference and refills only the first slot holding ob. Returns false when ob is in
	/// no slot.
	/// </summary>
	public bool SetNewObjective(Objective ob) {
		for (int i = 0; i < m_slots.Length; i++)
			if (m_slots[i] == ob) {
				SetNewObjective(i);
				return true;
			}
		return false;
	}

	public void SetZeroProgressByName(string objectiveID) {
		// Outside survival mode or while no level is playing, resets are ignored entirely.
		if (!GameInfo.GetInstance().IsSurvival || !MainThread.GetInstance().IsLevelPlaying) return;
		for (int i = 0; i < m_slots.Length; i++) {
			// Completed objectives are skipped, so a finished objective is never zeroed back out
			// of completion.
			if (m_slots[i] != null && m_slots[i].ID == objectiveID && !m_slots[i].Comleated) {
				m_slots[i].Progress = 0;
			}
		}
	}
	/// <summary>
	/// Resets every incomplete slot whose GroupID matches, not just one, so the two slots of one
	/// group are both cleared.
	/// </summary>
	public void SetZeroProgressByGroup(string objectiveGroup) {
		if (!GameInfo.GetInstance().IsSurvival || !MainThread.GetInstance().IsLevelPlaying) return;
		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] != null && m_slots[i].GroupID == objectiveGroup && !m_slots[i].Comleated) {
				m_slots[i].Progress = 0;
			}
		}
	}
	/// <summary>
	/// force bypasses the survival and level-playing checks and saves immediately. Unforced changes
	/// stay in memory until LevelEnd calls Save.
	/// </summary>
	public void ChangeProgressByName(string objectiveID, float deltaProgress, bool force = false) {
		if (!force) {
			if (!GameInfo.GetInstance().IsSurvival || !MainThread.GetInstance().IsLevelPlaying) return;
		}
		for (int i = 0; i < m_slots.Length; i++) {
			// The !Comleated check means each objective can trigger CompleateObjective only once,
			// even if later deltas keep arriving.
			if (m_slots[i] != null && m_slots[i].ID == objectiveID && !m_slots[i].Comleated) {
				m_slots[i].Progress += deltaProgress;
				// Completion is re-read after adding the delta. The objective stays in its slot,
				// marked completed, until SetNewObjective or the next LevelStart replaces it.
				if (m_slots[i].Comleated) CompleateObjective(m_slots[i]);
			}
		}
		if (force) Save();
	}
	/// <summary>
	/// Defaults to adding 1 per call, so counting events can just pass the group name.
	/// </summary>
	public void ChangeProgressByGroup(string objectiveGroup, float deltaProgress = 1f, bool force = false) {
		if (!force) {
			if (!GameInfo.GetInstance().IsSurvival || !MainThread.GetInstance().IsLevelPlaying) return;
		}
		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] != null && m_slots[i].GroupID == objectiveGroup && !m_slots[i].Comleated) {
				m_slots[i].Progress += deltaProgress;
				if (m_slots[i].Comleated) CompleateObjective(m_slots[i]);
			}
		}
		if (force) Save();
	}
	private void CompleateObjective(Objective obj) {
		// Each completion adds 100/30 ≈ 3.333 to MEGA_COMBO and 100/300 ≈ 0.333 to ULTRA_COMBO, so
		// 30 and 300 completions add up to 100 respectively.
		AchievementsListener.AddProgress(AchNames.MEGA_COMBO, 100.0 / 30.0);
		AchievementsListener.AddProgress(AchNames.ULTRA_COMBO, 100.0 / 300.0);
		foreach (IObjectiveEvent listener in m_listeners) listener.ObjectiveCompleated(obj);
	}
	/// <summary>
	/// Pays the slot's Ransom in coins to complete its objective outright. An out-of-range slot or
	/// a failed purchase returns false and changes nothing.
	/// </summary>
	public bool BuyObjectiveSlot(int slotId) {
		if (slotId < 0 || slotId >= m_slots.Length) return false;
		if (!GameInfo.PurchaseForCoin(m_slots[slotId].Ransom)) return false;
		// This does not go through CompleateObjective, so bought completions notify no listener
		// and add no achievement progress.
		m_slots[slotId].ForceSetComplete();
		// Only objective progress is saved. The next SaveSlotsInfo deletes this slot's key because
		// the objective is now completed, and the slot is refilled at the next LevelStart unless
		// refilled sooner.
		SaveObjectives();
		return true;
	}

	/// <summary>
	/// Reference lookup as in SetNewObjective(Objective); returns false when ob is in no slot.
	/// </summary>
	public bool BuyObjectiveSlot(Objective ob) {
		for (int i = 0; i < m_slots.Length; i++)
		if (m_slots[i] == ob) {
				return	BuyObjectiveSlot(i);
			}
		return false;
	}

#region Save
	/// <summary>
	/// Only incomplete objectives are remembered per slot. Deleting the key for a completed or
	/// empty slot makes TryLoadSlots leave that slot alone, so LevelStart refills it.
	/// </summary>
	private void SaveSlotsInfo() {
		for (int i = 0; i < m_slots.Length; i++) {
			if (m_slots[i] != null && !m_slots[i].Comleated) {
				PlayerPrefsWrapper.SetString(SLOT_PREFIX + i, m_slots[i].ID);
			} else {
				PlayerPrefsWrapper.DeleteKey(SLOT_PREFIX + i);
			}
		}
	}
	private void TryLoadSlots() {
		for (int i = 0; i < m_slots.Length; i++) {
			// A null default tells a missing key apart from a stored ID.
			string id = PlayerPrefsWrapper.GetString(SLOT_PREFIX + i, null);
			if (id != null) {
				Objective obj = null;
				foreach (Objective o in m_objectives) {
					if (o.ID == id) {
						obj = o;
						break;
					}
				}
				// An ID absent from the catalog leaves the slot unchanged.
				if (obj != null) {
					m_slots[i] = obj;
					// A completed objective is placed back in the slot but not marked Active;
					// LevelStart's loop then replaces it.
					if (!m_slots[i].Comleated) m_slots[i].Active = true;
				}
			}	
		}
	}
	/// <summary>
	/// Applies saved progress to catalog entries by ID. Each array element's "i" field holds the
	/// ID, and the element itself is handed to LoadProgressFromJSON.
	/// </summary>
	private void LoadProgress(string textJSON) {
		try {
			JSONObject json = new JSONObject(textJSON);
			// Forces the parsed root to be treated as an array before indexing into it.
			json.type = JSONObject.Type.ARRAY;
			for (int i = 0; i < json.list.Count; i++) {
				string id = json[i].GetField("i").str;
				Objective obj = null;
				foreach (Objective o in m_objectives) {
					// Active is cleared on every entry this scan visits, up to and including the
					// match; with no match, the whole catalog is cleared.
					o.Active = false;
					if (o.ID == id) {
						obj = o;
						break;
					}
				}
				// Saved IDs with no catalog entry are skipped silently.
				if (obj != null) obj.LoadProgressFromJSON(json[i]);
			}
		} catch (UnityException ex) {
			Debug.Log("exception in LoadProgress: " + ex.StackTrace);
		}
	}

	private void LoadOrRestoreObjectives() {
		RestoreObjectives();
		// With nothing stored, GetString returns its string.Empty default and the catalog keeps
		// its built-in starting values.
		string saved = PlayerPrefsWrapper.GetString(OBJECTIVES_KEY, string.Empty);
		if (saved != string.Empty) LoadProgress(saved);
	}
	private void RestoreObjectives() {
		// Builds the catalog only once. After LoadObjectives has filled the list, this returns
		// without adding anything.
		if (m_objectives.Count > 0) return;
		// Entries come in chains sharing an ID prefix. Each later entry lists the previous entry's
		// ID in its string array. The integer before the IconType repeats the tier digit after the
		// underscore, and the reward index is that tier minus one. Only tier-4 entries pass true
		// as the eleventh argument.
		m_objectives.Add(new Objective("1_1", "RunnerHit", string.Empty, "Jump on Runner %n% times in a run", 0, 5, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Runners));
		m_objectives.Add(new Objective("1_2", "RunnerHit", string.Empty, "Jump on Runner %n% times in a run", 0, 15, new string[] { "1_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Runners));
		m_objectives.Add(new Objective("1_3", "RunnerHit", string.Empty, "Jump on Runner %n% times in a run", 0, 30, new string[] { "1_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Runners));
		m_objectives.Add(new Objective("1_4", "RunnerHit", string.Empty, "Jump on Runner %n% times in a run", 0, 60, new string[] { "1_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Runners));

		// This chain, like every one passing true as the tenth argument, uses the full awardHit
		// and ransomHit tables. Most chains passing false use the Trial tables, but the j, l and m
		// chains also use the full tables.
		m_objectives.Add(new Objective("2_1", "RunnerHit", string.Empty, "Jump on Runner %n% times", 0, 25, new string[] { }, awardHit[0], ransomHit[0], true, false, false, 1, IconType.Runners));
		m_objectives.Add(new Objective("2_2", "RunnerHit", string.Empty, "Jump on Runner %n% times", 0, 50, new string[] { "2_1" }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Runners));
		m_objectives.Add(new Objective("2_3", "RunnerHit", string.Empty, "Jump on Runner %n% times", 0, 250, new string[] { "2_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Runners));
		m_objectives.Add(new Objective("2_4", "RunnerHit", string.Empty, "Jump on Runner %n% times", 0, 375, new string[] { "2_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Runners));


		m_objectives.Add(new Objective("3_1", "SheepHit", string.Empty, "Jump on Sheep %n% times in a run", 0, 3, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Sheeps));
		m_objectives.Add(new Objective("3_2", "SheepHit", string.Empty, "Jump on Sheep %n% times in a run", 0, 5, new string[] { "3_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Sheeps));
		m_objectives.Add(new Objective("3_3", "SheepHit", string.Empty, "Jump on Sheep %n% times in a run", 0, 10, new string[] { "3_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Sheeps));
		m_objectives.Add(new Objective("3_4", "SheepHit", string.Empty, "Jump on Sheep %n% times in a run", 0, 25, new string[] { "3_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Sheeps));

		m_objectives.Add(new Objective("4_1", "SheepHit", string.Empty, "Jump on Sheep %n% times", 0, 15, new string[] { }, awardHit[0], ransomHit[0], true, false, false, 1, IconType.Sheeps));
		m_objectives.Add(new Objective("4_2", "SheepHit", string.Empty, "Jump on %n% times", 0, 25, new string[] { "4_1" }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Sheeps));
		m_objectives.Add(new Objective("4_3", "SheepHit", string.Empty, "Jump on Sheep %n% times", 0, 75, new string[] { "4_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Sheeps));
		m_objectives.Add(new Objective("4_4", "SheepHit", string.Empty, "Jump on Sheep %n% times", 0, 100, new string[] { "4_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Sheeps));


		m_objectives.Add(new Objective("5_1", "BarrierHit", string.Empty, "Knock over %n% Barrier in a run", 0, 1, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Barriers));
		m_objectives.Add(new Objective("5_2", "BarrierHit", string.Empty, "Knock over %n% Barriers in a run", 0, 5, new string[] { "5_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Barriers));
		m_objectives.Add(new Objective("5_3", "BarrierHit", string.Empty, "Knock over %n% Barriers in a run", 0, 10, new string[] { "5_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Barriers));
		m_objectives.Add(new Objective("5_4", "BarrierHit", string.Empty, "Knock over %n% Barriers in a run", 0, 15, new string[] { "5_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Barriers));

		m_objectives.Add(new Objective("6_1", "BarrierHit", string.Empty, "Knock over %n% Barriers", 0, 5, new string[] { }, awardHit[0], ransomHit[0], true, false, false, 1, IconType.Barriers));
		m_objectives.Add(new Objective("6_2", "BarrierHit", string.Empty, "Knock over %n% Barriers", 0, 15, new string[] { "6_1" }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Barriers));
		m_objectives.Add(new Objective("6_3", "BarrierHit", string.Empty, "Knock over %n% Barrierss", 0, 40, new string[] { "6_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Barriers));
		m_objectives.Add(new Objective("6_4", "BarrierHit", string.Empty, "Knock over %n% Barriers", 0, 75, new string[] { "6_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Barriers));


		m_objectives.Add(new Objective("7_1", "PowerLifterHit", string.Empty, "Jump on Weightlifter %n% times in a run", 0, 3, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.PowerLifters));
		m_objectives.Add(new Objective("7_2", "PowerLifterHit", string.Empty, "Jump on Weightlifter %n% times in a run", 0, 6, new string[] { "7_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.PowerLifters));
		m_objectives.Add(new Objective("7_3", "PowerLifterHit", string.Empty, "Jump on Weightlifter %n% times in a run", 0, 10, new string[] { "7_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.PowerLifters));
		m_objectives.Add(new Objective("7_4", "PowerLifterHit", string.Empty, "Jump on Weightlifter %n% times in a run", 0, 20, new string[] { "7_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.PowerLifters));

		m_objectives.Add(new Objective("8_1", "PowerLifterHit", string.Empty, "Jump on Weightlifter %n% times", 0, 7, new string[] { }, awardHit[0], ransomHit[0], true, false, false, 1, IconType.PowerLifters));
		m_objectives.Add(new Objective("8_2", "PowerLifterHit", string.Empty, "Jump on Weightlifter %n% times", 0, 15, new string[] { "8_1" }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.PowerLifters));
		m_objectives.Add(new Objective("8_3", "PowerLifterHit", string.Empty, "Jump on Weightlifter %n% times", 0, 40, new string[] { "8_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.PowerLifters));
		m_objectives.Add(new Objective("8_4", "PowerLifterHit", string.Empty, "Jump on Weightlifter %n% times", 0, 100, new string[] { "8_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.PowerLifters));

		m_objectives.Add(new Objective("9_1", "RoperHit", string.Empty, "Jump on Rope pullers %n% times in a run", 0, 2, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Ropers));
		m_objectives.Add(new Objective("9_2", "RoperHit", string.Empty, "Jump on Rope pullers %n% times in a run", 0, 5, new string[] { "9_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Ropers));
		m_objectives.Add(new Objective("9_3", "RoperHit", string.Empty, "Jump on Rope pullers %n% times in a run", 0, 10, new string[] { "9_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Ropers));
		m_objectives.Add(new Objective("9_4", "RoperHit", string.Empty, "Jump on Rope pullers %n% times in a run", 0, 17, new string[] { "9_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Ropers));

		m_objectives.Add(new Objective("a_1", "RoperHit", string.Empty, "Jump on Rope pullers %n% times", 0, 7, new string[] { }, awardHit[0], ransomHit[0], true, false, false, 1, IconType.Ropers));
		m_objectives.Add(new Objective("a_2", "RoperHit", string.Empty, "Jump on Rope pullers %n% times", 0, 15, new string[] { "a_1" }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Ropers));
		m_objectives.Add(new Objective("a_3", "RoperHit", string.Empty, "Jump on Rope pullers %n% times", 0, 30, new string[] { "a_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Ropers));
		m_objectives.Add(new Objective("a_4", "RoperHit", string.Empty, "Jump on Rope pullers %n% times", 0, 50, new string[] { "a_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Ropers));


		m_objectives.Add(new Objective("b_1", "BullmanHit", string.Empty, "Jump on Bull Man %n% times in a run", 0, 1, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.BullMans));
		m_objectives.Add(new Objective("b_2", "BullmanHit", string.Empty, "Jump on Bull Man %n% times in a run", 0, 3, new string[] { "b_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.BullMans));
		m_objectives.Add(new Objective("b_3", "BullmanHit", string.Empty, "Jump on Bull Man %n% times in a run", 0, 7, new string[] { "b_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.BullMans));
		m_objectives.Add(new Objective("b_4", "BullmanHit", string.Empty, "Jump on Bull Man %n% times in a run", 0, 10, new string[] { "b_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.BullMans));

		m_objectives.Add(new Objective("c_1", "BullmanHit", string.Empty, "Jump on Bull Man %n% times", 0, 5, new string[] { }, awardHit[0], ransomHit[0], true, false, false, 1, IconType.BullMans));
		m_objectives.Add(new Objective("c_2", "BullmanHit", string.Empty, "Jump on Bull Man %n% times", 0, 15, new string[] { "c_1" }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.BullMans));
		m_objectives.Add(new Objective("c_3", "BullmanHit", string.Empty, "Jump on Bull Man %n% times", 0, 30, new string[] { "c_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.BullMans));
		m_objectives.Add(new Objective("c_4", "BullmanHit", string.Empty, "Jump on Bull Man %n% times", 0, 50, new string[] { "c_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.BullMans));

		// The d, e and f chains pass 1 as the sixth argument and spell their numbers in the text
		// instead of using %n%.
		m_objectives.Add(new Objective("d_1", "DeathOnMeters", string.Empty, "Die between 300m and 400m", 0, 1, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Death));
		m_objectives.Add(new Objective("d_2", "DeathOnMeters", string.Empty, "Die between 1000m and 1100m", 0, 1, new string[] { "d_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Death));
		m_objectives.Add(new Objective("d_3", "DeathOnMeters", string.Empty, "Die between 2000m and 2100m", 0, 1, new string[] { "d_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Death));
		m_objectives.Add(new Objective("d_4", "DeathOnMeters", string.Empty, "Die between 3000m and 3100m", 0, 1, new string[] { "d_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Death));

		m_objectives.Add(new Objective("e_1", "Combo", string.Empty, "Make 4 combos", 0, 1, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Combo));
		m_objectives.Add(new Objective("e_2", "Combo", string.Empty, "Make 7 combos", 0, 1, new string[] { "e_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Combo));
		m_objectives.Add(new Objective("e_3", "Combo", string.Empty, "Make 10 combos", 0, 1, new string[] { "e_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Combo));
		m_objectives.Add(new Objective("e_4", "Combo", string.Empty, "Make 13 combos", 0, 1, new string[] { "e_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Combo));

		m_objectives.Add(new Objective("f_1", "ComboSheep", string.Empty, "Make 3 combos while riding a sheep", 0, 1, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.SheepCombo));
		m_objectives.Add(new Objective("f_2", "ComboSheep", string.Empty, "Make 4 combos while riding a sheep", 0, 1, new string[] { "f_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.SheepCombo));
		m_objectives.Add(new Objective("f_3", "ComboSheep", string.Empty, "Make 6 combos while riding a sheep", 0, 1, new string[] { "f_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.SheepCombo));
		m_objectives.Add(new Objective("f_4", "ComboSheep", string.Empty, "Make 9 combos while riding a sheep", 0, 1, new string[] { "f_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.SheepCombo));

		// Some chains start above tier 1 (g, h and j at 2; k, m and n at 3; l only at 4). Their
		// first entry has an empty string array and still indexes the tables by tier minus one.
		m_objectives.Add(new Objective("g_2", "Cloak", string.Empty, "Get the cape twice in a run", 0, 2, new string[] { }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Cloak));
		m_objectives.Add(new Objective("g_3", "Cloak", string.Empty, "Get the cape %n% times in a run", 0, 3, new string[] { "g_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Cloak));
		m_objectives.Add(new Objective("g_4", "Cloak", string.Empty, "Get the cape %n% times in a run", 0, 5, new string[] { "g_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Cloak));

		m_objectives.Add(new Objective("h_2", "Cloak", string.Empty, "Get the cape %n% times", 0, 5, new string[] { }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.Cloak));
		m_objectives.Add(new Objective("h_3", "Cloak", string.Empty, "Get the cape %n% times", 0, 10, new string[] { "h_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.Cloak));
		m_objectives.Add(new Objective("h_4", "Cloak", string.Empty, "Get the cape %n% times", 0, 15, new string[] { "h_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.Cloak));

		m_objectives.Add(new Objective("i_1", "CoinsTrial", string.Empty, "Get %n% coins in a run", 0, 100, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.Coin));
		m_objectives.Add(new Objective("i_2", "CoinsTrial", string.Empty, "Get %n% coins in a run", 0, 300, new string[] { "i_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.Coin));
		m_objectives.Add(new Objective("i_3", "CoinsTrial", string.Empty, "Get %n% coins in a run", 0, 1000, new string[] { "i_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.Coin));
		m_objectives.Add(new Objective("i_4", "CoinsTrial", string.Empty, "Get %n% coins in a run", 0, 3000, new string[] { "i_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.Coin));

		m_objectives.Add(new Objective("j_2", "HermesCatch", string.Empty, "Catch Hermes once in run", 0, 1, new string[] { }, awardHit[1], ransomHit[1], false, false, false, 2, IconType.HermesRun));
		m_objectives.Add(new Objective("j_3", "HermesCatch", string.Empty, "Catch Hermes twice in run", 0, 2, new string[] { "j_2" }, awardHit[2], ransomHit[2], false, false, false, 3, IconType.HermesRun));
		m_objectives.Add(new Objective("j_4", "HermesCatch", string.Empty, "Catch Hermes %n% times in run", 0, 3, new string[] { "j_3" }, awardHit[3], ransomHit[3], false, true, false, 4, IconType.HermesRun));

		m_objectives.Add(new Objective("k_3", "HermesCatch", string.Empty, "Catch Hermes %n% times", 0, 5, new string[] { }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.HermesRun));
		m_objectives.Add(new Objective("k_4", "HermesCatch", string.Empty, "Catch Hermes %n% times", 0, 10, new string[] { "k_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.HermesRun));

		m_objectives.Add(new Objective("l_4", "WinHermesNoDamage", string.Empty, "Beat Hermes without receiving damage", 0, 1, new string[] { }, awardHit[3], ransomHit[3], false, true, false, 4, IconType.HermesFight));

		m_objectives.Add(new Objective("m_3", "WinHermes", string.Empty, "Beat Hermes once in a run", 0, 1, new string[] { }, awardHit[2], ransomHit[2], false, false, false, 3, IconType.HermesFight));
		m_objectives.Add(new Objective("m_4", "WinHermes", string.Empty, "Beat Hermes %n% times in a run", 0, 3, new string[] { "m_3" }, awardHit[3], ransomHit[3], false, true, false, 4, IconType.HermesFight));

		m_objectives.Add(new Objective("n_3", "WinHermes", string.Empty, "Beat Hermes %n% times", 0, 5, new string[] { }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.HermesFight));
		m_objectives.Add(new Objective("n_4", "WinHermes", string.Empty, "Beat Hermes %n% times", 0, 10, new string[] { "n_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.HermesFight));

		m_objectives.Add(new Objective("o_1", "SheepRunTrial", string.Empty, "Ride on Sheep %n%m on a row", 0, 100, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.SheepRider));
		m_objectives.Add(new Objective("o_2", "SheepRunTrial", string.Empty, "Ride on Sheep %n%m on a row", 0, 250, new string[] { "o_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.SheepRider));
		m_objectives.Add(new Objective("o_3", "SheepRunTrial", string.Empty, "Ride on Sheep %n%m on a row", 0, 500, new string[] { "o_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.SheepRider));
		m_objectives.Add(new Objective("o_4", "SheepRunTrial", string.Empty, "Ride on Sheep %n%m on a row", 0, 1000, new string[] { "o_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.SheepRider));

		m_objectives.Add(new Objective("p_1", "SheepRun", string.Empty, "Ride on Sheep %n%m", 0, 500, new string[] { }, awardHit[0], ransomHit[0], true, false, false, 1, IconType.SheepRider));
		m_objectives.Add(new Objective("p_2", "SheepRun", string.Empty, "Ride on Sheep %n%m", 0, 1500, new string[] { "p_1" }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.SheepRider));
		m_objectives.Add(new Objective("p_3", "SheepRun", string.Empty, "Ride on Sheep %n%m", 0, 3000, new string[] { "p_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.SheepRider));
		m_objectives.Add(new Objective("p_4", "SheepRun", string.Empty, "Ride on Sheep %n%m", 0, 5000, new string[] { "p_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.SheepRider));

		m_objectives.Add(new Objective("r_1", "NoGround", string.Empty, "Fly %n%m without touching the ground", 0, 50, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.OffGround));
		m_objectives.Add(new Objective("r_2", "NoGround", string.Empty, "Fly %n%m without touching the ground", 0, 150, new string[] { "r_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.OffGround));
		m_objectives.Add(new Objective("r_3", "NoGround", string.Empty, "Fly %n%m without touching the ground", 0, 300, new string[] { "r_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.OffGround));
		m_objectives.Add(new Objective("r_4", "NoGround", string.Empty, "Fly %n%m without touching the ground", 0, 500, new string[] { "r_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.OffGround));

		m_objectives.Add(new Objective("s_1", "NoGround", string.Empty, "Fly %n%m in a run", 0, 150, new string[] { }, awardHitTrial[0], ransomHitTrial[0], false, false, false, 1, IconType.OffGround));
		m_objectives.Add(new Objective("s_2", "NoGround", string.Empty, "Fly %n%m in a run", 0, 300, new string[] { "s_1" }, awardHitTrial[1], ransomHitTrial[1], false, false, false, 2, IconType.OffGround));
		m_objectives.Add(new Objective("s_3", "NoGround", string.Empty, "Fly %n%m in a run", 0, 500, new string[] { "s_2" }, awardHitTrial[2], ransomHitTrial[2], false, false, false, 3, IconType.OffGround));
		m_objectives.Add(new Objective("s_4", "NoGround", string.Empty, "Fly %n%m in a run", 0, 1000, new string[] { "s_3" }, awardHitTrial[3], ransomHitTrial[3], false, true, false, 4, IconType.OffGround));

		m_objectives.Add(new Objective("t_1", "NoGround", string.Empty, "Fly %n%m", 0, 500, new string[] { }, awardHit[0], ransomHit[0], true, false, false, 1, IconType.OffGround));
		m_objectives.Add(new Objective("t_2", "NoGround", string.Empty, "Fly %n%m", 0, 1000, new string[] { "t_1" }, awardHit[1], ransomHit[1], true, false, false, 2, IconType.OffGround));
		m_objectives.Add(new Objective("t_3", "NoGround", string.Empty, "Fly %n%m", 0, 3000, new string[] { "t_2" }, awardHit[2], ransomHit[2], true, false, false, 3, IconType.OffGround));
		m_objectives.Add(new Objective("t_4", "NoGround", string.Empty, "Fly %n%m", 0, 5000, new string[] { "t_3" }, awardHit[3], ransomHit[3], true, true, false, 4, IconType.OffGround));
	}
	/// <summary>
	/// The same listener can be added more than once and will then be notified once per
	/// registration.
	/// </summary>
	public void AddListener(IObjectiveEvent listener) {
		m_listeners.Add(listener);
	}
	/// <summary>
	/// Serialises every catalog entry, including untouched ones, and overwrites the whole stored
	/// array.
	/// </summary>
	private void SaveObjectives() {
		JSONObject json = new JSONObject();
		json.type = JSONObject.Type.ARRAY;
		foreach (Objective obj in m_objectives) {
			json.Add(obj.SaveJSNON());
		}
		PlayerPrefsWrapper.SetString(OBJECTIVES_KEY, json.print());
	}

	/// <summary>
	/// Raw access to the stored progress JSON, without parsing it or touching the in-memory
	/// catalog.
	/// </summary>
	public static string GetObjectives() {
		return PlayerPrefsWrapper.GetString(OBJECTIVES_KEY, string.Empty);
	}
	/// <summary>
	/// The stored text only takes effect at the next LoadOrRestoreObjectives, where only entries
	/// whose IDs match the catalog are applied.
	/// </summary>
	public static void SetObjectives(string text) {
		PlayerPrefsWrapper.SetString(OBJECTIVES_KEY, text);
	}

	/// <summary>
	/// Replaces the whole catalog with entries built by Objective.LoadJSON, all inactive. Slots are
	/// not touched here, and a non-empty result makes RestoreObjectives skip its built-in list.
	/// </summary>
	public void LoadObjectives(string textJSON) {
		m_objectives = new List<Objective>();
		JSONObject json = new JSONObject(textJSON);
		json.type = JSONObject.Type.ARRAY;
		for (int i = 0; i < json.list.Count; i++) {
			Objective obj = Objective.LoadJSON(json[i]);
			obj.Active = false;
			m_objectives.Add(obj);
		}
	}
	/// <summary>
	/// Returns false if any listed prerequisite exists in the catalog and is not completed. For
	/// example, "1_2" needs "1_1", so it is unavailable until "1_1" is completed. An empty list, or
	/// a prerequisite ID absent from the catalog, counts as satisfied.
	/// </summary>
	private bool IsAvailable(Objective objective) {
		for (int i = 0; i < objective.NeedCompleated.Length; i++) {
			Objective need = null;
			foreach (Objective o in m_objectives) {
				// The scan does not stop at the first match, so with duplicate IDs the last one
				// decides.
				if (o.ID == objective.NeedCompleated[i]) need = o;
			}
			if (need != null && !need.Comleated) return false;
		}
		return true;
	}

#endregion
}
