using UnityEngine;
using solvoLix.GUI;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class ZZTweener
{
	public static Tweener AlphaTo( ZZGUIModifierAlpha _alpha, float _duration, float _value, float _delay = 0.0f )
	{
		TweenParms parms = new TweenParms().Prop( "Alpha", _value ).Ease( EaseType.Linear ).Delay( _delay );
		return HOTween.To( _alpha, _duration, parms );
	}

	public static Tweener MoveTo( Transform _tm, float _duration, Vector3 _value, float _delay = 0.0f, bool _isRelative = false,
								EaseType _easeType = EaseType.Linear, int _loops = 0, LoopType _loopType = LoopType.Yoyo
				, GameObject _receiveObj = null, string _messageName = "" )
	{
		Tweener tw;
		if( _loops != 0 )
		{
			if( _receiveObj == null )
			{
				tw = HOTween.To( _tm, _duration, new TweenParms().Prop( "localPosition", _value, _isRelative )
				                				  .Ease( _easeType ).Delay( _delay ).Loops( _loops, _loopType ) );
			}
			else
			{
				tw = HOTween.To( _tm, _duration, new TweenParms().Prop( "localPosition", _value, _isRelative )
				                				  .Ease( _easeType ).Delay( _delay ).Loops( _loops, _loopType )
				                				  .OnComplete( _receiveObj, _messageName ) );
			}
		}
		else
		{
			if( _receiveObj == null )
			{
				tw = HOTween.To( _tm, _duration, new TweenParms().Prop( "localPosition", _value, _isRelative )
				                                                  .Ease( _easeType ).Delay( _delay ) );
			}
			else
			{
				tw = HOTween.To( _tm, _duration, new TweenParms().Prop( "localPosition", _value, _isRelative )
				                                                  .Ease( _easeType ).Delay( _delay )
				                                                  .OnComplete( _receiveObj, _messageName ) );
			}
		}
		return tw;
	}

	public static Tweener ScaleTo( Transform _tm, float _duration, Vector3 _value, float _delay = 0.0f, bool _isRelative = false,
								EaseType _easeType = EaseType.Linear, int _loops = 0, LoopType _loopType = LoopType.Yoyo )
	{
		Tweener tw;
		if( _loops != 0 )
		{
			tw = HOTween.To( _tm, _duration, new TweenParms().Prop( "localScale", _value, _isRelative )
			                 				 .Ease( _easeType ).Delay( _delay ).Loops( _loops, _loopType ) );
		}
		else
		{
			tw = HOTween.To( _tm, _duration, new TweenParms().Prop( "localScale", _value, _isRelative )
			                 				 .Ease( _easeType ).Delay( _delay ) );
		}
		return tw;
	}

	public static Tweener ValueTo( Object _target, string _valueName, float _to, float _duration, TweenDelegate.TweenCallback _onUpdate )
	{
		TweenParms tp = new TweenParms().Prop( _valueName, _to ).OnUpdate( _onUpdate );
		return HOTween.To( _target, _duration, tp );
	}

	public static void ValueTo( GameObject _target, float _from, float _to, float _duration, string _onUpdate, float _delay = 0.0f )
	{
		iTween.ValueTo( _target, iTween.Hash( "from", _from, "to", _to, "time", _duration, "onupdate", _onUpdate, "delay", _delay ) );
	}
}
