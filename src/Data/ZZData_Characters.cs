/*
 * Character row whose combo string is expanded into a list of Combo entries each time comboList is
 * read.
 */
using System.Collections.Generic;

/// <summary>
/// One combo step: an attack boost factor, defaulting to 1.0, and whether it hits all targets.
/// </summary>
public class Combo
{
	public bool isAllAttack;
	public float attackBoost = 1.0f;
}

[System.Serializable]
public class ZZData_Characters {

	public string name;
	public string description;
	public int attack;
	public string combo;

	public List<Combo> comboList {
		get {

			// A new list is built on every read, so edits to a returned list are not kept.
			List<Combo> clist = new List<Combo>();

			// combo holds comma-separated items of the form boost_flag. For example, "1.5_a,2_s"
			// gives boosts 1.5 and 2.0, with only the first marked isAllAttack.
			string[] comboArray = combo.Split(',');

			foreach(string str in comboArray)
			{
				string[] comboParse = str.Split('_');

				Combo c = new Combo();
				c.attackBoost = float.Parse(comboParse[0]);

				// Only the exact flag "a" sets isAllAttack; an item without an underscore throws
				// on comboParse[1].
				if(string.Equals(comboParse[1],"a")){
					c.isAllAttack = true;
				}else{
					c.isAllAttack = false;
				}

				clist.Add(c);
			}

			return clist;
		}
	}
}
