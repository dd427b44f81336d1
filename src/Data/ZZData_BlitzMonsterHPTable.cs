/*
 * One row of per-monster HP values, with ten enemy and ten boss columns, read by field name
 * through reflection.
 */
using System;

[System.Serializable]
public class ZZData_BlitzMonsterHPTable
{
	public int enemy01;
	public int enemy02;
	public int enemy03;
	public int enemy04;
	public int enemy05;
	public int enemy06;
	public int enemy07;
	public int enemy08;
	public int enemy09;
	public int enemy10;
	public int boss01;
	public int boss02;
	public int boss03;
	public int boss04;
	public int boss05;
	public int boss06;
	public int boss07;
	public int boss08;
	public int boss09;
	public int boss10;

	/// <summary>
	/// Looks up the public field whose name equals _name (for example "boss03") and unboxes it. A
	/// name that matches no field makes GetField return null, so the call throws.
	/// </summary>
	public int GetMonsterHP(string _name){
		Type myType = GetType();
		int value = (int)myType.GetField(_name).GetValue(this);
		return value;
	}
}
