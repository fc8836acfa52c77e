using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The profile pictures of the social network friends, kept by their address once downloaded.
/// </summary>
public class UIFriendHiveSaveTexture : Singleton<UIFriendHiveSaveTexture>
{
	private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

	/// <summary>
	/// The picture kept for the address, or null.
	/// </summary>
	public Texture2D Load(string url)
	{
		Texture2D texture;
		return _textures.TryGetValue(url, out texture) ? texture : null;
	}

	public void Save(string url, Texture2D texture)
	{
		_textures[url] = texture;
	}
}
