/*
 * Gets a player id from the push server and keeps the notification setting. LoadPlayerID asks the
 * first server port for a new id, and a failure there retries on the second port. Any failure of
 * the retry, or an empty answer, falls back to a locally built id. Setting PlayerID saves it in
 * player prefs and reports it to the server with the platform and device name. Instance creates
 * the component on a hidden GameObject that is kept across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime;

public class PushNotifications : MonoBehaviour, WebRequest.IWebRequestListener {

	private const string LOCAL_NOTIFY_MESSAGE = "Sheepocalypse is here again! Help Perseus!";
	private const string LOCAL_NOTIFY_SOUND_NAME = "record.wav";
	/// <summary>
	/// Host of the push server, a setting: the environment variable PUSH_SERVER_HOST, else the address
	/// the game shipped with. Runs and tests point it at this machine.
	/// </summary>
	public static string ServerHost = Environment.GetEnvironmentVariable("PUSH_SERVER_HOST") ?? "203.0.113.10";
	private static string SERVER_URL { get { return "http://" + ServerHost + ":2534/?"; } }
	private static string SERVER_URL2 { get { return "http://" + ServerHost + ":2535/?"; } }
	private bool tokenSent;
	private string token;
	private static string playerID;
	private bool sendTestNotification;
	private static PushNotifications instance = null;
	
	public string Token
	{
		get { 
			return token;
		}
	}

	/// <summary>
	/// -1 marks no pending id request. Responses are matched against these values so unrelated ones
	/// are ignored, and both are reset once handled.
	/// </summary>
	static long getIdRequestId = -1;
	static long getIdRequestId2 = -1;
	public static string PlayerID {
		get {
			// The id the setter stored is read back, so a new start keeps it.
			if (string.IsNullOrEmpty(playerID)) playerID = PlayerPrefsWrapper.GetString("playerid", string.Empty);
			return playerID;
		}
		set {
			playerID  = value;
			Debug.Log( "Set Player Id to " + playerID );
			PlayerPrefsWrapper.SetString ("playerid", playerID);					
			
			SendPlatform(playerID);
		}
	}

	private bool enabledNotifications= true;
	/// <summary>
	/// Re-reads the stored flag on each get; any value above 0 counts as enabled, and the default
	/// is 1.
	/// </summary>
	public bool EnableNotifications {
		get {
			enabledNotifications = PlayerPrefsWrapper.GetInt( "notify", 1 ) > 0;
			return enabledNotifications;
		}
		set {
			enabledNotifications = value;
			PlayerPrefsWrapper.SetInt("notify", (value ? 1 : 0));
		}
	}

	public static string GetUniqueID()
	{
		// получаем число секунд с 1 января 1970   
		DateTime epoch = new DateTime (1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);   
		double secondsNow = (DateTime.UtcNow - epoch).TotalSeconds;
		System.Random random = new System.Random((int)secondsNow);
		
		// Example: 255 seconds gives "FF". A Time.time of 2.7 is truncated to 2 before
		// multiplying, giving 2000, or "7D0". The last part is a random value below 100000, seeded
		// from the same seconds.
		string playerIdStr = SystemInfo.deviceUniqueIdentifier+"-"+string.Format("{0:X}",(int)secondsNow)+"-"+string.Format("{0:X}",((int)(Time.time)*1000))+"-"+ string.Format("{0:X}",random.Next(100000));

		// Each call also sends a "user_created" event.
		NewUserId();
		return playerIdStr;
	}

	public string GetUnknownName()
	{
		return GetUniqueID();
	}

	public static PushNotifications Instance {
		get {
			if (instance == null) {
				instance = StaticGameObject.gameObject.		GetComponent<PushNotifications>();
				if (instance == null) {
					instance = StaticGameObject.gameObject.AddComponent<PushNotifications>();
				}
			}
			return instance;	
		}
	}
	
	protected static class StaticGameObject {
		private static GameObject go;
		public static GameObject gameObject {
			get {
				if (go == null) {
					go = new GameObject();
					DontDestroyOnLoad(go);
				}
				return go;	
			}
		}
	}

	
	public void Initialize() {
		Debug.Log("Push notifications initialized.");
	}

	public void SendLocalNotification(string message, string sound, DateTime date, int badgeNumber, bool now = false) {
	}
	
	void Start () {
		tokenSent = false;
		ClearNotifications();
	}
	
	/// <summary>
	/// Checks the field, not PlayerID, so an id kept only in prefs counts once something has read
	/// the property.
	/// </summary>
	void Update () 
	{
		if (!tokenSent && !string.IsNullOrEmpty(playerID)) {
			tokenSent = true;
		}
	}
	
	void ClearNotifications() {
	}
	
	static void NewUserId() {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("is_reset", false);
		Keen.Send("user_created", param);
	}
	
	/// <summary>
	/// Pausing clears tokenSent, so Update sets it again once the app resumes and an id is known.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause) {
			tokenSent = false;
		} else {
			ClearNotifications();
		}
	}

	public void SuccessResponse(string response,long requestID) 
	{
		if( requestID == getIdRequestId || requestID == getIdRequestId2 )
		{
			if( response != null && response.Length > 0 )
			{
				string idStr = response;
				Debug.Log( "Server returns id: " + idStr );
				// An answer such as "id=42\n" becomes "42"; every "id=" and newline is removed,
				// not just the prefix.
				if( idStr.Contains( "id=" ) )
				{
						idStr = idStr.Replace("id=",string.Empty);
						idStr = idStr.Replace("\n",string.Empty);				
						PlayerID = idStr;
						NewUserId();
				}
				else
				{
						Debug.Log( "Server not returns value for ID." );
						PlayerID = GetUnknownName();
						
				}
			}
			else
			{
				Debug.Log( "Server not returns value for ID." );
				PlayerID = GetUnknownName();
			}
			getIdRequestId = getIdRequestId2 = -1;
		}
	}
	public void ErrorResponse(string error,long requestID)
	{
		// A failure of the retry gives up with a local id. A first-port failure sends the retry
		// and clears the first request id.
		if( requestID == getIdRequestId2 )
		{
			Debug.Log( "Server not returns value for ID." );
			PlayerID = GetUnknownName();
			getIdRequestId2 = -1;
		}
		if( requestID == getIdRequestId )
		{
			Debug.Log( "Server not returns value for ID. Try another again..." );
			WebRequest.Instance.GET(SERVER_URL2+"getid=1",this);
			getIdRequestId2 = WebRequest.Instance.RequestID;
			getIdRequestId = -1;
		}
	}

	public static void SendPlatform( string playerid )
	{
		if( string.IsNullOrEmpty(playerid) )
			return;

		string platform = "2";
		string deviceName = SystemInfo.deviceName;

		// Passes no listener, so nothing handles the reply.
		WebRequest.Instance.GET (SERVER_URL + "id=" + Uri.EscapeDataString(playerid)+ "&platform="+ Uri.EscapeDataString(platform)+"&name="+Uri.EscapeDataString(deviceName),null);
	}
	
	/// <summary>
	/// Asks the server for a new id on the first port; the answer, or a retry on the second port and
	/// then a local id, comes to SuccessResponse and ErrorResponse.
	/// </summary>
	public void LoadPlayerID()
	{	
		WebRequest.Instance.GET(SERVER_URL+"getid=1",this);
		getIdRequestId = WebRequest.Instance.RequestID;
	}
	
}
