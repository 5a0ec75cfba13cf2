using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cache of the sprites the app loads (images downloaded by URL, files, Resources and tilesets),
/// with the URLs that failed, so a failed image is not fetched again.
/// </summary>
public class ISResourceMgr
{
    protected static Dictionary<string, Sprite> __sprites = new Dictionary<string, Sprite>();
    protected static HashSet<string> __errors = new HashSet<string>();

    public static Sprite FindSprite(string _key)
    {
        Sprite sprite;
        __sprites.TryGetValue(_key, out sprite);
        return sprite;
    }

    public static bool IsError(string _key)
    {
        return __errors.Contains(_key);
    }

    public static void AddSprite(string _key, Sprite _sprite)
    {
        __sprites[_key] = _sprite;
        __errors.Remove(_key);
    }

    public static void AddError(string _key)
    {
        __errors.Add(_key);
    }

    /// <summary>
    /// Forgets the sprites and errors whose key starts with the prefix (e.g. every size of one
    /// image URL) and returns how many were removed.
    /// </summary>
    public static int RemoveResourcesStartingWith(string _prefix)
    {
        List<string> keys = new List<string>();
        foreach (string key in __sprites.Keys)
        {
            if (key.StartsWith(_prefix)) keys.Add(key);
        }
        foreach (string key in keys)
        {
            __sprites.Remove(key);
        }
        return keys.Count + __errors.RemoveWhere(key => key.StartsWith(_prefix));
    }

    /// <summary>
    /// Loads an image from Resources or from a file path as a sprite, from the cache when it was
    /// kept there; null when it can't be read.
    /// </summary>
    public static Sprite LoadSprite(string _path, bool _fromResources, bool _addToResources)
    {
        Sprite sprite = FindSprite(_path);
        if (sprite != null)
        {
            return sprite;
        }
        Texture2D texture = ISUnityUtils.ReadImage(_path, _fromResources);
        if (texture == null)
        {
            return null;
        }
        sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (_addToResources)
        {
            AddSprite(_path, sprite);
        }
        return sprite;
    }

    /// <summary>
    /// A tileset is one image in Resources, "&lt;path&gt;/&lt;tile name&gt;", holding square
    /// images side by side; the sprite at _index is cut from it (left to right) and cached.
    /// </summary>
    public static Sprite LoadSpriteFromTileset(string _path, string _tileName, int _index)
    {
        string key = _path + "/" + _tileName + "_" + _index;
        Sprite sprite = FindSprite(key);
        if (sprite != null)
        {
            return sprite;
        }
        Texture2D texture = ISUnityUtils.ReadImage(_path + "/" + _tileName, true);
        if (texture == null)
        {
            return null;
        }
        int size = texture.height;
        if ((_index + 1) * size > texture.width)
        {
            return null;
        }
        sprite = Sprite.Create(texture, new Rect(_index * size, 0f, size, size), new Vector2(0.5f, 0.5f));
        AddSprite(key, sprite);
        return sprite;
    }
}
