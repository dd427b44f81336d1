/*
 * Draws a string as a row of sprites, one per character, looking up each character in textInfos to
 * get a sprite name and an optional fixed width. A pool of sprite objects is built in Awake, and
 * UpdateSpriteNumber grows it whenever the text is longer than the pool. The pool never shrinks,
 * and extra sprites are hidden. For the Center and Right anchors, a first pass measures the row to
 * set the starting x offset. A second pass then activates and places each sprite from left to
 * right.
 */
using System.Collections;
using solvoLix.GUI;
using solvoLix.View;
using UnityEngine;
using System.Collections.Generic;
using solvoLix.Manager;

public class ZZVRP_TextSprite : ZZViewReceiverPanel 
{
    public enum Anchor
    {
        Left,
        Center,
        Right,
    }

    [System.Serializable]
    public class SpriteTextInfo
    {
        public string spriteName;
        /// <summary>
        /// Compared with a one-character string, so an entry matches only if map is exactly one
        /// character.
        /// </summary>
        public string map;
        /// <summary>
        /// Zero means the sprite's measured Bound.x is used as the width; any other value replaces
        /// it.
        /// </summary>
        public float customWidth;
    }

    public GameObject spritePrefab;
    public int chrPad;
    public Anchor anchor;
    public List<SpriteTextInfo> textInfos = new List<SpriteTextInfo> ();

    /// <summary>
    /// Only the starting pool size; UpdateSpriteNumber adds more sprites when a longer text
    /// arrives.
    /// </summary>
    public int cachedTextSprite = 10;
    private List<ZZGUIModifierSprite> textSprites = new List<ZZGUIModifierSprite>();

    void Awake()
    {
        for(int i =0 ;i < cachedTextSprite ;i++)
        {
            GameObject go = Instantiate(spritePrefab) as GameObject;
            textSprites.Add(go.GetComponentInChildren<ZZGUIModifierSprite>());
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Sprite i always shows character i. A character with no textInfos entry leaves its sprite
    /// hidden and adds no width, so the characters after it close up without a gap.
    /// </summary>
    public void UpdateSpriteNumber(string _textStr)
    {
        int length = _textStr.Length;
        // Grows the pool so every character index has a sprite at the same index.
        if (textSprites.Count < length)
        {
            for (int i = textSprites.Count; i < length; i++)
            {
                GameObject go = Instantiate(spritePrefab) as GameObject;
                textSprites.Add(go.GetComponentInChildren<ZZGUIModifierSprite>());
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.SetActive(false);
            }
        }

        // Starting x offset; it stays 0 for Left, so the first sprite sits at the origin.
        float total = 0;
        if (anchor == Anchor.Center)
        {
            float totalWidth = 0;
            for (int i = 0; i < length; i++)
            { 
                char chr = _textStr[i];
                string letter = chr.ToString();
                int infoIndex = textInfos.FindIndex(item => item.map == letter);
                if (infoIndex == -1)
                    continue;

                // The name is set before Bound is read, so the measured width belongs to this
                // character's sprite.
                textSprites[i].SpriteName = textInfos[infoIndex].spriteName;
                float width = textSprites[i].Bound.x;
                if (textInfos[infoIndex].customWidth != 0)
                    width = textInfos[infoIndex].customWidth;

                // No need to add the first index width
                // because it is always at the (0,0,0) position
                if (i != 0)
                    totalWidth += width;
            }

            // Example: two mapped characters each 20 wide give totalWidth 20, because the first is
            // not counted. Total is then -10, and the sprites land at -10 and 10, centred on the
            // origin.
            total = -(totalWidth / 2);
        }
        else if (anchor == Anchor.Right)
        {
            float totalWidth = 0;
            for (int i = 0; i < length; i++)
            {
                char chr = _textStr[i];
                string letter = chr.ToString();
                int infoIndex = textInfos.FindIndex(item => item.map == letter);
                if (infoIndex == -1)
                    continue;

                textSprites[i].SpriteName = textInfos[infoIndex].spriteName;
                float width = textSprites[i].Bound.x;
                if (textInfos[infoIndex].customWidth != 0)
                    width = textInfos[infoIndex].customWidth;

                // No need to add the first index width
                // because it is always at the (0,0,0) position
                if (i != 0)
                    totalWidth += width;
            }

            // With the same two 20-wide characters, total is -20, placing them at -20 and 0, so
            // the last character ends at the origin.
            total = -totalWidth;
        }
        
        // Walks the whole pool rather than only the text, so sprites left over from a longer
        // earlier string are hidden.
        for (int i = 0; i < textSprites.Count; i++)
        {
            if (length <= i)
            {
                textSprites[i].gameObject.SetActive(false);
                continue;
            }

            string chr = _textStr[i].ToString();
            int index = textInfos.FindIndex(item => item.map == chr);

            if (index == -1)
            {
                textSprites[i].gameObject.SetActive(false);
                continue;
            }

            textSprites[i].gameObject.SetActive(true);
            textSprites[i].SpriteName = textInfos[index].spriteName;
            float width = textSprites[i].Bound.x;
            if (textInfos[index].customWidth != 0)
                width = textInfos[index].customWidth;

            // No need to add the first index width
            // because it is always at the (0,0,0) position
            if (i != 0)
            {
                // Each sprite advances by its own width, so its x is the start offset plus the
                // widths of the mapped characters after index 0 up to i. This matches what the
                // measuring passes summed.
                textSprites[i].transform.localPosition = new Vector3(total + width, 0, 0);
                total += width;
            }
            else
            {
                textSprites[i].transform.localPosition = new Vector3(total, 0, 0);
            }
        }
    }

    public void UpdateSpriteNumber(Hashtable _parameter)
    {
        // The as cast yields null if the key is missing or holds something other than a string.
        string text = _parameter["text"] as string;
        UpdateSpriteNumber(text);
    }
}
