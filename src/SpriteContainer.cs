/*
 * Holds an inspector list of sprites and returns one by name or by index.
 */
using UnityEngine;

public class SpriteContainer : MonoBehaviour
{

	public Sprite[] sprites;

	public Sprite Get(string key)
	{
		// Gives the first sprite with exactly that name, or null when none matches.
		return System.Array.Find(sprites,spr => spr.name == key);
	}

	public Sprite GetAsIndex(int index)
	{
		return sprites[index];
	}
}
