/*
 * Serializable record of one skin's name, cost, default unlock and sprite.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSkin
{
	public string skin;
	public int cost;
	public bool defaultUnlocked;
	public Sprite image;
}
