/*
 * Counts up the Blitz clear results by tweening the public currentHp field. On every update it
 * redraws the labels and the HP bar from that field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.View;
using UnityEngine;

public class ZZVRP_BlitzGameClear : ZZViewReceiverPanel
{
	/// <summary>
	/// HOTween animates this field by its name, and every label and the bar are derived from it and
	/// maxHp.
	/// </summary>
	public int currentHp = 0;
	public int maxHp = 10;

	public override List<solvoLix.Definition.Type.ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if (messageInformations.Count <= 0)
			{
			}

			return messageInformations;
		}
	}

	public void UpdateBlitzGameClear(Hashtable _parameter)
    {
		// This is fixed starting text; the first tween update replaces the HP and gained-points
		// labels.
		labels["Label - HP_Value"].Text = "5";
		labels["Label - LevelValue"].Text = "1";
		progressBars["ProgressBar - HP"].Value = 1.0f;
		labels["Label - GetRankPointValue"].Text = "0";
		labels["Label - RankPointValue"].Text = "0";

		StartCoroutine(UpdateBlitzGameClearAnim(_parameter));
			
	}
	IEnumerator UpdateBlitzGameClearAnim(Hashtable _parameter)
	{
		// With maxHp 10, when currentHp reaches 4 the HP label shows 6, gained points show 4 and
		// the bar sits at 0.6.
		HOTween.To(this, 1.0f, new TweenParms().Prop("currentHp", maxHp).Loops(1)
			.OnUpdate(()=> 
				{
					labels["Label - HP_Value"].Text = (maxHp - currentHp).ToString();
					labels["Label - GetRankPointValue"].Text = currentHp.ToString();
					progressBars["ProgressBar - HP"].Value = 1.0f - (float)currentHp / (float)maxHp;
				}));

		// Waits 0.1 s past the first 1 s tween, then counts back: gained points fall to 0 while
		// rank points rise to maxHp.
		yield return new UnityEngine.WaitForSeconds(1.1f);

		HOTween.To(this, 1.0f, new TweenParms().Prop("currentHp", 0).Loops(1)
			.OnUpdate(()=> 
				{
					labels["Label - GetRankPointValue"].Text = currentHp.ToString();
					labels["Label - RankPointValue"].Text = (maxHp -currentHp).ToString();
				}));
	}
}
