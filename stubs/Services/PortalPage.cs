// Stand-in for the portal's web page that the web build runs in (its JavaScript API and the bridge that answers
// the game with SendMessage to the "Kongregate" object): a plain page that answers the game's page calls from its
// own state. Not the portal: no sign-in, no payment.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class PortalPage
{
	const string UNITY_OBJECT = "Kongregate";

	/// <summary>The user: id (0 for a guest), name and game token.</summary>
	public static int UserId;
	public static string UserName, GameAuthToken;
	/// <summary>The user's items, the stats as submitted (high scores are the "scores" stat) and the purchases asked for.</summary>
	public static readonly List<string> Items = new List<string>();
	public static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
	public static readonly List<string> Purchases = new List<string>();
	static bool s_Paid;

	/// <summary>Loads the page for a new start: a guest, nothing submitted or bought, purchases unpaid; the game's page calls come here.</summary>
	public static void Open()
	{
		SignIn(0, "Guest", string.Empty);
		Items.Clear(); Stats.Clear(); Purchases.Clear();
		s_Paid = false;
		Engine.Page = Eval;
	}

	/// <summary>A user signs in on the page (id 0: a guest); the game hears of it when it loads the API again.</summary>
	public static void SignIn(int id, string name, string token)
	{
		UserId = id; UserName = name; GameAuthToken = token;
	}

	/// <summary>Purchases are answered unpaid; only a test's own call makes them paid.</summary>
	public static void SetPaid(bool paid) { s_Paid = paid; }

	static void Eval(string script)
	{
		Match m = Regex.Match(script, @"kongregateUnitySupport\.initAPI\('\w+', '(\w+)'\)");
		if (m.Success) { Send(m.Groups[1].Value, UserId + "|" + UserName + "|" + GameAuthToken); return; }
		m = Regex.Match(script, @"var value = (\w+)\(\);\s*SendUnityMessage\('(\w+)', String\(value\)\);");
		if (m.Success) { Send(m.Groups[2].Value, Call(m.Groups[1].Value)); return; }
		m = Regex.Match(script, @"^submitStat\('((?:[^'\\]|\\.)*)', (-?\d+)\)$");
		if (m.Success) { Stats[Unescape(m.Groups[1].Value)] = int.Parse(m.Groups[2].Value); return; }
		if (script == "getUserItems()") { Send("SetUserItems", string.Join(",", Items)); return; }
		m = Regex.Match(script, @"kongregate\.mtx\.purchaseItems\(\['((?:[^'\\]|\\.)*)'\]");
		if (!m.Success) return;
		string item = Unescape(m.Groups[1].Value);
		Purchases.Add(item);
		Send("Log", "purchase " + (s_Paid ? "complete" : "failed") + " (" + item + ")");
		if (s_Paid) Items.Add(item);
		Send(s_Paid ? "PurchaseComplete" : "PurchaseFailed", item);
	}

	/// <summary>The page's functions that return a value to the game (as JavaScript's String prints it).</summary>
	static string Call(string function)
	{
		switch (function)
		{
			case "isGuest": return UserId == 0 ? "true" : "false";
			case "getUsername": return UserName;
			case "getUserId": return UserId.ToString();
			default: return "undefined";
		}
	}

	static string Unescape(string js) { return js.Replace("\\'", "'").Replace("\\\\", "\\"); }

	static void Send(string method, string value)
	{
		GameObject go = GameObject.Find(UNITY_OBJECT);
		if (go != null) go.SendMessage(method, value);
	}
}
