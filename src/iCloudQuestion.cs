/*
 * A dialog comparing progress saved in iCloud with progress on the device. ShowDateDialog fills
 * two text blocks in the same format, the iCloud side from its arguments and the device side from
 * local game state. Helmet and power-up totals come from serialized strings read by the two static
 * parsers. Hide disables every plane, and Showed reports whether the main sprite is enabled. Awake
 * sets Instance and hides the dialog at start.
 */
using System;
using UnityEngine;

public class iCloudQuestion : MonoBehaviour {

    private const float BUTTONS_IN_SCREEN = 10;

    public static iCloudQuestion Instance { get; private set; }

    [SerializeField]
    private LBButtonPlate plateButton;

    [SerializeField]
    private exSpriteFont headText;

    [SerializeField]
    private exSpriteFont iCloudText;

    [SerializeField]
    private exSpriteFont deviceText;

    private exSprite sprite;

    private Camera cam;

    private int deviceCoins;
    private int deviceMeters;

    private void Show() {
    }
    public void Hide() {

        foreach(exPlane plane in GetComponentsInChildren<exPlane>()) {
            plane.enabled = false;
        }
    }
    public bool Showed {
        get {
            return sprite.enabled;
        }
    }

    public void ShowDateDialog(DateTime iCloudDate, DateTime deviceDate, int coins, float meters, string powerUps,  string helmets, string deviceName) {

        Debug.Log("Show Diff dialog");

        // Both dates are printed as given with a UTC label; no time-zone conversion happens here.
        iCloudText.text = "iCloud:" + Environment.NewLine +
            deviceName + Environment.NewLine +
            "Date: " + iCloudDate.ToShortDateString() + Environment.NewLine +
            "Time: " + iCloudDate.ToShortTimeString() + " UTC" + Environment.NewLine +
            "Coins: " + coins + Environment.NewLine +
            "Power-ups: " + CountPowerUps(powerUps) + "/39" + Environment.NewLine +
            "Helmets acquired: " + CountHelmets(helmets) + Environment.NewLine +
            "Highscore: " + meters + "m";
        iCloudText.ForceUpdateMesh(iCloudText.GetComponent<MeshFilter>().sharedMesh);

        deviceText.text = "Device:" + Environment.NewLine +
            SystemInfo.deviceName + Environment.NewLine +
            "Date: " + deviceDate.ToShortDateString() + Environment.NewLine +
            "Time: " + deviceDate.ToShortTimeString() + " UTC" + Environment.NewLine +
            "Coins: " + GameInfo.GetTotalCoin() + Environment.NewLine +
            "Power-ups: " + CountPowerUps(FM2_iCloudUpgrades.Instance.SaveTo_iCloud()) + "/39" + Environment.NewLine +
            "Helmets acquired: " + CountHelmets(OutfitManager.BuildiCloudString()) + Environment.NewLine +
            "Highscore: " + LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL) + "m";
        deviceText.ForceUpdateMesh(deviceText.GetComponent<MeshFilter>().sharedMesh);

        Show();
    }

    private static int CountHelmets(string helmets) {
        // Expects '#'-separated tokens in which a count follows the key "_outfit/inventory/count".
        // For example, "a#_outfit/inventory/count#5" returns 4, one less than the stored count.
        string[] helmetsArray = helmets.Split('#');

        int acquiredCount = 0;
        // Stops one short of the end so the value token i+1 always exists. If no parsable value
        // follows the key, the result is 0.
        for( int i = 0; i < helmetsArray.Length - 1; i++) {

            if (helmetsArray[i] == "_outfit/inventory/count") {
                if (int.TryParse(helmetsArray[i+1], out acquiredCount))
                {
                    return acquiredCount - 1;
                }
            }
        }

        return acquiredCount;
    }

    private static int CountPowerUps(string powerUps) {

        int count = 0;

        string upgradeString = string.Empty;
        int pipeCount = 0;
        // Sums the integer tokens between '|' from the third pipe onward; the first two tokens and
        // any text after the last pipe are skipped. For example, "a|b|2|3|" gives 5, and
        // unparsable tokens add nothing.
        for(int i = 0; i < powerUps.Length; i++) {
            if (powerUps[i] == '|') {

                pipeCount++;
                if (pipeCount > 2) {
                    int upgradeLevel = 0;
                    if (int.TryParse(upgradeString, out upgradeLevel)) {
                        count += upgradeLevel;
                    }
                }
                
                upgradeString = string.Empty;
            } else {
                upgradeString += powerUps[i];
            }
        }

        return count;
    }


	#region Unity

	private void Awake() {
        Instance = this;
        sprite = GetComponent<exSprite>();
        // Starts hidden until a dialog is shown.
        Hide();
    }

	#endregion
}
