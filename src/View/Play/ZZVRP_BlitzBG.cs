/*
 * Scrolls the Blitz background upward and turns the moon panel over the stage time. When the stage
 * clock gains time, it steps both back and re-times them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.Utility;
using solvoLix.View;

public class ZZVRP_BlitzBG : ZZViewReceiverPanel
{
	private Tweener twnMoon = null;
	private Tweener twnBG = null;
	/// <summary>
	/// Set by ShowBG. UpdateBlitzTimeUp divides by it and kills both tweens, so ShowBG must run
	/// first.
	/// </summary>
	private float stageTime;

	public override List<solvoLix.Definition.Type.ViewReceiverMessageInformation> MessageInformations
	{
		get
		{
			if (messageInformations.Count <= 0)
			{
				messageInformations.Add(new solvoLix.Definition.Type.ViewReceiverMessageInformation("UpdateBlitzTimeUp", "UpdateBlitzTimeUp"));
			}

			return messageInformations;
		}
	}

	public void ShowBG(Hashtable _parameter)
	{
		stageTime = GameDefine.StageTime;
		ShowBGAnimation(_parameter);
	}

	void ShowBGAnimation(Hashtable _parameter)
	{
		twnMoon = HOTween.To(guiObjects["Panel - Moon"].transform, stageTime, new TweenParms().Prop("localRotation", UnityEngine.Quaternion.Euler(0.0f, 0.0f, 60.0f)).Ease(EaseType.Linear));
		twnBG = HOTween.To(guiObjects["Sprite - BG"].transform, stageTime, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(0.0f, 2880.0f, 0.0f)).Ease(EaseType.Linear));
	}

	public void StopBGMove(Hashtable _parameter)
	{
		if(twnMoon != null)
			twnMoon.Kill();
		if(twnBG != null)
			twnBG.Kill();
	}

	public void UpdateBlitzTimeUp(Hashtable _parameter)
	{
		float currentTime = (float)_parameter["currentTime"];
		float prevTime = (float)_parameter["prevTime"];
		// gapTime is the time added. With stageTime 60 and a 6 s gap, angleRate is 50 / 60 × 6 = 5
		// degrees and bgRate is 2880 / 60 × 6 = 288 units.
		float gapTime = currentTime - prevTime;

		twnMoon.Kill();
		twnBG.Kill();

		float angleRate = 50.0f / stageTime * gapTime;
		float bgRate = 2880.0f / stageTime * gapTime;

		float rotation = guiObjects["Panel - Moon"].transform.localEulerAngles.z - angleRate;
		// The moon turns back by angleRate relative to its current angle over 0.2 s, or is set to
		// 0 when that step would reach or pass zero.
		if(rotation > 0)
			HOTween.To(guiObjects["Panel - Moon"].transform, 0.2f, "localRotation", new UnityEngine.Vector3(0.0f, 0.0f, -angleRate), true);
		else
		{
			HOTween.To(guiObjects["Panel - Moon"].transform, 0.2f, new TweenParms().Prop("localRotation", UnityEngine.Quaternion.Euler(0.0f, 0.0f, 0.0f)).Ease(EaseType.Linear));
		}

		float position = guiObjects["Sprite - BG"].transform.localPosition.y - bgRate;
		// The background steps back only while the result stays above 480; otherwise it stays
		// where it is.
		if(position > 480f)
			HOTween.To(guiObjects["Sprite - BG"].transform, 0.2f, "localPosition", new UnityEngine.Vector3(0.0f, -bgRate, 0.0f), true);

		// The restarted tweens aim at the same end values but run over currentTime, after a 0.8 s
		// delay that lets the 0.2 s step-back finish first.
		twnMoon = HOTween.To(guiObjects["Panel - Moon"].transform, currentTime, new TweenParms().Prop("localRotation", UnityEngine.Quaternion.Euler(0.0f, 0.0f, 60.0f)).Delay(0.8f).Ease(EaseType.Linear));
		twnBG = HOTween.To(guiObjects["Sprite - BG"].transform, currentTime, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(0.0f, 2880.0f, 0.0f)).Delay(0.8f).Ease(EaseType.Linear));
	}
}
