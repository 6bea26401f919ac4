/*
 * A panel of objective slots that slides in for survival levels and away otherwise. Start records
 * each child's local position, adds an Interpolator that moves the panel between a point 2 units
 * higher and its starting position, and registers for level callbacks. Show binds slot i to
 * objective i, restores the children's positions and plays the show animation. Hide plays the
 * reverse, and InterpolationEnd then hides the slots. MoveBack pushes all children 20 units along
 * z until Normolize puts them back.
 */
using UnityEngine;

public class ObjectivesUI : MonoBehaviour, IInterpolationListener, IMainThread
{
    [SerializeField]
    ObjectiveSlotUI[] objectivesSlot;
    Vector3[] normalPos;
    bool movedBack = false;
    Interpolator interpolator;

    public static ObjectivesUI Instance { get; private set; }

    public void Show()
    {
        for (int i = 0; i < objectivesSlot.Length; ++i)
        {
            objectivesSlot[i].Show(i);
        }
        Normolize();
        interpolator.SetState(InterpolationState.ShowUp);
        interpolator.Play();
    }

    public void Hide()
    {
        interpolator.SetState(InterpolationState.Hide);
        interpolator.Play();
    }

    public void MoveBack()
    {
        if (movedBack)
            return;

        movedBack = true;
        // Positions are captured just before the push, so Normolize returns the children to where
        // they were at that moment.
        normalPos = new Vector3[transform.GetChildCount()];
        for (int i = 0; i < normalPos.Length; i++)
        {
            normalPos[i] = transform.GetChild(i).localPosition;
        }

        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            // The push is in world z while the saved positions are local; Normolize restores the
            // local ones.
            transform.GetChild(i).position += new Vector3(0.0f, 0.0f, 20.0f);
        }
    }

    public void Normolize()
    {
        movedBack = false;
        // Loops over the saved count, so children must not have been removed since the positions
        // were saved.
        for (int i = 0; i < normalPos.Length; i++)
        {
            transform.GetChild(i).localPosition = normalPos[i];
        }
    }

    public void LevelStart()
    {
        if (LevelController.IsSurvival)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void LevelEnd()
    {
        Hide();
    }

    public void PlayerDeath()
    {
    }

    public void PlayerFinish()
    {
    }

    public void PlayerDeathStart()
    {
    }

    void Start()
    {
        Instance = this;
        MainThread.GetInstance().AddListener(this);

        normalPos = new Vector3[transform.GetChildCount()];
        for (int i = 0; i < normalPos.Length; i++)
        {
            normalPos[i] = transform.GetChild(i).localPosition;
        }

        interpolator = gameObject.AddComponent<Interpolator>();
        // A start tangent of 2 and an end tangent of 0 make the slide start fast and ease into its
        // stop.
        interpolator.Curve = new AnimationCurve(new Keyframe[]
            {
			    new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f)
            }
        );
        interpolator.LerpPosition = true;
        interpolator.SetListener(this);
        interpolator.Speed = 2f;
        Vector3 localPos = transform.localPosition;
        Vector3 showTo = localPos;
        Vector3 showFrom = localPos + new Vector3(0f, 2, 0f);
        interpolator.SetFrom(showFrom);
        interpolator.SetTo(showTo);
    }

    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        switch (state)
        {
            case InterpolationState.Hide:
                // Slots are hidden only once the hide animation ends, so they stay visible while
                // the panel slides away.
                for (int i = 0; i < objectivesSlot.Length; ++i)
                {
                    objectivesSlot[i].Hide();
                }
                break;
        }
    }
}
