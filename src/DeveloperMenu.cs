using UnityEngine;

/// <summary>
/// The developers' cheat panel. Activated is set once a developer action (such as a forced Hermes
/// battle) has changed the run; MissionStats switches the panel off when a mission ends.
/// </summary>
public class DeveloperMenu : MonoBehaviour
{
	public static bool Activated { get; set; }
}
