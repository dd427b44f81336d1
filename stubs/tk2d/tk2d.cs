// Stand-in for 2D Toolkit (tk2d): its UI item and scrollable area events, sprite-from-texture and UI manager, holding what is set.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	// A touch on the button, as the host's input gives it: down, then release.
	public void Press()
	{
		OnDownUIItem?.Invoke(this);
		OnReleaseUIItem?.Invoke(this);
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;
	public float VisibleAreaLength;
	public event Action<tk2dUIScrollableArea> OnScroll;
}

public class tk2dSpriteFromTexture : MonoBehaviour
{
	public object spriteCollectionSize;
	public object anchor;
	public Texture texture;

	public void Create(object _spriteCollectionSize, Texture _texture, object _anchor) { texture = _texture; }
}

public class tk2dUIManager
{
	public static readonly tk2dUIManager Instance = new tk2dUIManager();
	public bool InputEnabled = true;
}
