using UnityEngine;

/// <summary>
/// The plate drawn behind a leaderboard-style dialog's buttons (iCloudQuestion has one); it has no
/// behaviour of its own.
/// </summary>
public class LBButtonPlate : MonoBehaviour
{
}
