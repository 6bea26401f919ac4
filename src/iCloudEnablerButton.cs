/*
 * A toggle that flips the iCloud manager's activation on click, then refreshes its label, its tint
 * and the main-menu iCloud button to match.
 */
using UnityEngine;

public class iCloudEnablerButton : iCloudButton {

    public override void Click() {
        base.Click();
        Game_iCloudManager.GetInstance().IsActivated = !Game_iCloudManager.GetInstance().IsActivated;
        Refresh();
    }


    public void Refresh() {
        text.text = "iCloud enable: " + (Game_iCloudManager.GetInstance().IsActivated ? "ON" : "OFF");
        text.ForceUpdateMesh(text.GetComponent<MeshFilter>().sharedMesh);
        // White when on and a translucent green when off. The meshes are rebuilt afterwards so the
        // colour shows.
        center.color = left.color = right.color = Game_iCloudManager.GetInstance().IsActivated ? 
            new Color(1f, 1f, 1f, 1f) :
            new Color(0.5f, 1f, 0.5f, 0.8f);
        left.ForceUpdateMesh(left.GetComponent<MeshFilter>().sharedMesh);
        right.ForceUpdateMesh(right.GetComponent<MeshFilter>().sharedMesh);
        center.ForceUpdateMesh(center.GetComponent<MeshFilter>().sharedMesh);

        if(MainMenuIcloudButton.Instance != null) {
            MainMenuIcloudButton.Instance.Refresh();
        }
    }
}
