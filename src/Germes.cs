using UnityEngine;

/// <summary>
/// Hermes in the run (pool key "_minigame/Germes"): a single pooled object whose
/// Cmp_GermesControlSet holds the control of the current mode. The object is taken from the pool
/// only while Hermes is in sight, so a small checker that always runs asks the control every frame
/// whether he is due to show up.
/// </summary>
public class Germes : PlayObject
{
	private const string KEY_NAME = "_minigame/Germes";

	private static Germes instance;

	private static EventChecker checker;

	private Cmp_GermesControlSet controlSet;

	/// <summary>
	/// The control of the current mode (survival, or the level of the Hermes pack); null before
	/// the Germes object exists or when the mode has none.
	/// </summary>
	public static Cmp_GermesControl GermesController
	{
		get
		{
			if (instance == null || instance.controlSet == null)
			{
				return null;
			}
			return instance.controlSet.GetGermesControl();
		}
	}

	public override string GetKeyName()
	{
		return KEY_NAME;
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			instance = this;
			controlSet = GetComponent<Cmp_GermesControlSet>();
		}
	}

	/// <summary>
	/// Called once the pool is filled: takes Hermes out of the pool so the control of this mode is
	/// made and the following ForceDisable returns him to it exactly once, and starts the checker.
	/// </summary>
	public static void StartGermes()
	{
		PlayObjectStorage storage = PlayObjectStorage.GetInstance();
		if (instance == null || storage == null)
		{
			return;
		}

		if (!instance.gameObject.active)
		{
			storage.CreatePlayObjectByName(KEY_NAME, instance.PlayTransform.position, Quaternion.identity, null, true);
		}

		if (checker == null)
		{
			GameObject go = new GameObject("GermesEventChecker");
			go.transform.parent = storage.transform;
			checker = go.AddComponent<EventChecker>();
		}
	}

	/// <summary>
	/// Hermes' collider is on this object: its contacts go to the control of the current mode.
	/// </summary>
	private void OnCollisionEnter(Collision coll)
	{
		Cmp_GermesControl control = GermesController;
		if (control != null)
		{
			control.OnCollisionEnter(coll);
		}
	}

	/// <summary>
	/// Hides Hermes and stops him showing up.
	/// </summary>
	public static void ForceDisable()
	{
		Cmp_GermesControl control = GermesController;
		if (control != null)
		{
			control.ForceDisable();
		}
	}

	/// <summary>
	/// Schedules Hermes' next appearance and lets him show up again.
	/// </summary>
	public static void ForceEnable()
	{
		Cmp_GermesControl control = GermesController;
		if (control != null)
		{
			control.ForceEnable();
		}
	}

	/// <summary>
	/// Runs the control's appearance check every frame, whether Hermes is in the pool or in sight.
	/// </summary>
	private class EventChecker : MonoBehaviour
	{
		private void Update()
		{
			if (MainThread.GetInstance() != null && !MainThread.GetInstance().IsLevelPlaying)
			{
				return;
			}

			Cmp_GermesControl control = GermesController;
			if (control != null)
			{
				control.CheckEvent();
			}
		}
	}
}
