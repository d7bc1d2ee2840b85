using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton that caches every object loaded from a Resources path, keyed by that path.
/// </summary>
public class UISpriteManager : MonoBehaviour {
    public static UISpriteManager instance = null;

    /// <summary>
    /// All sprite altas in memory,
    /// The key is the resource path of the atlas, the value is all the sprites of this atlas
    /// </summary>
    private Dictionary<string, UnityEngine.Object[]> UIAltasDic;
    private void Awake()
    {
        if (instance == null)
        {
            // The first instance survives scene loads, and later copies destroy themselves.
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        initData();
    }
    private void initData()
    {
        UIAltasDic = new Dictionary<string, UnityEngine.Object[]>();
    }

	// Use this for initialization
	void Start () {

	}

    /// <summary>
    /// Returns the corresponding color map
    /// _ spriteAtlasPath: the atlas path, the prefix directory Resources / do not write, such as: UIAtlas64 / commonAtlas
    /// </summary>
    public Sprite LoadAtlasSprite(string _spriteAtlasPath, string _spriteName) {

        // Get color map from cache
        Sprite m_atlasSprite = FindSpriteFromBuffer(_spriteAtlasPath, _spriteName);
        //If the color map in the cache is null, use Resource.LoadAll () to get the color map
        if (m_atlasSprite == null)
        {
            // On any miss, the whole path is loaded again and replaces the cached entry. A name
            // that is not in the atlas therefore reloads it on every call and returns null.
            UnityEngine.Object[] _tempAtlasArr = Resources.LoadAll(_spriteAtlasPath);
            UIAltasDic[_spriteAtlasPath] = _tempAtlasArr;
            m_atlasSprite = SpriteFormAtlas(_tempAtlasArr, _spriteName);
        }

        return m_atlasSprite;
    }

    //Look for the corresponding color map from the map cache
    private Sprite FindSpriteFromBuffer(string _spriteAtlasPath, string _spriteName) {

        if (UIAltasDic.ContainsKey(_spriteAtlasPath))
        {
            UnityEngine.Object[] _atlas = UIAltasDic[_spriteAtlasPath];
            return SpriteFormAtlas(_atlas, _spriteName);
        }

        return null;
    }

    //Get from atlas
    private Sprite SpriteFormAtlas(UnityEngine.Object[] _atlas, string _spriteName)
    {

        for (int i = 0; i < _atlas.Length; i++)
        {
            // The type must be exactly Sprite, and names must match exactly, including case. The
            // first match wins.
            if (_atlas[i].GetType() == typeof(Sprite))
            {
                if (_atlas[i].name == _spriteName)
                {
                    return (Sprite)_atlas[i];
                }
            }
        }
        Debug.LogWarning("SpriteName：" + _spriteName + ";not find in atlas");
        return null; 
    }
    // Update is called once per frame
    void Update () {
		
	}
}
