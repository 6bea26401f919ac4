using UnityEngine;

/// <summary>
/// Receives a texture that StreamAssetsLoader loaded from the StreamingAssets folder, or the news
/// that it could not be loaded.
/// </summary>
public interface IStreamAssetsReceiver
{
	void TextureLoadingSucceeded(string fileName, Texture2D texture);

	void TextureLoadingFailed(string fileName);
}
