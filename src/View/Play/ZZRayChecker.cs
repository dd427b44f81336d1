using UnityEngine;
using System.Collections;

public class ZZRayChecker : MonoBehaviour
{
	#region MEMBER
	private Hashtable	parameter;
	#endregion
	
	#region MEMBER_METHOD
	/// <summary>
	/// Sets the button parameter.
	/// </summary>
	/// <param name='_parameter'>
	/// parameter.<br/>
	/// </param>
	public void SetButtonParameter(Hashtable _parameter)
	{
		parameter = _parameter;
	}
	public Hashtable GetButtonParameter()
	{
		return parameter;
	}
	#endregion
	
	public string message = string.Empty;
}
