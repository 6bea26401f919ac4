/*
 * A panel button that flips the push-notification setting and relabels and recolours itself to
 * match. Its Show does nothing, so showing the panel never brings it up.
 */
using UnityEngine;

public class iCloudPushButton : iCloudButton {
    public override void Show() {
		// Nothing
    }
	

	public override void Click() {
        PushNotifications.Instance.EnableNotifications = !PushNotifications.Instance.EnableNotifications;
        Refresh();
		Out();
	}
	
	public void Refresh() {
        // The label, the tint and the position are all derived from the current setting, so
        // calling Refresh again changes nothing.
        text.text = "Notifications: " + (PushNotifications.Instance.EnableNotifications ? "ON" : "OFF");
        text.ForceUpdateMesh(text.GetComponent<MeshFilter>().sharedMesh);

        // update colors
        Color c = PushNotifications.Instance.EnableNotifications ? new Color(1, 1, 1, 1) : new Color(0.5f, 1, 0.5f, 0.8f);
        left.color = center.color = right.color = c;
        left.ForceUpdateMesh(left.GetComponent<MeshFilter>().sharedMesh);
        right.ForceUpdateMesh(right.GetComponent<MeshFilter>().sharedMesh);
        center.ForceUpdateMesh(center.GetComponent<MeshFilter>().sharedMesh);

        Vector3 p = transform.position;
        // The button is pinned at world y -1.4 while its x and z are kept.
        transform.position = new Vector3(p.x, -1.4f, p.z);
	}
}
