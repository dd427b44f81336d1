/*
 * One board row of fourteen cells, x1 to x14. Each cell is a string that is empty, a gimmick
 * letter code, a plain number or a JSON object. The indexer turns a zero-based column into a tile
 * number, parsing JSON cells once and caching them in tileProperties. GetTileProp, SetTileProp and
 * SetTileNumber read or rewrite a cell's JSON and keep that cache in step. All column access uses
 * reflection on "x" plus index+1, so valid indices are 0 to 13.
 */
using System.Collections.Generic;
using System;

using solvoLix.Network;

[System.Serializable]
public class ZZData_Stages {

	public string options;
	public string x1;
	public string x2;
	public string x3;
	public string x4;
	public string x5;
	public string x6;
	public string x7;
	public string x8;
	public string x9;
	public string x10;
	public string x11;
	public string x12;
	public string x13;
	public string x14;
	
	public int themeIndex;
	
	/// <summary>
	/// Per-cell cache of parsed JSON, indexed like the columns from 0 to 13. A null slot means the
	/// cell is not parsed yet or is not JSON.
	/// </summary>
	public Dictionary<string,object>[] tileProperties = new Dictionary<string,object>[14];
		
	public int this[int _index]
	{
		get{
			
			// Column 0 reads x1 and column 13 reads x14; any other index names no field and
			// throws.
			string fieldName = "x" + (_index+1).ToString();
			
			Type myType = GetType();
			string value = (string)myType.GetField(fieldName).GetValue(this);

			if(string.IsNullOrEmpty(value))
			{
				// Null or empty cells report ZZDP_Stage.EmptyTile.
				return ZZDP_Stage.EmptyTile;
			}
			else
			{
				// A JSON cell is parsed once, cached, and reports its "type" entry; the unboxing
				// cast needs that entry stored as an int.
				if(value.Contains("{")){

					Dictionary<string,object> tileProp = tileProperties[_index];

					if(tileProperties[_index] == null)
					{
						tileProp = ZZJsonProtocol.ToJsonObject(value);
						tileProperties[_index] = tileProp;
					}
		
					return (int)tileProp["type"];
				}

					if(!string.IsNullOrEmpty(value))
					{

				// Letter codes map to gimmick tiles by exact, case-sensitive match.
				if(string.Equals(value,"w"))
				{
					return (int)GimmickTiles.Wall;
				}

				if(string.Equals(value,"k"))
				{
					return (int)GimmickTiles.Key;
				}

				if(string.Equals(value,"v"))
				{
					return (int)GimmickTiles.VanishingWall;
				}

				if(string.Equals(value,"kr"))
				{
					return (int)GimmickTiles.KeyRed;
				}

				if(string.Equals(value,"kg"))
				{
					return (int)GimmickTiles.KeyGreen;
				}

				if(string.Equals(value,"kb"))
				{
					return (int)GimmickTiles.KeyBlue;
				}
				
				if(string.Equals(value,"x"))
				{
					return (int)GimmickTiles.Xenocide;
				}

					}

					// Any other text must be a plain integer, so "3" returns 3; non-numeric text
					// throws FormatException.
					return int.Parse(value);
				}
			}			
	}
	
	/// <summary>
	/// Returns the raw cell text, JSON included, for the zero-based column.
	/// </summary>
	public string GetTilePropString(int _x){
		
		string fieldName = "x" + (_x+1).ToString();
		
		Type myType = GetType();
		string value = (string)myType.GetField(fieldName).GetValue(this);
		
		return value;
	}
	
	public Dictionary<string,object> GetTileProp(int _x){
		
		string fieldName = "x" + (_x+1).ToString();

		Type myType = GetType();
		string value = (string)myType.GetField(fieldName).GetValue(this);

		if(string.IsNullOrEmpty(value)){
			
			return null;
		}else{
			
			// Plain numbers and letter codes carry no properties, so they yield null.
			if(!value.Contains("{")){
				
				return null;
			}
			
			// Uses the cached dictionary when present; otherwise it parses the text without
			// storing the result in tileProperties.
			Dictionary<string,object> tileProp = tileProperties[_x];
			
			if(tileProp == null)
			{
				tileProp = ZZJsonProtocol.ToJsonObject(value);
			}
			
			return tileProp;
			
		}			
	}
	
	public void SetTileProp(int _x, Dictionary<string,object> _tileProp){
		
		string fieldName = "x" + (_x+1).ToString();
		
		Type myType = GetType();
		
		// A null dictionary clears both the cell text and its cache slot, after which the indexer
		// reports EmptyTile.
		if(_tileProp == null) {
			
			myType.GetField(fieldName).SetValue(this, null);
			tileProperties[_x] = null;
			return;
		}
		
		// Serializes the dictionary into the field, then rebuilds the cache from that stored text
		// rather than taking the caller's dictionary.
		string value = ZZJsonProtocol.ToString(_tileProp);
		
		myType.GetField(fieldName).SetValue(this, value);
		tileProperties[_x] = ZZJsonProtocol.ToJsonObject(value);
	}
	

	/// <summary>
	/// Only JSON cells change; empty and non-JSON cells are left untouched.
	/// </summary>
	public void SetTileNumber(int _x, int _tileNumber){
		
		string fieldName = "x" + (_x+1).ToString();
		
		Type myType = GetType();
		string value = (string)myType.GetField(fieldName).GetValue(this);
		
		if(string.IsNullOrEmpty(value))
		{
			return;
		}
		else
		{	
			if(value.Contains("{") == false){
				
				return;
			}
			
			Dictionary<string,object> tileProp = ZZJsonProtocol.ToJsonObject(value);
			
			// Adding the key when absent and then assigning it sets tileNumber whether or not the
			// entry already existed.
			if(tileProp.ContainsKey("tileNumber") == false){
				
				tileProp.Add("tileNumber",_tileNumber);
			}
			
			tileProp["tileNumber"] = _tileNumber;

			string newValue = ZZJsonProtocol.ToString(tileProp);
			
			// Writes the updated JSON back to the field and stores the same dictionary in the
			// cache.
			myType.GetField(fieldName).SetValue(this, newValue);			
			tileProperties[_x] = tileProp;
		}	
	}
	
	public ZZData_Stages ToClone(){
		
		ZZData_Stages clone = new ZZData_Stages();
		
		clone.options = options;
		clone.themeIndex = themeIndex;
		
		clone.x1 = x1;
		clone.x2 = x2;
		clone.x3 = x3;
		clone.x4 = x4;
		clone.x5 = x5;
		clone.x6 = x6;
		clone.x7 = x7;
		clone.x8 = x8;
		clone.x9 = x9;
		clone.x10 = x10;
		clone.x11 = x11;
		clone.x12 = x12;
		clone.x13 = x13;
		clone.x14 = x14;
		
		// Array.Clone is shallow: the clone gets its own array but shares any cached dictionaries
		// with this row.
		clone.tileProperties = (Dictionary<string,object>[])tileProperties.Clone();
		
		return clone;
	}
}
