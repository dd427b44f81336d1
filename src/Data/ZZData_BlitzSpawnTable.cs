/*
 * One spawn row of a blitz wave: the wave, time, monster name and count. Two properties turn the
 * raw color and location strings into board values.
 */
using solvoLix.Definition.Type;
using UnityEngine;

[System.Serializable]
public class ZZData_BlitzSpawnTable {

	public int wave;

	public float time;

	public string name;

	public int count;

	public string colorValue;

	public string locationValue;

	public int levelAdjust;

	public BaseTiles color {
		get {
			if(string.IsNullOrEmpty(colorValue))
			{
				// Random.Range with ints excludes the upper bound, so rand is 0 or 1. An empty
				// color therefore yields NeutralEnemy or the enum member right after it.
				int rand = Random.Range(0, 2);

				return BaseTiles.NeutralEnemy + rand;
			}

			// Only the exact, case-sensitive codes R, G and B pick a colored enemy; any other text
			// falls back to NeutralEnemy.
			if(string.Equals(colorValue, "R")) return BaseTiles.RedEnemy;

			if(string.Equals(colorValue, "G")) return BaseTiles.GreenEnemy;

			if(string.Equals(colorValue, "B")) return BaseTiles.BlueEnemy;

			return BaseTiles.NeutralEnemy;
		}
	}

	public Point2D location {
		get {

			if(string.IsNullOrEmpty(locationValue))
			{
				// (-1, -1) marks a missing or unreadable location.
				return new Point2D(-1, -1);
			}

			// Expects "x,y", so "3,5" gives Point2D(3, 5); a bad number or a missing comma lands
			// in the catch.
			string[] temp = locationValue.Split(',');

			try{
				return new Point2D (int.Parse (temp [0]), int.Parse (temp [1]));
			}catch {

				Debug.Log("Exception on location string parse for: " + name);

				return new Point2D (-1, -1);
			}
		}
	}
}
