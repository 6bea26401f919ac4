/*
 * Represents the player riding the bull. It holds the listeners told when flight starts, the
 * rigidbody whose velocity the move logic sets, and static bonus-ride settings that other
 * components read. Each initialization resets those statics. InitializeComplete broadcasts
 * StartFly, and ChangeToPlayer ends the ride by spawning the player and a fallen bull in its
 * place.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerBullRider : PlayObject
{
    private List<IPlayerBullRider> m_listeners;

    #region Fields

    private Rigidbody body;
    
    /// <summary>
    /// Static, so the value outlives this instance; Initialize sets it back to false each time.
    /// </summary>
    public static bool bonusBull = false;
    public static float bonusMeters = 0;

    #endregion

    #region Properties

    #endregion

    #region Getters, Setters, PlayObject methods

    public static float yCoef = 1f;
    public static float vCoef = 1f;

    #endregion


    #region Unity methods

    public override void Initialize(bool firstInit)
    {
        SetLayer(LayerMask.NameToLayer("_persey/PlayerBullRider"));

        if (!firstInit)
        {
            // Repeat initializations register this object as the current player and add
            // achievement progress.
            GameInfo.GetInstance().Player = this;
            AchievementsListener.AddProgress(AchNames.WHEN_BULL_FLY, (double)10/3.0f);//пролетаем 3 секунды верхом - даем 3 овцы (4%)
        }
        else
        {
            m_listeners = new List<IPlayerBullRider>();
        }
        
        yCoef = vCoef = 1f;
        bonusBull = false;

        body = rigidbody;
    }
    #endregion Unity methods 
    #region PlayObject override methods

    public override void InitializeComplete()
    {
        StartFly();
    }

    public override string GetKeyName()
    {
        return "_persey/PlayerBullRider";
	}

    public void StartFly()
    {
        foreach (IPlayerBullRider listener in m_listeners)
            listener.StartFly();
    }
    #endregion PlayObject override methods

    public void SetSpeed(Vector3 vel)
    {
        // Outside a bonus ride, vertical speed eases toward the target. With a 0.02 s step the
        // factor is 0.3, so each call closes 30% of the gap. Bonus rides apply the computed vel.y
        // as is.
        vel.y = bonusBull ? vel.y : Mathf.Lerp(body.velocity.y, vel.y, Time.deltaTime * 15.0f);

        body.velocity = vel;
    }

    public void SetSpeed(float vx, float vy)
    {
        body.velocity = new Vector3(vx, vy, 0);
    }

    public Vector3 GetSpeed()
    {
        return body.velocity;
    }

    public void ChangeToPlayer()
    {
        // Returns once this object has been deactivated, so repeated ground hits after the swap do
        // nothing.
        if (!gameObject.active) return;

        PlayObject player = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/Player", transform.position, Quaternion.identity);
        player.transform.parent = transform.parent;
        PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
        PlayObject bullFalled = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/BullFalled", transform.position - new Vector3(0.415f,0,0), Quaternion.identity);
        bullFalled.GetComponent<BullFalled>().SetSpeed(PlayerVelocityInfo.Instance.GetVelocity());

        // UPDATE(ObjectiveController): Персей упал с быка
        ObjectiveController.Instance.SetZeroProgressByGroup("NoGroundInRow");
    }

    public void AddListener(IPlayerBullRider listener)
    {
        // A listener already in the list is ignored, so it is told StartFly only once per
        // broadcast.
        if (m_listeners.Contains(listener))
            return;

        m_listeners.Add(listener);
    }
}
