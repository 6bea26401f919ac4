/*
 * Sends analytics events from a web build by evaluating JavaScript in the hosting page. The static
 * constructor runs once, before first use. It injects a small Keen object and a loader for the
 * client script, then configures it. Send merges the caller's properties with a fixed set of
 * player, platform and progress values. It then serializes the whole dictionary to JSON and passes
 * it to Keen.addEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using System.Text;

public static class Keen{
	private const string PROJECT_ID = "YOUR_KEEN_PROJECT_ID";
	private const string WRITE_KEY = "YOUR_KEEN_WRITE_KEY";

	
	static Keen()
	{
		Debug.Log("constr");
		// The injected stub only records configure and addEvent arguments in fields, so calls made
		// before the client script loads still succeed.
		Application.ExternalEval("var Keen=Keen||{configure:function(e){this._cf=e},addEvent:function(e,t,n,i){this._eq=this._eq||[],this._eq.push([e,t,n,i])},setGlobalProperties:function(e){this._gp=e},onChartsReady:function(e){this._ocrq=this._ocrq||[],this._ocrq.push(e)}};(function(){var e=document.createElement(\"script\");e.type=\"text/javascript\",e.async=!0,e.src=(\"https:\"==document.location.protocol?\"https://\":\"http://\")+\"dc8na2hxrj29i.cloudfront.net/code/keen-2.1.0-min.js\";var t=document.getElementsByTagName(\"script\")[0];t.parentNode.insertBefore(e,t)})();");
		Application.ExternalEval("Keen.configure({ projectId: \"YOUR_KEEN_PROJECT_ID\", writeKey: \"YOUR_KEEN_WRITE_KEY\"});");

	}

	public static void Send(string eventName, Dictionary<string, object> param){
		// A null map is replaced with a new one. A non-null map is changed in place, and Add
		// throws if it already holds any of the keys added below.
		if (param == null) param = new Dictionary<string, object>();

		string playerId = "unknown";

		// An empty user id, or "0", is reported as a guest.
		playerId = (string.IsNullOrEmpty(Kongregate.UserID) || (Kongregate.UserID == "0")) ? "web_guest" : Kongregate.UserID;

		param.Add("player_id", playerId);
		
		string dateFirstPlay = PlayerPrefsWrapper.GetString("firstplaydate", string.Empty);
		// The first Send ever stores the current UTC time, so every later event carries the same
		// first-play timestamp.
		if (dateFirstPlay == string.Empty) {
			dateFirstPlay = System.DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss");
			PlayerPrefsWrapper.SetString ("firstplaydate", dateFirstPlay);
		}
		param.Add("first_play_time", dateFirstPlay);
		
		string deviceType = "unknown";


		deviceType = "webplayer";
		
		bool isGuest = Kongregate.IsGuest;
		string username = Kongregate.UserName;
		param.Add("user_name", isGuest ? "web_guest" : (string.IsNullOrEmpty(username) ? "web_unknown" : username));
		
		string client_os_type = "another";
		switch (Application.platform)	{
			case RuntimePlatform.Android:
				client_os_type = "Android";
				break;
			case RuntimePlatform.IPhonePlayer:
				client_os_type = "iOS";
				break;
			case RuntimePlatform.WindowsWebPlayer:
			case RuntimePlatform.OSXWebPlayer:
				client_os_type = "webplayer";
				break;
		}
		param.Add("client_os_type", client_os_type);
		param.Add("client_os_version", SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty));
		param.Add("hard_currency_owned", GameInfo.GetTotalCoin());
		param.Add("device_type", deviceType);
		param.Add("client_build_version", MenuScreenManager.VERSION);
		param.Add("longest_run", LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0));
		// Upgrade indexes are zero-based, so index 0 is reported as level 1.
		param.Add("shield_level", FM2_PowerUpBase.GetPowerUp<FM2_Shield>().CurrentUpgradeIndex + 1);
		param.Add("bull_level", FM2_PowerUpBase.GetPowerUp<FM2_FastBull>().CurrentUpgradeIndex + 1);
		param.Add("magnet_level", FM2_PowerUpBase.GetPowerUp<FM2_Magnet>().CurrentUpgradeIndex + 1);
		param.Add("hermes_attack_level", FM2_PowerUpBase.GetPowerUp<FM2_Hermes>().CurrentUpgradeIndex + 1);
		param.Add("hermes_defense_level", FM2_PowerUpBase.GetPowerUp<FM2_HeroDefense>().CurrentUpgradeIndex + 1);
		param.Add("cape_level", FM2_PowerUpBase.GetPowerUp<FM2_Cloak>().CurrentUpgradeIndex + 1);
		param.Add("gliding_level", FM2_PowerUpBase.GetPowerUp<FM2_Gliding>().CurrentUpgradeIndex + 1);
		param.Add("quickstart_level", FM2_PowerUpBase.GetPowerUp<FM2_QuickStart>().CurrentUpgradeIndex + 1);
		param.Add("heart_level", FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>().CurrentUpgradeIndex + 1);
		param.Add("games_played", PlayerPrefsWrapper.GetInt("games_played", 0));
		param.Add("ip_address", IPDetector.CurrentIP);
		param.Add("hard_currency_spent", GameInfo.CoinsSpent);
		param.Add("total_spent_in_real_currency", GameInfo.RealSpent);
		param.Add("real_currency_type", GameInfo.CurrencyType);
		param.Add("filter_type", null);
		StringBuilder sb = new StringBuilder();
		sb.Append(param.toJson());
		Debug.Log(sb.ToString());
		// Backslashes and quotes are escaped so the name fits inside a double-quoted JavaScript
		// string literal; the JSON text is inserted unchanged.
		string safeEventName = eventName == null ? null : eventName.Replace("\\", "\\\\").Replace("\"", "\\\"");
		Application.ExternalEval("Keen.addEvent(\"" + safeEventName + "\", " + sb.ToString() + ");");
	}
	
	public static string DeviceName {
		get {
			// Both branches end up returning SystemInfo.deviceModel.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				return _deviceName();
			}
			else {
				return SystemInfo.deviceModel;
			}
		}
	}
	
	private static string _deviceName() {
		return SystemInfo.deviceModel;
	}
}
