/*
 * Builds a chain of sheep hanging between two ropers and handles cutting it. Initialize spawns a
 * left and a right roper, lays a configured or random number of sheep end to end between them, and
 * stores three x positions per sheep. While uncut, Update moves each sheep to the position chosen
 * by the left roper's current animation frame. Every frame it also pins both ropers in place. Hit,
 * called from collisions, kills both ropers once and launches flying sheep along shared splines
 * that SplineManager.Build prepares.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ropers : PlayObject
{
    private const int MAX_NUM_SHEEPS = 5;
    
    #region Sounds
    private const string SOUNDS_ROPES_FALL = "Objects/Ropes/Fall";
    #endregion
    
    [SerializeField]
    private int m_numSheeps = 3;
    
    [SerializeField]
    private bool m_randomNumSheeps;

    private static int soundRopersFall = -2;

    private const int NUM_SPLINES = 5;
    
    /// <summary>
    /// Index 0 is the left roper and index 1 is the right one.
    /// </summary>
    public readonly Roper[] m_ropers = new Roper[2];
    
    private SheepRope[] m_sheeps = new SheepRope[MAX_NUM_SHEEPS];
    private SheepFly[] sheepFly = new SheepFly[MAX_NUM_SHEEPS];
    private Cmp_SheepFlySplineGuid[] flyGuides = new Cmp_SheepFlySplineGuid[MAX_NUM_SHEEPS];
    /// <summary>
    /// Three rows, one per animation frame index: row 1 holds each sheep's rest x, row 0 is shifted
    /// by -m_amplitude and row 2 by +m_amplitude.
    /// </summary>
    private List<UnityEngine.Vector3[]> poses = new List<UnityEngine.Vector3[]>(3);
    /// <summary>
    /// Positions written back to both ropers on every Update.
    /// </summary>
    private Vector3[] posesRopers = new Vector3[2];
    
    private Cmp_RoperVisual m_roperFrameInfo;
    /// <summary>
    /// Starts at 1, the row matching the rest positions, so nothing moves until the frame changes.
    /// </summary>
    private int m_oldFrameIndex;
    
    private float m_amplitude;
    private bool m_cut;
    
    private Transform selfTransform;
    private PlayObjectStorage storage;
    private GameInfo gameInfo;
    private AudioSource source;

    public override string GetKeyName()
    {
        // Encodes the sheep count or Random in the key. For example, 3 sheep give
        // "_obstacles/Ropers3".
        return "_obstacles/Ropers" + (m_randomNumSheeps ? "Random" : m_numSheeps.ToString());
    }

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            selfTransform = PlayTransform;
            storage = PlayObjectStorage.GetInstance();
            gameInfo = GameInfo.GetInstance();

            if ((source = gameObject.GetComponent<AudioSource>()) == null)
                source = gameObject.AddComponent<AudioSource>();
            
            // Builds the shared splines once, before ThrowSheeps can need them.
            SplineManager.Build();
            for (int i = 0; i < 3; ++i)
                poses.Add(new UnityEngine.Vector3[MAX_NUM_SHEEPS]);
        }
        
        Vector3 position = selfTransform.position;
        position.y = 2.758715f;
        selfTransform.position = position;
        
        if (m_randomNumSheeps)
        {
            // Random.Range with int arguments excludes the upper bound, so the count is 1 to 5.
            m_numSheeps = Random.Range(1, 6);
        }
        
        m_cut = false;
        m_oldFrameIndex = 1;
        m_amplitude = 0.11f;


        
        for (int i = 0; i < 2; ++i)
        {
            Roper roper = null;
            roper = storage.CreatePlayObjectByName("_other/Roper", 
                selfTransform.position, Quaternion.identity) as Roper;
            roper.SetRopers(this);
            // The first roper is the left one. Setting IsLeft notifies its listeners to flip the
            // sprite, and StartMove restarts the stay loop.
            roper.IsLeft = i == 0;
            roper.StartMove();
            m_ropers[i] = roper;
            posesRopers[i] = roper.PlayTransform.position;
        }
        m_roperFrameInfo = m_ropers[0].Visual;
        
        Vector3 newPosition;
        Vector3 tempPosition = selfTransform.position;
        // Sheep are chained from the left roper's right edge. With the roper at x=0 and half
        // length 1, and sheep of half length 0.5, the first sheep's centre is 1.5 and the edge
        // moves to 2. The second centre is 2.5 and the edge is 3, and the right roper's centre
        // becomes 3 plus its own half length.
        float edgeX = m_ropers[0].PlayTransform.position.x + m_ropers[0].GetHalfLength(); //first roper
        float halfLength;

        for (int i = 0; i < m_numSheeps; i++)
        {
            SheepRope newSheep = null;
            newSheep = storage.CreatePlayObjectByName("_other/SheepRope",
                tempPosition, Quaternion.identity) as SheepRope;
            
            newSheep.SetRopers(this);
            
            halfLength = newSheep.GetHalfLength();
            newPosition = newSheep.PlayTransform.position;
            newPosition.x = edgeX = edgeX + halfLength;
            
            edgeX += halfLength;
            newSheep.PlayTransform.position = newPosition;
            poses[1][i] = newPosition;
            // With the amplitude of 0.11, a sheep at 1.5 gets row 0 at 1.39 and row 2 at 1.61.
            newPosition.x -= m_amplitude;
            poses[0][i] = newPosition;
            newPosition.x += m_amplitude + m_amplitude;
            poses[2][i] = newPosition;

            m_sheeps[i] = newSheep;
        }
        
        
        edgeX += m_ropers[1].GetHalfLength(); //end roper
        newPosition = m_ropers[1].PlayTransform.position;
        newPosition.x = edgeX;
        m_ropers[1].PlayTransform.position = posesRopers[1] = newPosition;
        
        // The fall sound folder is looked up once, for every group.
        if (soundRopersFall == -2)
            soundRopersFall = SoundsPlayer.Instance.GetFoldexIndex(SOUNDS_ROPES_FALL);
    }

    private void ThrowSheeps(int hitIndex)
    {
        // Valid values run from -1 to m_numSheeps. -1 sends all sheep right, m_numSheeps sends all
        // left, and any other value is the index of a sheep that was hit. Out-of-range values are
        // logged and treated as -1.
        if (hitIndex < -1 || hitIndex > m_numSheeps)
        {
            UnityEngine.Debug.LogError("Ropers.ThrowSheeps() - Index out of range", gameObject);
            hitIndex = -1;
        }
        
        
        SoundsPlayer.Instance.PlayFolder(source, 
                                 soundRopersFall, 
                                 QueueType.NotEnqueueForce);
        
        int flyIndex = 0;
        int flyType = 0;
        
        for (int i = 0; i < m_numSheeps; i++)
        {
            sheepFly[i] = storage.CreatePlayObjectByName("_other/SheepFly", 
                m_sheeps[i].PlayTransform.position, Quaternion.identity) as SheepFly;
            sheepFly[i].PlayTransform.parent = selfTransform.parent;
            flyGuides[i] = sheepFly[i].FlyGuid;
            // Each flying sheep takes over the rope sheep's sprite info so it looks the same, and
            // then the rope sheep is hidden.
            m_sheeps[i].GetInfoAboutSprite(out flyIndex, out flyType);
            sheepFly[i].SetInfoAboutSprite(flyIndex, flyType);
            m_sheeps[i].Hide();
        }

        gameInfo.AddSheepFly(m_numSheeps);
        
        if (hitIndex == -1)
        {
            // Uses the highest right splines first. With 3 sheep the shift is 2, so sheep 0, 1 and
            // 2 take right splines 2, 3 and 4.
            int shift = MAX_NUM_SHEEPS - m_numSheeps;
            for (int i = 0; i < m_numSheeps; ++i)
            {
                flyGuides[i].StartGuid(SplineManager.GetRightSpline(i + shift), 3f);
                sheepFly[i].Deactivator.enabled = false;
            }
        }
        else if (hitIndex == m_numSheeps)
        {
            for (int i = 0; i < m_numSheeps; ++i)
            {
                // Reverses the order: sheep 0 takes left spline 4, and with 3 sheep, sheep 2 takes
                // left spline 2.
                flyGuides[i].StartGuid(SplineManager.GetLeftSpline(MAX_NUM_SHEEPS - 1 - i), 3f);
                sheepFly[i].Deactivator.enabled = true;
            }
        }
        else
        {
            int shift = MAX_NUM_SHEEPS - m_numSheeps;
            // Sheep before the hit one fly left and those after it fly right. For example, with 4
            // sheep and hit index 1, sheep 0 uses left spline 4 and sheep 2 and 3 use right
            // splines 3 and 4.
            for (int i = 0; i < hitIndex; ++i)
            {
                flyGuides[i].StartGuid(SplineManager.GetLeftSpline(MAX_NUM_SHEEPS - 1 - i), 3f);
                sheepFly[i].Deactivator.enabled = true;
            }
            
            // The hit sheep at index hitIndex gets no spline; it bursts and is hidden below.
            for (int i = hitIndex + 1; i < m_numSheeps; ++i)
            {
                flyGuides[i].StartGuid(SplineManager.GetRightSpline(i + shift), 3f);
                sheepFly[i].Deactivator.enabled = false;
            }
            EffectManager.Instance.InstanceOf("EffectSheepBang",
                                              sheepFly[hitIndex].PlayTransform.position);
            sheepFly[hitIndex].Hide();
        }

    }

    private bool IsHitWithRoper(PlayObject playObj)
    {
        // Finds which roper was hit, with -1 when it is neither. A hit on the left roper throws
        // every sheep right, and a hit on the right roper throws every sheep left.
        int indexRopers = m_ropers[0] == playObj ? 0 : m_ropers[1] == playObj ? 1 : -1;
        if (indexRopers < 0)
        {
            return false;
        }
        
        m_cut = true;
        m_ropers[0].Die();
        m_ropers[1].Die();
        
        ThrowSheeps(indexRopers == 0 ? -1 : m_numSheeps);
        
        return true;
    }
    
    private bool IsHitWithSheep(PlayObject playObj)
    {
        for (int i = 0; i < m_numSheeps; i++)
        {
            if (m_sheeps[i] == playObj)
            {
                m_cut = true;
                m_ropers[0].Die();
                m_ropers[1].Die();
                
                ThrowSheeps(i);
                
                return true;
            }
        }
        
        return false;
    }

    public void Hit(PlayObject playObj)
    {
        // Short-circuits: once cut, nothing happens. Otherwise the roper check runs first and then
        // the sheep check, and each performs the cut when it matches. Only an unrecognised object
        // reaches the default right-hand throw below.
        if(m_cut || IsHitWithRoper(playObj) || IsHitWithSheep(playObj))
        {
            return;
        }

        m_ropers[0].Die();
        m_ropers[1].Die();
        ThrowSheeps(-1);

        m_cut = true;
        
        Debug.LogWarning("Those ropers killed, but does not know what their object was touched", playObj.gameObject);
    }

    private void Update()
    {
        if (m_roperFrameInfo != null && !m_cut)
        {
            int currFrameIndex = m_roperFrameInfo.GetIndexCurrentFrame();
            // Rewrites positions only when the frame changes, using the frame index as the row
            // into poses, which has three rows.
            if (currFrameIndex - m_oldFrameIndex != 0)
            {
                for (int i = 0; i < m_numSheeps; ++i)
                {
                    Transform t = m_sheeps[i].PlayTransform;
                    Vector3 p = t.position;
                    p.x = poses[currFrameIndex][i].x;
                    t.position = p;
                }
            }
            m_oldFrameIndex = currFrameIndex;
        }

        // Runs even after the cut, so both ropers stay at their stored positions.
        for (int i = 0; i < m_ropers.Length; ++i)
        {
            m_ropers[i].PlayTransform.position = posesRopers[i]; 
        }
    }
}
