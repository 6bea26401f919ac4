using UnityEngine;
public class FacebookAvatarLoader : MonoBehaviour
{
	private static FacebookAvatarLoader instance;

	public static FacebookAvatarLoader Instance
	{
		get
		{
			if (instance == null)
			{
				Camera.allCameras[0].gameObject.AddComponent<FacebookAvatarLoader>();
			}
			return instance; 
		}
		private set { instance = value; }
	}

	private void Awake()
	{
		if (instance != null)
		{
			Destroy(this);
			return;
		}
		instance = this;
	}
	
	#if UNITY_WEBPLAYER
	public void LoadTexture(string callbackName, string name, Texture2D defaultTexture, System.Action<string, Texture2D> standardCallback)
	{
		Console.Print("LoadTexture::unity web player::callback - " + callbackName);
		Application.ExternalCall("loadAvatarByName", callbackName, name, gameObject.name);
	}
	#endif
}
