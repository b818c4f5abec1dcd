using UnityEngine;

/// <summary>
/// Serializable so arrays or lists of it on a component can be edited in the Unity inspector; the
/// same holds for the classes below.
/// </summary>
[System.Serializable]
public class winCharacter
{
	//NOTE: character's game object
	[Tooltip("character's object")]
	public character character;
	//NOTE: if user already has that character
	[Tooltip("user already opened character")]
	public bool isAlreadyOpened;

	public winCharacter(character character , bool isAlreadyOpened)
	{
		this.character = character;
		this.isAlreadyOpened = isAlreadyOpened;
	}
}

[System.Serializable]
public class map
{
	//NOTE: map's name
	[Tooltip("map's name")]
	public string name;
	//NOTE: if map is available to use or not
	[Tooltip("if is available")]
	public bool opened;
	//NOTE: map's price during purchase
	[Tooltip("map's price")]
	public float price;
}

[System.Serializable]
public class health
{
	//NOTE: health ui object
	[Tooltip("health object")]
	public GameObject canvas;
	//NOTE: health's sprites
	[Tooltip("health's sprites")]
	public Sprite[] sprites;
}

[System.Serializable]
public class tresure
{
	//NOTE: tresure's name
	[Tooltip("tresure's name")]
	public string name;
	//NOTE: tresure's price during purchase
	[Tooltip("tresure's price")]
	public float price;
	//NOTE: tresure's sprite
	[Tooltip("tresure's sprite")]
	public Sprite sprite;
	//NOTE: tresure's dimension
	[Tooltip("tresure's sprite")]
	public float dimension;
}
