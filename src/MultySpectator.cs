/*
 * Refresh picks one of the textures uniformly and shows the atlas sprite with the same name;
 * Disable does nothing.
 */
using UnityEngine;

public class MultySpectator : Spectator
{
	public Texture2D[] texture;

	public override void Refresh()
	{
		exSprite   sprite    = GetComponent<exSprite>();
		exAtlas    atlas     = sprite.atlas;
		int      frameCount = texture.Length;

		double w = random.NextDouble();
		int i = (int)(w * frameCount);
		
		sprite.SetSprite(atlas, atlas.GetIndexByName(texture[i].name));
	}

	public override void Disable()
	{
	}
}
