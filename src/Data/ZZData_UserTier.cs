/*
 * Plain serializable tier row with class name, type and value, plus two reward slots whose values
 * are stored as ints.
 */
using System;

[System.Serializable]
public class ZZData_UserTier {

	public string className;
	public string classType;
	public int classValue;
	public string rwd01_type;
	public string rwd01_name;
	public int rwd01_value;
	public string rwd02_type;
	public string rwd02_name;
	public int rwd02_value;	
}
