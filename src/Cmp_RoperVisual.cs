/*
 * Drives the sprite animation of one roper. Roper calls back through IRoper when its side changes,
 * when it starts moving and when it dies, and this component flips the sprite, restarts the stay
 * loop or plays the fall clip. On death the roper is pushed one unit outward and drawn on the dead
 * layer. Update then spawns a single dust splash at frame 3 of the fall and switches to the
 * on-ground loop once the fall clip ends. Deactivate undoes the outward push.
 */
using UnityEngine;

public interface IRoper
{
    void ChangeScale();
    void StartMove();
    void Dead();
}

public class Cmp_RoperVisual : Cmp_VisualBase, IRoper
{
    private const float FALL_DISPLACMENT = 1.0f;
    /// <summary>
    /// Passed to Play as the starting frame for the left roper only, so the two ropers' stay loops
    /// do not begin on the same frame.
    /// </summary>
    private const int FRAME_DISPLACMENT = 30;
    private const string ANIM_ROPER_STAY = "anim_roper_stay";
    private const string ANIM_ROPER_DEAD = "anim_roper_falling";
    private const string ANIM_ROPER_ON_GROUND = "anim_roper_on_ground";
    
    private Roper m_roper;
    private exSpriteAnimation m_animation;
    private bool m_isDead;
    private bool m_fx;
    
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        
        if (firstInit)
        {
            m_roper = playObject as Roper;
            m_animation = GetComponent<exSpriteAnimation>();
        }
        
        // m_fx limits each death to one dust splash, so it is cleared together with the dead flag.
        m_isDead = m_fx = false;
        // Roper.Initialize replaces its listener list with a new one, so this registration is
        // repeated on every initialization.
        m_roper.AddListener(this);
        StartMove();
    }
    
    public override void Deactivate()
    {
        // Only Dead displaces the roper, so the push is reversed only for a dead one.
        if (m_isDead)
        {
            DisplaceRoper(-FALL_DISPLACMENT);
        }
    }
    
    //----------------------------------------------
    //  IRoper
    //----------------------------------------------
    
    public void ChangeScale()
    {
        Vector3 scale = selfTransform.localScale;
        // Sets the sign of x from the side and keeps the magnitude through Abs, so repeated calls
        // never toggle the flip.
        if (m_roper.IsLeft)
        {
            scale.x = -Mathf.Abs(scale.x);
        }
        else
        {
            scale.x = Mathf.Abs(scale.x);
        }
        selfTransform.localScale = scale;
    }
    public void StartMove()
    {
        // Stops whatever clip is running before starting the stay loop.
        m_animation.Stop();
        m_animation.Play(ANIM_ROPER_STAY, m_roper.IsLeft ? FRAME_DISPLACMENT : 0);
    }
    public int GetIndexCurrentFrame()
    {
        return m_animation.GetCurFrameIndex();
    }
    public void Dead()
    {
        m_isDead = true;
        m_animation.Play(ANIM_ROPER_DEAD);
        DisplaceRoper(FALL_DISPLACMENT);
        
        SetDeadLayer();
    }
    
    
    private void Update()
    {
        // After the fall clip has finished, the on-ground loop starts once; checking that it is
        // not already playing stops it restarting every frame.
        if (m_isDead && !m_animation.IsPlaying(ANIM_ROPER_DEAD) && !m_animation.IsPlaying(ANIM_ROPER_ON_GROUND))
        {
            m_animation.Play(ANIM_ROPER_ON_GROUND);
        }
        
        // Fires once, at fall frame 3. For a right roper at (10, 2) the dust lands at (9.5, 1.5);
        // for a left roper it lands at (10.5, 1.5).
        if (m_isDead && m_animation.IsPlaying(ANIM_ROPER_DEAD) && 
            m_animation.GetCurFrameIndex() == 3 && !m_fx)
        {
            m_fx = true;
            EffectManager.Instance.SpawDustSplash(
                m_roper.PlayTransform.position - new Vector3(m_roper.IsLeft ? -0.5f : 0.5f, 0.5f), 
                0.015f);
        }
    }
    
    
    /// <summary>
    /// Moves the roper outward by displ: a left roper toward -x and a right roper toward +x. A
    /// negative displ moves it back, so a right roper at x=10 goes to 11 in Dead and returns to 10
    /// in Deactivate.
    /// </summary>
    private void DisplaceRoper(float displ)
    {
        Vector3 position = m_roper.PlayTransform.position;
        if (m_roper.IsLeft)
        {
            position.x -= displ;
        }
        else
        {
            position.x += displ;
        }
        m_roper.PlayTransform.position = position;
    }
}
