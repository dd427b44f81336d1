/*
 * Exposes a Unity TextMesh through the label-modifier properties. Each accessor first calls
 * GetGUIComponent, which finds and caches the TextMesh on first use. The accessor then reads or
 * writes text, color or characterSize on that TextMesh.
 */
using UnityEngine;

namespace solvoLix.GUI
{
/**
 * GUI Control
 */
[AddComponentMenu("solvoLix Framework/GUI/Modifier/tk2d Unity Label Modifier")]
[RequireComponent(typeof(TextMesh))]
public class ZZTk2dGUIModifierUnityLabel : ZZGUIModifierLabel
{
	///////////////////////////////////////////////////////////////////////
	//! Member Field
	///////////////////////////////////////////////////////////////////////
	TextMesh	label;

	///////////////////////////////////////////////////////////////////////
	//! Getter/Setter
	///////////////////////////////////////////////////////////////////////
	public override string Text{
		get{
			GetGUIComponent();
			return label.text;
		}
		set{
			GetGUIComponent();
			label.text = value;
		}
	}

	public override Color Color{
		get{
			GetGUIComponent();
			return label.color;
		}
		set{
			GetGUIComponent();
			label.color = value;
		}
	}
	public override Color ShadowColor{
		get{
			GetGUIComponent();
			return label.color;
		}
		set{
			GetGUIComponent();
		}
	}
	public override Color OutlineColor{
		get{
			GetGUIComponent();
			return label.color;
		}
		set{
			GetGUIComponent();
		}
	}
	public override float Alpha{
		get{
			GetGUIComponent();
			return label.color.a;
		}
		// Color is a struct, so the alpha is changed on a local copy and the whole color is
		// written back; assigning label.color.a directly would not compile.
		set{
			GetGUIComponent();
			Color	color;
			color = label.color;
			color.a = value;
			label.color = color;
		}
	}
	/// <summary>
	/// TextMesh has a single characterSize, so the getter repeats it on all three axes (a
	/// characterSize of 0.5 gives (0.5, 0.5, 0.5)) and the setter uses only x.
	/// </summary>
	public override Vector3 Size{
		get{
			GetGUIComponent();
			return new Vector3(label.characterSize, label.characterSize, label.characterSize);
		}
		set{
			GetGUIComponent();
			label.characterSize = value.x;
		}
	}
	public override int MaxCharacter{
		get{
			GetGUIComponent();
			return 0;
		}
		set{
			GetGUIComponent();
		}
	}

	///////////////////////////////////////////////////////////////////////
	//! Method
	///////////////////////////////////////////////////////////////////////
	/*!
	 Get GUI Component
	*/
	void GetGUIComponent()
	{
		// The lookup result is cached, so later calls skip GetComponent; while no TextMesh is
		// attached, every call searches again and logs an error.
		if(label == null){
			label	= GetComponent<TextMesh>();
			if(label == null){
				Debug.LogError("has not TextMesh.");
			}
		}
	}
	
}

}
