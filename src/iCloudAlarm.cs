/*
 * Shows its sprite only while P31Prefs.iCloudAvailable is false, checked each frame while the
 * component is enabled. Start hides the sprite and disables the component, so the check runs only
 * after something re-enables it.
 */
using UnityEngine;

public class iCloudAlarm : MonoBehaviour {

    private exSprite sprite;

    private void Start() {
        sprite = GetComponent<exSprite>();
        sprite.enabled = false;
        enabled = false;
    }

    private void Update() {
        if(sprite.enabled == P31Prefs.iCloudAvailable) {
            sprite.enabled =  !P31Prefs.iCloudAvailable;
        }
    }
}
