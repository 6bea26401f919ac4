/*
 * Placeholder player object. MakePlayer spawns the real player at its own position and then
 * deactivates itself; a non-first init registers it as the current player.
 */
using UnityEngine;

public class PlayerStart : PlayObject
{
    public override string GetKeyName()
    {
        return "_persey/PlayerStart";
    }

    public override void Initialize( bool firstInit )
    {
        if ( !firstInit )
        {
            GameInfo.GetInstance().Player = this;
        }
    }

    public void MakePlayer()
    {
        // Spawned with identity rotation and no parent.
        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/Player",
                                                               transform.position, // position
                                                               Quaternion.identity, // rotation
                                                               null );
        PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
    }

    void Update()
    {
    }
}
