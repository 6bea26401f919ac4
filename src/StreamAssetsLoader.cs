/*
 * Loads textures from the StreamingAssets folder one at a time and caches them by file name.
 * LoadTexture queues a request and starts the coroutine only when the queue was empty. Each
 * coroutine run handles the head of the queue, removes it, then starts the next, so callbacks
 * arrive in request order. Instance lives on a lazily created host GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StreamAssetsLoader : MonoBehaviour
{
	private static StreamAssetsLoader instance;
	private static List<Receiver> receivers;
	
	private static Dictionary<string, Texture2D> loadedTextures;
	
	public static StreamAssetsLoader Instance {
		get {
			if (instance == null) {
				instance = StaticGameObject.gameObject.GetComponent<StreamAssetsLoader>();
				if (instance == null) {
					instance = StaticGameObject.gameObject.AddComponent<StreamAssetsLoader>();
				}
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The static queue and cache are created on first construction and shared by every instance.
	/// </summary>
	public StreamAssetsLoader()
	{
		if (receivers == null) {
			receivers = new List<Receiver>();
		}
		if (loadedTextures == null) {
			loadedTextures = new Dictionary<string, Texture2D>();
		}
	}
	
	public void LoadTexture(string filePathInStreamingAssetsFolder, IStreamAssetsReceiver receiver)
	{
		// A null receiver is only logged. It is still queued, and the coroutine skips and removes
		// it.
		if (receiver == null)
		{
			Debug.Log("StreamAssetsLoader: nullable receiver. Cancel loading: " + filePathInStreamingAssetsFolder);
		}
		
		Receiver rec = new Receiver(filePathInStreamingAssetsFolder, receiver);

		if (receivers.Count < 1) {
			receivers.Add(rec);
			StartCoroutine(LoadTextureInternal(rec));
		} else {
			receivers.Add(rec);
		}
	}
	
	IEnumerator LoadTextureInternal(Receiver receiver)
	{	
		if (receiver != null) {
			if (receiver.receiver != null) {
			
				// A cached texture is handed back at once without a new load.
				if (loadedTextures.ContainsKey(receiver.fileName)) {
					Debug.Log("StreamAssetsLoader: texture " + receiver.fileName + " already loaded.");
					receiver.receiver.TextureLoadingSucceeded(receiver.fileName, loadedTextures[receiver.fileName]);
				} else {
					string path = string.Empty;
					WWW www = null;
			
					// Spaces in the data path are escaped for the file URL.
					path = "file://" + Application.dataPath.Replace(" ", "%20") + "/StreamingAssets/";
					Debug.Log("new WWW");
					www = new WWW(path + receiver.fileName);
					
					yield return www;
			
					var texture = (www == null) ? null : www.texture;
					if (www == null || www.error != null || texture == null) {
						Debug.LogWarning("StreamAssetsLoader: Can't load " + receiver.fileName);
						receiver.receiver.TextureLoadingFailed(receiver.fileName);
					} else {
						loadedTextures.Add(receiver.fileName, texture);
						receiver.receiver.TextureLoadingSucceeded(receiver.fileName, texture);
					}
					www.Dispose();
				}
			}
			// Removal comes before starting the next load, so receivers[0] below is the next
			// waiting request.
			receivers.Remove(receiver);
		}
		
		if (receivers.Count > 0) {
			StartCoroutine(LoadTextureInternal(receivers[0]));
		}
	}
	
	protected static class StaticGameObject
	{
		private static GameObject go;
		public static GameObject gameObject
		{
			get
			{
				if (go == null) {
					go = new GameObject();
				}
				return go;
			}
		}
	}
	
	private class Receiver
	{
		public string fileName;
		public IStreamAssetsReceiver receiver;
		
		public Receiver(string fileName, IStreamAssetsReceiver receiver)
		{
			this.fileName = fileName;
			this.receiver = receiver;
		}
	}
}
