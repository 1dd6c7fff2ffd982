/*
 * Static helpers that load assets from Unity's Resources folder by path; CreateObject also
 * instantiates the loaded asset, and the others return it cast to the requested type.
 */
using UnityEngine;

public class GameObjectFactory 
{
	// Instantiates the object loaded from the given resource path
	public static GameObject CreateObject(string path, string theName = null) 
	{
		Object prefab = Resources.Load(path);
		// The as cast yields null if the instance is not a GameObject.
		return Object.Instantiate(prefab) as GameObject;
	}

	public static GameObject GetObject(string path) 
	{
		// Passing the type makes Load only match GameObject assets at that path.
		return Resources.Load(path, typeof(GameObject)) as GameObject;
	}

	public static Texture2D GetTexture(string path) 
	{
		// Returns null when nothing at the path loads as a Texture2D.
		return Resources.Load(path) as Texture2D;
	}

	public static Material GetMaterial(string path) 
	{
		return Resources.Load(path) as Material;
	}
}
