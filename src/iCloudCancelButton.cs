/*
 * A button that closes the iCloud menu after the base click has reset its scale.
 */
using UnityEngine;

public class iCloudCancelButton : iCloudButton {
    public override void Click() {
        base.Click();
        iCloudMenu.Instance.Hide();
    }
}
