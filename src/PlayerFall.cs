using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fall notifications that PlayerFall passes on to every registered listener in registration order.
/// </summary>
public interface IPlayerFall
{
    void MoveStart();
    void MoveEnd();
    void End();
    void LandGround();
}

public class PlayerFall : PlayObject
{
    /// <summary>
    /// Initialize recreates this list, so listeners must register after each Initialize, and
    /// earlier registrations are dropped.
    /// </summary>
    List<IPlayerFall> m_listeners;

    public override string GetKeyName() 
    {
        return "_persey/PlayerFall";
    }

    public void AddListener(IPlayerFall listener)
    {
        m_listeners.Add(listener);
    }


    /// <summary>
    /// Получить высоту расстояния под персонажем.
    /// </summary>
    /// <returns>Высота</returns>
    public float GetHeightUnderGround()
    {
        // Returns the body's world y position.
        return transform.position.y;
    }


    /// <summary>
    /// Puts the body on the player layer and makes the ground ignore its collider. On a non-first
    /// init, it also becomes the current player, starts the death sequence, opens the collision
    /// window and resets the NoGroundInRow objective.
    /// </summary>
    public override void Initialize(bool firstInit)
    {
        SetLayer(LayerMask.NameToLayer("_persey/Player"));

        m_listeners = new List<IPlayerFall>();
        
        Ground.GetInstance().IgnoreCollision(collider);

		if (!firstInit) 
		{
            GameInfo.GetInstance().Player = this;
            MainThread.GetInstance().PlayerDeathStart();
            GetComponent<Cmp_PlayerFallCollision>().StartDeath = true;
            // задание(нет земли в ряд)
            ObjectiveController.Instance.SetZeroProgressByGroup("NoGroundInRow");
		}
    }

    public void MoveStart()
    {
        foreach (IPlayerFall listener in m_listeners)
            listener.MoveStart();
    }

    public void MoveEnd()
    {
        foreach (IPlayerFall listener in m_listeners)
            listener.MoveEnd();
    }

    public void LandGround()
    {
        foreach (IPlayerFall listener in m_listeners)
            listener.LandGround();
    }

    public void End()
    {
        // The main thread is told about the death before the listeners get End.
        MainThread.GetInstance().PlayerDeath();

        foreach (IPlayerFall listener in m_listeners)
            listener.End();
    }

    public void SetMagnit(bool magnit)
    {
        
    }
}
