/*
 * One slot of the objectives panel, bound by Show to an index into ObjectiveController's slot
 * array. Show and Hide switch every exPlane under the slot on or off. While it is shown, Update
 * keeps the icon and the completed mark in step with that slot's objective.
 */
using UnityEngine;

public class ObjectiveSlotUI : MonoBehaviour
{
    private exPlane[] exSprites;
    [SerializeField]
    private IconController icon;
    [SerializeField]
    private exSprite completSprite;
    int slot = -1;
    bool showed = false;
    /// <summary>
    /// Reads the controller's array live each time, so it reflects replaced objectives.
    /// </summary>
    Objective currentObjective { get { return ObjectiveController.Instance.Slots[slot]; } }

    public void Show(int slotId)
    {
        slot = slotId;
        foreach (exPlane spr in exSprites)
        {
            spr.enabled = true;
        }
        completSprite.enabled = currentObjective.Comleated;
        showed = true;
    }

    public void Hide()
    {
        foreach (exPlane spr in exSprites)
        {
            spr.enabled = false;
        }
        showed = false;
    }

    void UpdateInfo()
    {
        // Nothing is read for an unbound slot, an index outside MAX_ACTIVE, or a hidden slot.
        if (slot < 0 || slot >= ObjectiveController.MAX_ACTIVE || !showed)
        {
            return;
        }
        
        // Any exception during the lookups is swallowed and the display stays as it was for that
        // frame.
        try
        {
            if (ObjectiveController.Instance.Slots == null || currentObjective == null)
            {
                return;
            }
            // The icon is set again only when it changed.
            if (currentObjective.Icon != icon.GetCurrentIcon())
            {
                icon.SetIcon(currentObjective.Icon);
            }
            if(completSprite.enabled != currentObjective.Comleated)
            {
                completSprite.enabled = currentObjective.Comleated;
            }
        }
        catch
        {
        }
    }

    void Awake()
    {
		exSprites = GetComponentsInChildren<exPlane>();
        showed = false;
    }

    void Update()
    {
        UpdateInfo();
    }
}
