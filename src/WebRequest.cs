/*
 * Sends HTTP GET and POST requests through Unity's WWW, using a single component kept on a
 * GameObject that survives scene loads. Each call numbers the request, starts a coroutine that
 * waits for it to finish, and returns the WWW at once. The coroutine then passes the response text
 * or the error, with that number, to the optional listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebRequest : MonoBehaviour
{
	#region Interface
	public interface IWebRequestListener
	{
		void SuccessResponse(string response, long requestID);
		void ErrorResponse(string error, long requestID);
	}
	#endregion
	
	#region Var
	private static WebRequest instance;
	private long requestID;
	#endregion
	
	#region Get set
	public static WebRequest Instance
	{
		get
		{
			if (instance == null) 
			{
				// Reuses a WebRequest already on the shared object and adds one only if none is
				// found.
				instance = StaticGameObject.gameObject.GetComponent<WebRequest>();
				if (instance == null)
				{
					instance = StaticGameObject.gameObject.AddComponent<WebRequest>();
				}
			}
			return instance;
		}		
	}
	
	public long RequestID
	{
		get { return requestID; }
	}
	
	#endregion
	
	#region Public methods
	public WWW GET(string url, IWebRequestListener listener)
	{
		WWW www = new WWW(url);
		// The pre-increment makes the first request ID 1. The ID is passed by value, so later
		// requests do not change what this callback reports.
		StartCoroutine(WaitForRequest(www, listener, ++requestID));
		return www;
	}
	
	public WWW POST(string url, Dictionary<string,object> post, IWebRequestListener listener)
	{
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string,object> post_arg in post)
		{
			// int values use the integer overload; every other value is sent as its ToString text.
			if( post_arg.Value is int)
			{
				form.AddField(post_arg.Key, (int)post_arg.Value);															
			}
			else
			{
				form.AddField(post_arg.Key, post_arg.Value.ToString());
			}
		}
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www, listener, ++requestID));
		return www;
	}
	
	public WWW POST (string url, byte[] data, IWebRequestListener listener)
	{
		WWWForm form = new WWWForm();
		WWW www = new WWW(url, data);
		StartCoroutine(WaitForRequest(www, listener, ++requestID));
		return www;
	}
	#endregion
	
	#region Private methods
	IEnumerator WaitForRequest(WWW www, IWebRequestListener listener, long requestID)
	{
		// Suspends until the download finishes; a null error means success.
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			string response = www.text;
			Debug.Log("WWW OK: " + www.text);
			if (listener != null)
			{
				listener.SuccessResponse(response, requestID);
			}
		}
		else 
		{
			Debug.Log("WWW Error: "+ www.error);
			if (listener != null)
			{
				listener.ErrorResponse(www.error, requestID);
			}
		}
	}
	#endregion
	
	#region Help class
	/// <summary>
	/// Its class allows us to use instance of this script as a static object
	/// </summary>
	protected static class StaticGameObject
	{
		private static GameObject go;
		public static GameObject gameObject
		{
			get
			{
				if (go == null)
				{
					go = new GameObject();
					// Keeps the object across scene loads. If it is destroyed anyway, Unity's null
					// check makes the getter create a new one.
					DontDestroyOnLoad(go);
				}
				return go;
			}
		}
	}
	
	#endregion
}
