/*
 * Connects the game to the Kongregate JavaScript API on the hosting web page through a single
 * instance that survives scene loads. Awake defines helper JS functions with
 * Application.ExternalEval and asks the page's support script to call OnKongregateAPILoaded. Until
 * that call, jsAPILoaded is false and CallJSFunction and PurchaseJS do nothing. Answers come back
 * later through SendMessage to the Set* methods, so the static getters return the value cached by
 * an earlier request, not the one they have just made. Start also fetches an item price list over
 * HTTP; Update polls it and parses it into prices keyed by the prefixed product id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Kongregate : MonoBehaviour
{
	/// <summary>
	/// Fetched once in Start. ParseJsonPrice scans the response for "identifier" and "price"
	/// entries.
	/// </summary>
	private const string priceUrl = "http://www.kongregate.com/api/items.json?api_key=YOUR_KONGREGATE_API_KEY";

	private static bool jsAPILoaded;

	private static string jsReturnValue;

	/// <summary>
	/// Collects every Log, LogWarning and LogError line so that KongregateGUI can show it.
	/// </summary>
	private static string logText = string.Empty;

	private static Kongregate instance = null;

	private static bool _isGuest = false;

	private static string _username = string.Empty;

	/// <summary>
	/// Starts as "0", the same value that OnKongregateAPILoaded treats as a guest.
	/// </summary>
	private static string _userId = "0";

	private static string _gameAuthToken = string.Empty;

	private static string _items = string.Empty;

	private static Dictionary<string, int> prices = new Dictionary<string, int>();

	private static WWW wwwPrice = null;

	public static string LogText
	{
		get
		{
			return logText;
		}
	}

	public static Kongregate Instance
	{
		get
		{
			return instance;
		}
	}

	private void Log(string message)
	{
		Debug.Log("[Kongregate] : " + message);
		logText += "[Log] : " + message + '\n';
	}

	private void LogWarning(string message)
	{
		Debug.LogWarning("[Kongregate] : " + message);
		logText += "[Warning] : " + message + '\n';
	}

	private void LogError(string message)
	{
		Debug.LogError("[Kongregate] : " + message);
		logText += "[Error] : " + message + '\n';
	}

	public static bool isConnected
	{
		get
		{
			return jsAPILoaded;
		}
	}

	/// <summary>
	/// Each read sends an async JS call whose answer reaches SetIsGuest later, so it returns the
	/// value stored earlier. It needs Awake to have set instance.
	/// </summary>
	public static bool IsGuest
	{
		get
		{
			instance.CallJSFunction("isGuest()", "SetIsGuest");
			return _isGuest;
		}
	}

	public static string UserName
	{
		get
		{
			instance.CallJSFunction("getUsername()", "SetUsername");
			return _username;
		}
	}

	public static string UserID
	{
		get
		{
			instance.CallJSFunction("getUserId()", "SetUserId");
			return _userId;
		}
	}

	public static string GameAuthToken
	{
		get
		{
			return _gameAuthToken;
		}
	}

	/// <summary>
	/// getUserItems answers through SetUserItems with the identifiers joined by commas. Until that
	/// answer arrives, this returns the last list, or an empty array if none has arrived.
	/// </summary>
	public static string[] Items
	{
		get
		{
			instance.CallJSFunction("getUserItems()");
			return (string.IsNullOrEmpty(_items) ? new string[0] : _items.Split(','));
		}
	}

	public static void ShowSignIn()
	{
		instance.CallJSFunction("showSignInBox()");
	}

	/// <summary>
	/// The name is escaped and placed in single quotes, while the integer goes in unquoted; for
	/// example ("it's", 3) becomes submitStat('it\'s', 3).
	/// </summary>
	public static void SubmitStat(string statistic, int value)
	{
		instance.CallJSFunction(string.Format("submitStat('{0}', {1})", EscapeJSString(statistic), value));
	}

	public static void SubmitHighScore(int score)
	{
		instance.CallJSFunction(string.Format("submitStat('scores', {0})", score));
	}

	public static void PurchaseItem(string item)
	{
		instance.Log("Attempting purchase of " + item);
		instance.PurchaseJS(item);
	}

	/// <summary>
	/// Backslashes are doubled first, so the backslashes added before quotes are not doubled again.
	/// A null value is returned as is.
	/// </summary>
	private static string EscapeJSString(string value)
	{
		if (value == null)
		{
			return value;
		}
		return value.Replace("\\", "\\\\").Replace("'", "\\'");
	}

	public void Initialize()
	{
		Log("Trying to load Kongregate API");
		Application.ExternalEval("\n\t\t\tfunction isGuest()\n\t\t\t{\n\t\t\t\treturn kongregate.services.isGuest();\n\t\t\t}\n\n\t\t\tfunction getUsername()\n\t\t\t{\n\t\t\t\tvar name = kongregate.services.getUsername();\n\t\t\t\treturn name;\n\t\t\t}\n\n\t\t\tfunction getUserId()\n\t\t\t{\n\t\t\t\treturn kongregate.services.getUserId();\n\t\t\t}\n\n\t\t\tfunction showSignInBox()\n\t\t\t{\n\t\t\t\tif  (kongregate.services.isGuest()) {\n  \t\t\t\t\tkongregate.services.showSignInBox();\n  \t\t\t\t}\n\t\t\t}\n\t\t\n\t\t\tfunction submitStat(statName, value)\n\t\t\t{\n\t\t\t\tkongregate.stats.submit(statName, value);\n\t\t\t}\n\n\t\t\tfunction getUserItems()\n\t\t\t{\n\t\t\t\tkongregate.mtx.requestUserItemList(null, onUserItems);\n\t\t\t}\n\n\t\t\tfunction onUserItems(result)\n\t\t\t{\n\t\t\t\tif (result.success)\n\t\t\t\t{\n\t\t\t\t\tvar items = '';\n\t\t\t\t\t\n\t\t\t\t\tfor (var i = 0; i < result.data.length; i++) {\n\t\t\t\t\t\titems += result.data[i].identifier;\n\t\t\t\t\t\tif (i < result.data.length - 1)\n\t\t\t\t\t\t\titems += ',';\n\t\t\t\t\t}\n\t\t\t\t\t\n\t\t\t\t\tSendUnityMessage('SetUserItems', items);\n\t\t\t\t}\n\t\t\t}\n\n//\t\t\tfunction purchaseItem(item)\n//\t\t\t{\n//\t\t\t\tkongregate.mtx.purchaseItems([item], onPurchaseResult);\n//\t\t\t\tSendUnityMessage('Log', 'purchase sent....');\t\t\t\t\n//\t\t\t}\n//\n//\t\t\tfunction onPurchaseResult(result)\n//\t\t\t{\n//\t\t\t\tif  (result.success) {\n//\t\t\t\t\tSendUnityMessage('Log', 'purchase complete...');\n//\t\t\t\t\tgetUserItems();\n//\t\t\t\t}\n//\t\t\t}\n\n\t\t\tfunction SendUnityMessage(functionName, message)\n\t\t\t{\n\t\t\t\tLog('Calling to: ' + functionName);\n\t\t\t\t// var unity = kongregateUnitySupport.getUnityObject();\n\t\t\t\tkongregateUnitySupport.getUnityObject().SendMessage('Kongregate', functionName, message);\n\t\t\t}\n\n\t\t\tfunction Log(message)\n\t\t\t{\n\t\t\t\tkongregateUnitySupport.getUnityObject().SendMessage('Kongregate', 'Log', message);\n\t\t\t}\n\n\t\t\tif  (typeof(kongregateUnitySupport) != 'undefined') {\n  \t\t\t\tkongregateUnitySupport.initAPI('Kongregate', 'OnKongregateAPILoaded');\n  \t\t\t};\n\t\t");
	}

	/// <summary>
	/// Any later Kongregate object destroys itself and the first one stays. JS replies are sent to
	/// a GameObject named Kongregate, so this component must sit on one.
	/// </summary>
	private void Awake()
	{
		if (instance != null && instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		instance = this;
		Initialize();
	}

	private void Start()
	{
		TryGetItemsFromServer();
	}

	private void OnLoaded(string error)
	{
		if (string.IsNullOrEmpty(error))
		{
			jsAPILoaded = true;
			Log("Connected :)");
		}
		else
		{
			LogError(error);
		}
	}

	/// <summary>
	/// Receives either JS String() of a boolean or a C# bool from OnKongregateAPILoaded;
	/// bool.TryParse accepts "true", "True" and "false" alike. A guest clears the stored username,
	/// and a value that fails to parse leaves _isGuest false.
	/// </summary>
	private void SetIsGuest(object returnValue)
	{
		if (bool.TryParse(returnValue.ToString(), out _isGuest) && _isGuest)
		{
			_username = string.Empty;
		}
	}

	private void SetUsername(object returnValue)
	{
		_username = returnValue.ToString();
	}

	private void SetUserId(object returnValue)
	{
		_userId = returnValue.ToString();
	}

	private void SetUserItems(object returnValue)
	{
		_items = returnValue.ToString();
	}

	/// <summary>
	/// With a callback, the call is wrapped so that its result goes through String() and is sent
	/// back to the named method. For example ("getUserId()", "SetUserId") runs var value =
	/// getUserId(); SendUnityMessage('SetUserId', String(value)). Calls made before the API has
	/// loaded are dropped without notice.
	/// </summary>
	public void CallJSFunction(string functionCall, string callback = null)
	{
		if (jsAPILoaded)
		{
			if (string.IsNullOrEmpty(callback))
			{
				Application.ExternalEval(functionCall);
			}
			else
			{
				Application.ExternalEval(string.Format("\n\t\t\t\t\tvar value = {0};\n\t\t\t\t\tSendUnityMessage('{1}', String(value));\n\t\t\t\t", functionCall, callback));
			}
		}
	}

	/// <summary>
	/// The JS purchase callback calls this with the short web id. The fixed prefix rebuilds the
	/// full id that InAppPurchase uses as its callback key.
	/// </summary>
	public void PurchaseComplete(string itemID)
	{
		InAppPurchase.PurchaseSuccessful("com.elsarex.sh." + itemID);
	}

	/// <summary>
	/// The pending item is cleared after it is told of the failure, so a repeated failure message
	/// does nothing.
	/// </summary>
	public void PurchaseFailed(string itemID)
	{
		if (FM2_PowerUpBase._purchasedItem != null)
		{
			FM2_PowerUpBase._purchasedItem.PurchaseFailed();
			FM2_PowerUpBase._purchasedItem = null;
		}
	}

	/// <summary>
	/// On success the JS refreshes the user's item list and then messages PurchaseComplete; on
	/// failure it messages PurchaseFailed. In both cases the item is the escaped id placed in
	/// quotes.
	/// </summary>
	public void PurchaseJS(string item)
	{
		if (jsAPILoaded)
		{
			Log("PurchaseJS(" + item + ")");
			string safeItem = EscapeJSString(item);
			Application.ExternalEval("\n\t\t\t\tkongregate.mtx.purchaseItems(['" + safeItem + "'], function(result) {\n\t\t\t\t\tLog('Try buy callback');\n\t\t\t\t\t\n\t\t\t\t\tif  (result.success) {\n\t\t\t\t\t\tLog('purchase complete (" + safeItem + ")');\n\t\t\t\t\t\tgetUserItems();\n\t\t\t\t\t\t\n\t\t\t\t\t\tSendUnityMessage('PurchaseComplete', '" + safeItem + "');\n\t\t\t\t\t} else {\n\t\t\t\t\t\tLog('purchase failed (" + safeItem + ")');\n\t\t\t\t\t\tSendUnityMessage('PurchaseFailed', '" + safeItem + "');\n\t\t\t\t\t}\n\t\t\t\t});\n\t\n\t\t\t\tLog('purchase sent....');\n\t\t\t");
		}
	}

	/// <summary>
	/// From start, moves to the next colon, then to the next double quote, and returns the
	/// characters up to the closing quote.
	/// </summary>
	private string ReadID(string json, int start)
	{
		while (json[start] != ':')
		{
			start++;
		}
		while (json[start] != '"')
		{
			start++;
		}
		start++;
		string id = string.Empty;
		while (json[start] != '"')
		{
			id += json[start];
			start++;
		}
		return id;
	}

	/// <summary>
	/// Takes the text between the next colon and the next comma and parses it as an int, so
	/// "price":150, gives 150. Whitespace around the number is accepted; non-integer text throws,
	/// and Update catches it.
	/// </summary>
	private int ReadPrice(string json, int start)
	{
		while (json[start] != ':')
		{
			start++;
		}
		start++;
		string digits = string.Empty;
		while (json[start] != ',')
		{
			digits += json[start];
			start++;
		}
		return int.Parse(digits);
	}

	/// <summary>
	/// Returns -1 for an unknown id or before the list has been parsed. Keys carry the same prefix
	/// as InAppPurchase ids.
	/// </summary>
	public static int GetPriceOfItem(string id)
	{
		if (prices == null || !prices.ContainsKey(id))
		{
			return -1;
		}
		return prices[id];
	}

	/// <summary>
	/// Replaces the whole dictionary, then for each "identifier" key reads its string value and the
	/// first "price" after it. 12 and 7 are the lengths of those quoted keys, so the next search
	/// starts after the price just read. A repeated identifier makes Add throw, and the entries
	/// already added stay.
	/// </summary>
	private void ParseJsonPrice(string json)
	{
		prices = new Dictionary<string, int>();
		int start = 0;
		int index;
		while ((index = json.IndexOf("\"identifier\"", start)) > -1)
		{
			start = index + 12;
			string id = ReadID(json, start);
			index = json.IndexOf("\"price\"", start);
			int value = ReadPrice(json, index);
			start = index + 7;
			prices.Add("com.elsarex.sh." + id, value);
		}
	}

	private void TryGetItemsFromServer()
	{
		wwwPrice = new WWW(priceUrl);
	}

	/// <summary>
	/// Checks the request every frame. Once it is done, any parse failure is logged, the request is
	/// released, and the component disables itself, which stops Update for good.
	/// </summary>
	private void Update()
	{
		if (wwwPrice != null && wwwPrice.isDone)
		{
			try
			{
				ParseJsonPrice(wwwPrice.text);
			}
			catch (Exception ex)
			{
				Debug.LogError("Get items from Kongregate Failed: " + ex);
			}
			wwwPrice = null;
			base.enabled = false;
		}
	}

	/// <summary>
	/// userInfo is read as id|name|token; an id of 0 marks a guest and stores only the token. Fewer
	/// than three fields or a non-numeric id throws before the "initialized" stat is sent.
	/// jsAPILoaded is set first, so that SubmitStat is not dropped.
	/// </summary>
	private void OnKongregateAPILoaded(string userInfo)
	{
		Log("API Loaded");
		jsAPILoaded = true;
		string[] fields = userInfo.Split('|');
		int userId = int.Parse(fields[0]);
		string userName = fields[1];
		_gameAuthToken = fields[2];
		if (userId == 0)
		{
			SetIsGuest(true);
		}
		else
		{
			SetUserId(fields[0]);
			SetUsername(userName);
			SetIsGuest(false);
		}
		SubmitStat("initialized", 1);
	}
}
