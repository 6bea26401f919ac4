/*
 * Draws a debug panel with Unity's immediate-mode GUI. When connected it shows the user's item
 * list, a test purchase button and the coin total; otherwise it shows a reconnect button. Beside
 * this it shows the Kongregate log in yellow, aligned right.
 */
using UnityEngine;

public class KongregateGUI : MonoBehaviour
{
	private float scroll;

	private string[] items;

	private void Awake()
	{
	}

	private void OnGUI()
	{
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		if (Kongregate.isConnected)
		{
			GUILayout.Label("Connected :)", GUILayout.ExpandWidth(false));
			GUILayout.Space(10f);
			GUILayout.Space(10f);
			// While the list is empty, Kongregate.Items is requested again every frame, because
			// each read only starts an async fetch whose result appears on a later frame. Once the
			// list has entries it is kept and not refreshed.
			if (items == null || items.Length == 0)
			{
				items = Kongregate.Items;
			}
			if (items != null && items.Length > 0)
			{
				GUILayout.Label("Items:", GUILayout.ExpandWidth(false));
				for (int i = 0; i < items.Length; i++)
				{
					GUILayout.Label("\t[" + i + "] = " + items[i], GUILayout.ExpandWidth(false));
				}
			}
			else
			{
				GUILayout.Label("Items is empty", GUILayout.ExpandWidth(false));
			}
			GUILayout.Space(10f);
			if (GUILayout.Button("Try to buy the goldPack", GUILayout.ExpandWidth(false)))
			{
				Kongregate.PurchaseItem("coinpack05");
			}
			GUILayout.Label("Total coins: " + GameInfo.TotalCoin, GUILayout.ExpandWidth(false));
		}
		else
		{
			GUILayout.Label("Not Connected", GUILayout.ExpandWidth(false));
			GUILayout.Space(10f);
			if (GUILayout.Button("Try to connect again", GUILayout.ExpandWidth(false)))
			{
				// Runs the JS setup again, which asks the page to call OnKongregateAPILoaded once
				// more.
				Kongregate.Instance.Initialize();
			}
		}
		GUILayout.EndVertical();
		GUILayout.Space(100f);
		GUIStyle logStyle = new GUIStyle();
		logStyle.normal.textColor = Color.yellow;
		logStyle.alignment = TextAnchor.UpperRight;
		// A very large y offset is passed every frame, so the view stays at the bottom, where the
		// newest log lines are.
		scroll = GUILayout.BeginScrollView(new Vector2(0f, 100500f)).y;
		GUILayout.Label(Kongregate.LogText, logStyle);
		GUILayout.EndScrollView();
		GUILayout.EndHorizontal();
	}
}
