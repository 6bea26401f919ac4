/*
 * Controls the row of mission result icons and the difficulty switcher beside them on the result
 * screen. RSTooltip calls Show for each icon, and it calls AllIconsOpened when its last scroll
 * finishes appearing; that snaps the row to its start position and slides the switcher in.
 * RSManager calls HideAll, and hiding icon 0 also plays the slide-out of the row and of the
 * switcher. When the row's Hide animation ends, InterpolationEnd puts the row back at
 * startPosition for the next showing.
 */
using UnityEngine;

/// <summary>
/// Менеджер иконок миссий.
/// </summary>
public class RSMissionIconManager : MonoBehaviour, IInterpolationListener
{
    [SerializeField]
    private RSIconController[] icons = null;

    /// <summary>
    /// Переключатель уровней сложности.
    /// </summary>
    [SerializeField]
    private exSprite switcher = null;

    /// <summary>
    /// Sprites under the switcher. Show enables them together and HideAll disables them; the field
    /// stays null when no switcher is assigned.
    /// </summary>
    private exSpriteBase[] childs;

    public static RSMissionIconManager Instance
    {
        get;
        private set;
    }

    private Interpolator interpolator;
    private Interpolator interpolatorSwitcher;
    private Vector3 startPosition;

    public void AllIconsOpened()
    {
        transform.localPosition = startPosition;

        if (interpolatorSwitcher != null)
        {
            interpolatorSwitcher.SetState(InterpolationState.ShowUp);
            interpolatorSwitcher.Play();
        }
    }

    /// <summary>
    /// iconPosition has to index into icons, and the icon's stars are reset to zero on each call.
    /// </summary>
    public void Show(int iconPosition, IconType type, bool compleated)
    {
        icons[iconPosition].EnableIcon();
        icons[iconPosition].SetIcon(type);
        icons[iconPosition].SetStarsByDifficult(0);
        icons[iconPosition].Compleated = compleated;

        if (switcher != null && childs != null)
        {
            foreach (exSpriteBase child in childs)
            {
                child.enabled = true;
                child.renderer.enabled = true;
            }
        }
    }

    public void Hide(int iconPosition)
    {
        // Only index 0 starts the group animations, so HideAll plays them once per call. The row's
        // animation is not restarted while it is still playing.
        if (iconPosition == 0)
        {
            if (interpolator != null && !interpolator.isPlaying)
            {
                interpolator.SetState(InterpolationState.Hide);
                interpolator.Play();
            }

            if (interpolatorSwitcher != null)
            {
                interpolatorSwitcher.SetState(InterpolationState.Hide);
                interpolatorSwitcher.Play();
            }            
        }

        icons[iconPosition].DisableIcon();
        icons[iconPosition].SetStarsByDifficult(0);
        icons[iconPosition].Compleated = false;
    }

    public void HideAll()
    {
        for (int i = 0; i < icons.Length; i++)
        {
            Hide(i);
        }

        if (switcher != null && childs != null)
        {
            foreach (exSpriteBase child in childs)
            {
                child.enabled = false;
                child.renderer.enabled = false;
            }
        }
    }

    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        // Only the row's own interpolator is handled here; end events from the switcher are
        // ignored.
        if (interpolator != this.interpolator)
        {
            return;
        }

        if (interpolator.GetState() == InterpolationState.Hide)
        {
            transform.localPosition = startPosition;
        }
    }

    private void Awake()
    {
        Instance = this;

        if (switcher != null)
        {
            childs = switcher.GetComponentsInChildren<exSpriteBase>();
            interpolatorSwitcher = switcher.GetComponent<Interpolator>();

            if (interpolatorSwitcher == null)
            {
                Debug.Log("CAN'T FOUND INTERPOLATOR FOR MISSIONS ICONS");
            }
            else
            {
                interpolatorSwitcher.SetFrom(switcher.transform.localPosition);
                // The switcher slides between its placed position and a point 0.3 units to the
                // right.
                interpolatorSwitcher.SetTo(switcher.transform.localPosition + new Vector3(0.3f, 0));
            }
        }

        Vector3 pos = transform.localPosition;
        // Pins the row 0.7 units inside the left edge of the camera width. Example: a cameraWidth
        // of 5 gives startPosition.x = -4.3, and the interpolator below then runs between x 1.7
        // and x -4.3.
        transform.localPosition = startPosition = new Vector3(-UIComponentCamera.cameraWidth + 0.7f, pos.y, pos.z);
        interpolator = GetComponentInChildren<Interpolator>();

        if (interpolator != null)
        {
            interpolator.SetListener(this);

            interpolator.SetFrom(startPosition + new Vector3(6, 0));
            interpolator.SetTo(startPosition);
        }
    }    
}
