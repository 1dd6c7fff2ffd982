using UnityEngine;

public class GameObjectFactory 
{
	// Instantiates the object loaded from the given resource path
	public static GameObject CreateObject(string path, string theName = null) 
	{
		Object prefab = Resources.Load(path);
		GameObject clone = Object.Instantiate(prefab) as GameObject;
		return clone;
	}

	public static GameObject GetObject(string path) 
	{
		GameObject play = Resources.Load(path, typeof(GameObject)) as GameObject;
		return play;
	}

	public static Texture2D GetTexture(string path) 
	{
		Texture2D tex = Resources.Load(path) as Texture2D;
		return tex;
	}

	public static Material GetMaterial(string path) 
	{
		Material mat = Resources.Load(path) as Material;
		return mat;
	}
}
