/*
 * Holds one roper's state for its Ropers group: its side, its length and its IRoper listeners.
 * Setting IsLeft, StartMove and Die each forward the call to every registered listener. SetRopers
 * links the group, moves the body to the ropers layer and turns physics on. Die makes the body
 * kinematic and moves it to the Default layer.
 */
using System.Collections.Generic;
using UnityEngine;


public class Roper : PlayObject
{
    #region Variables

    //----------------------------------------------
    //  Fields
    //----------------------------------------------

    private bool m_isLeft;

    private Ropers m_ropers;
    
    [SerializeField]
    private float m_length;
    
    private float m_halfLength;
    
    private int layerRopers;
    private int layerDefault;
    
    #endregion


    #region Properties

    private Cmp_RoperVisual visual;
    private Rigidbody body;
    
    private List<IRoper> m_listeners;
    
    #endregion

    #region Methods
    
    public override string GetKeyName()
    {
        return "_other/Roper";
    }
    
    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            // The half length is computed once from the serialized length and used by Ropers to
            // lay sheep edge to edge.
            m_halfLength = m_length * 0.5f;
            visual = GetComponentInChildren<Cmp_RoperVisual>();
            body = rigidbody;
            layerRopers = LayerMask.NameToLayer("_obstacles/Ropers");
            layerDefault = LayerMask.NameToLayer("Default");
        }
        // A new list on every initialization drops earlier listeners, so components must register
        // again each time.
        m_listeners = new List<IRoper>();
    }
    
    public void SetRopers(Ropers ropers)
    {
        m_ropers = ropers;
        
        SetLayer(layerRopers);
        body.isKinematic = false;
    }
        
    public float GetLength()
    {
        return m_length;
    }
    
    public float GetHalfLength()
    {
        return m_halfLength;
    }

    public Ropers GetRopers()
    {
        return m_ropers;
    }
    
    #endregion

    #region Accessors and Mutators

    public Cmp_RoperVisual Visual { get { return visual; } }
    
    /// <summary>
    /// The setter notifies every listener even when the value does not change.
    /// </summary>
    public bool IsLeft
    {
        set
        {
            m_isLeft = value;
            foreach (IRoper listener in m_listeners)
            {
                listener.ChangeScale();
            }
        }
        get { return m_isLeft; }
    }

    public void StartMove()
    {
        foreach (IRoper listener in m_listeners)
        {
            listener.StartMove();
        }
    }

    public void Die()
    {
        // Kinematic stops the physics on the cut roper, and the Default layer takes it off the
        // ropers layer.
        body.isKinematic = true;
        SetLayer(layerDefault);
        
        foreach (IRoper listener in m_listeners)
        {
            listener.Dead();
        }
    }

    public void AddListener(IRoper listener)
    {
        m_listeners.Add(listener);
    }

    #endregion
}
