/*
 * A subclass with no behaviour beyond the base iCloud button.
 */
using UnityEngine;

public class iCloudiCloudButton : iCloudButton {
}
