/*
 * In survival levels, queues completed objectives, pays their coin award at once and shows them
 * one at a time in a popup with icon and difficulty stars. Update takes the next queued objective
 * once CALL_TIME has passed since the last one was shown, plays applause and animates the popup
 * in. It animates the popup out HIDE_TIME after showing it. Outside survival, or when setup
 * throws, the component is disabled and Instance stays unset.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveNotificator : MonoBehaviour, IObjectiveEvent
{
    private const string ICON_NAME = "Icon";
    private const string TEXT_NAME = "MissionText";
    private const float HIDE_TIME = 2f;
    private const float CALL_TIME = 2.5f;
    private IconController m_icon;
    private exSprite[] m_stars;
    private Interpolator m_interpolator;
    private float m_time;
    private List<Objective> m_objectives = new List<Objective>();

    public static ObjectiveNotificator Instance { get; private set; }

    private void Awake()
    {
        if (!LevelController.IsSurvival)
        {
            this.enabled = false;
            return;
        }

        ObjectiveController.Instance.AddListener(this);
        try
        {
            // Expects a child named Icon whose children are all star sprites; a missing part
            // throws and is caught below.
            Transform icon = transform.FindChild(ICON_NAME);
            m_icon = icon.GetComponent<IconController>();
            m_stars = new exSprite[icon.GetChildCount()];

            for (int i = 0; i < icon.GetChildCount(); i++)
            {
                m_stars[i] = icon.GetChild(i).GetComponent<exSprite>();
            }

            m_interpolator = this.GetComponent<Interpolator>();
            m_interpolator.SetState(InterpolationState.Hide);
            Instance = this;
        }catch(System.Exception e)
        {
            Debug.LogError("Object notificator didn't initialize. Exception text \"" + e.ToString() + "\"");
            this.enabled = false;
        }
        m_time = 0f;
    }
    public void ObjectiveCompleated(Objective objective)
    {
        // The award is paid here, so it stands even if ForceHide empties the queue before the
        // popup appears.
        m_objectives.Add(objective);
        int coins = GameInfo.GetTotalCoin();
        GameInfo.SetTotalCoin(coins + objective.Award);
        GameInfo.GetInstance().AddTotalCoinObjectives(objective.Award);
    }

    public void ForceHide()
    {
        if (m_interpolator == null || !this.enabled)
        {
            return;
        }

        // With m_time at the smallest float, m_time + HIDE_TIME is always below Time.time, so a
        // popup that is showing is hidden on the next Update.
        m_time = float.MinValue;

        while (m_objectives.Count > 0)
        {
            m_objectives.RemoveAt(0);
        }
    }
    

    private void ShowObjective(Objective objective)
    {
        SoundsPlayer.Instance.PlayClip(ObjectsSourcesStorage.Instance.AudioSourceApplause, SoundsManager.Instance.GetRandomClipFromFolder("Applause"), QueueType.NotEnqueueForce);
        m_icon.SetIcon(objective.Icon);
        m_icon.SetStarsByDifficult(objective.Difficult);
        m_time = Time.time;
        m_interpolator.SetState(InterpolationState.ShowUp);
        m_interpolator.Play();
    }

    private void Update()
    {
        // The first objective waits until Time.time passes 2.5, since m_time starts at 0.
        if (m_objectives.Count > 0 && m_time + CALL_TIME < Time.time)
        {
            this.ShowObjective(m_objectives[0]);
            m_objectives.RemoveAt(0);
        }

        // Shown at t=10, the popup hides just after 12, and the next one may appear just after
        // 12.5.
        if (m_interpolator.GetState() == InterpolationState.ShowUp && m_time + HIDE_TIME < Time.time)
        {
            m_interpolator.SetState(InterpolationState.Hide);
            m_interpolator.Play();
        }
    }
}
