/*
 * Keeps the player's single cape as static state shared by all callers, where life is true while
 * the cape is intact. KillCloak takes it away and plays sounds, and only on the first loss it
 * drops a falling pickup; Player.Die uses its result to absorb one hit. NewCloak restores a lost
 * cape, announces it, switches the registered cape objects back on and gives the player brief
 * invulnerability. NewLevel restores the cape without any of those effects.
 */
using UnityEngine;
using System.Collections.Generic;
using ObjectivesForGames;

public static class PlayerCloakLife
{
    const string REPLIC_CLOAK_LOST = "Hero/FallNoDeath";
    const string SOUND_CLOAK_LOST = "Objects/Cloak/Lost";
    const string SOUND_CLOAK = "Objects/Cloak";

    /// <summary>
    /// -2 means the sound folder index has not been looked up yet; the first KillCloak call that
    /// needs it fetches it from SoundsManager.
    /// </summary>
    private static int replicCloakLost = -2;
    private static int soundCloakLost = -2;

    private static bool life = true;
    private static bool canShowLostCloak = false;
    /// <summary>
    /// Cape game objects to switch back on in NewCloak; AddCloakGameObject rejects duplicates, and
    /// NewLevel leaves the list unchanged.
    /// </summary>
    private static List<GameObject> cloaks = new List<GameObject>();

    public static void AddCloakGameObject(GameObject go)
    {
        if (!cloaks.Contains(go))
            cloaks.Add(go);
    }

    public static void NewLevel()
    {
        life = true;
        canShowLostCloak = false;
    }

    /// <summary>
    /// Returns whether the cape was intact before this call: the first call returns true, and later
    /// calls return false until NewCloak or NewLevel. The lost sound plays only on the first loss,
    /// while the voice line plays on every call when playSound is true.
    /// </summary>
    public static bool KillCloak(bool playSound = true)
    {
        if(!CloakLost)
        {
            if(soundCloakLost == -2)
            {
                soundCloakLost = SoundsManager.Instance.GetFolderIndex(SOUND_CLOAK_LOST);
            }
            if(playSound)
            {
                SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCloak, soundCloakLost, QueueType.NotEnqueueForce);
            }
        }

        bool bLife = life;
        life = false;
        if (replicCloakLost == -2)
        {
            replicCloakLost = SoundsManager.Instance.GetFolderIndex(REPLIC_CLOAK_LOST);
        }
        if (playSound)
        {
            SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceSay, replicCloakLost, QueueType.NotEnqueueForce);
        }

        // Only the first loss drops a pickup, at the player's position and in its LOSS state.
        if (bLife)
        {
            PlayObject player = GameInfo.GetInstance().Player;
            if (player)
            {
                Cmp_BonusCloak bonusCloak = (Cmp_BonusCloak)PlayObjectStorage.GetInstance()
                    .CreatePlayObjectByName("_obstacles/bonusCloak", player.PlayTransform.position, Quaternion.identity);
                bonusCloak.SetState(Cmp_BonusCloak.CloakState.LOSS);
            }
        }

        // Порвалась накидка
        return bLife;
    }

    public static void NewCloak()
    {
        // Does nothing while the cape is intact, so repeated pickups have no effect.
        if (CloakLost)
        {
            life = true;
            canShowLostCloak = false;

            SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic, "Hero/BonusTake", QueueType.NotEnqueue);
            SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceCloak, SOUND_CLOAK, QueueType.NotEnqueueForce);

            TittleInfo[] texts = new TittleInfo[1];
            texts[0] = new TittleInfo("CAPE ACQUIRED!", -1.5f, 1f, null);

            TittleManager.Instance.ShowText(texts, TittlePos.LeftTop);

            ObjectiveController.Instance.ChangeProgressByGroup("Cloak");

            // Each pickup adds 10/3, so three pickups add 10.
            AchievementsListener.AddProgress(AchNames.NO_CAPE_NO_LIFE, 10.0 / 3.0);

            foreach (var go in cloaks)
            {
                // Only inactive cape objects whose parent is active are switched on; destroyed
                // entries are skipped.
                if (go != null && !go.active && go.transform.parent.gameObject.active)
                    go.active = true;
            }

            //стало понятно что нужно после реанимации эти несколько секунд быть неуязвимым
            PlayObject player = GameInfo.GetInstance().Player;
            if (player != null)
                player.SetInvulnerableTime(Player.INVULNERABLE_TIME);

            GameInfo.GetInstance().CapeCollectCount++;
        }
    }

    public static bool CloakLost
    {
        get
        {
            return !life;
        }
    }

    public static bool CanShowLostCloak
    {
        get { return canShowLostCloak; }
        set { canShowLostCloak = value; }
    }
}
