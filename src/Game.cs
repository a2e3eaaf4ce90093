/*
 * Serializable game state pairing a static current instance with a grid.
 */
using UnityEngine;

[System.Serializable]
public class Game
{
	public static Game current;
	public Grid grid;

	public Game()
	{
	}
}
