using UnityEngine;

/// <summary>
/// Marks an edge of the playable level in the scene. PlayObjectStorage.KillEveryBody destroys every
/// border together with the level's objects.
/// </summary>
public class LevelBorder : MonoBehaviour
{
}
