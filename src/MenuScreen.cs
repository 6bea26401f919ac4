/*
 * Base for menu screens: MenuScreenManager.ShowScreen calls OnHide on the current screen and then
 * OnShow on the new one.
 */
using UnityEngine;

public abstract class MenuScreen : MonoBehaviour {
	
	public abstract void OnShow();

	public abstract void OnHide();

}
