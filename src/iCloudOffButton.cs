/*
 * A subclass that adds nothing to the base iCloud button.
 */
using UnityEngine;

public class iCloudOffButton : iCloudButton {
}
