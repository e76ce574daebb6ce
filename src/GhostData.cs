/*
 * Holds one recorded ghost run (score, x positions per ocean, bottle and enemy flags, user name)
 * and turns the saved string forms of those lists back into lists. Positions use '|' between
 * oceans and ',' between integers, and flags use one character each.
 */
using System.Collections.Generic;

public class GhostData
{
	public float score;
	public List<List<int>> ghostPositions;
	public List<bool> collectedBottles;
	public List<bool> hitEnemies;
	public string userName;

	public GhostData() {
	}

	/// <summary>
	/// Example: "1,2,|3" splits on '|' into "1,2," and "3", giving [[1,2],[3]] because empty pieces
	/// are skipped. An empty input still yields one empty inner list, and a non-numeric piece makes
	/// int.Parse throw.
	/// </summary>
	public static List<List<int>> ParsePositions(string positionsString) {
		List<List<int>> positions = new List<List<int>>();
		string[] indivPositions = positionsString.Split('|');
		for (int o = 0; o < indivPositions.Length; ++o) {
			positions.Add(new List<int>());
			string[] points = indivPositions[o].Split(',');
			for (int i = 0; i < points.Length; ++i) {
				if (points[i] != string.Empty)
				{
					UnityEngine.Debug.Log("Please parse: " + points[i]);
					positions[o].Add(int.Parse(points[i]));
				}
			}
		}
		return positions;
	}
	
	/// <summary>
	/// Only '1' maps to true; any other character maps to false.
	/// </summary>
	public static List<bool> ParseBottles(string bottlesString) {
		List<bool> bottles = new List<bool>();
		for (int i = 0; i < bottlesString.Length; ++i) {
			bottles.Add(bottlesString[i] == '1');
		}
		return bottles;
	}
	
	/// <summary>
	/// Same rule as ParseBottles: one flag per character, true only for '1'.
	/// </summary>
	public static List<bool> ParseEnemies(string enemiesString) {
		List<bool> enemies = new List<bool>();
		for (int i = 0; i < enemiesString.Length; ++i) {
			enemies.Add(enemiesString[i] == '1');
		}
		return enemies;
	}
}
