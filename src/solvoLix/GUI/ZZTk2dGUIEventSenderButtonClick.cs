/*
 * Forwards a tk2d button press to the view sender, optionally after a sound effect and an
 * animation. OnInitializeGUIComponent hooks the press to OnGUIEvent and the release to
 * OnReleaseButton. A press either forwards at once with a Highlight state, or starts a coroutine
 * that forwards once the skeleton or clip animation reaches animationEventPosition. If the
 * animation stops before that point, it forwards anyway. Each press leads to exactly one SendEvent
 * call, and a release always sends a Normal state.
 */
using UnityEngine;
using System.Collections;

namespace solvoLix.GUI
{
		[ AddComponentMenu("solvoLix Framework/GUI/Sender/tk2d Event Button Click Sender")]
		public class ZZTk2dGUIEventSenderButtonClick : ZZGUIEventSender {
				/// <summary>
				/// SEのパス
				/// </summary>
				public string buttonClikcSE;
        /// <summary>
        /// UiItemコンポーネント
        /// </summary>
        private tk2dUIItem uiItem = null;
				/// <summary>
				/// アニメーションクリップ
				/// </summary>
				public AnimationClip buttonAnimationClip;
				/// <summary>
				/// アニメーションステート正規化時間
				/// </summary>
				public float animationEventPosition = 0.0f;
                /// <summary>
                /// When set, this animator is used and buttonAnimationClip is ignored.
                /// </summary>
                public ZZGUIModifierSkeletonAnimator skelAnimator = null;
                /// <summary>
                /// Name of the skeleton animation played on press; only read when skelAnimator is
                /// set.
                /// </summary>
                public string animName = null;
				public ZZTk2dGUIEventSenderButtonClick(){
				}
				/// <summary>
				/// Must run before any press, since it subscribes the handlers; it expects a
				/// tk2dUIItem on the same GameObject.
				/// </summary>
				public override void OnInitializeGUIComponent(){
						//tk2dUIItemのコンポーネント取得
            this.uiItem = this.GetComponent<tk2dUIItem>();
            // The event is sent on press-down, not on release.
            this.uiItem.OnDownUIItem += this.OnGUIEvent;
            this.uiItem.OnReleaseUIItem += this.OnReleaseButton;

				}
				//GUIイベントのコールバック
				public override void OnGUIEvent(object _object){
						// An empty or null path plays no sound; the rest of the press handling
						// still runs.
						if (string.IsNullOrEmpty(this.buttonClikcSE) == false){
								solvoLix.Manager.ZZSoundManager.Instance.PlayEffect(buttonClikcSE, false, false, 1f);
						}

                if (this.skelAnimator != null)
                {
                    // The event is sent later by the coroutine, so no Highlight state is sent on
                    // this path.
                    StartCoroutine(SkelAnimEventCheck(_object));
                }
                else if (this.buttonAnimationClip != null)
                {
                    //アニメーションチェック
                    StartCoroutine(AnimationEventCheck(_object));
                }
                else
                {
                    // The receiver is optional, so objects without SetButtonState are unaffected.
                    SendMessage("SetButtonState", solvoLix.Definition.Type.ButtonState.Highlight, SendMessageOptions.DontRequireReceiver);
                    SendEvent(_object);
                }

		    }
        //リリースした時に
        private void OnReleaseButton(object _object)
        {
            // Sent on every release, whichever path the press took.
            SendMessage("SetButtonState", solvoLix.Definition.Type.ButtonState.Normal, SendMessageOptions.DontRequireReceiver);
        }
				/// <summary>
				/// イベント送信
				/// </summary>
				/// <param name="_object">Object.</param>
				private void SendEvent(object _object){
						// The callback argument is cast back to the pressed item, and its
						// GameObject is passed on to the view sender.
						tk2dUIItem uiItem = _object as tk2dUIItem;

						//ViewController生成
						this.viewSender.OnReceiveEvent(uiItem.gameObject);
				}
				//アニメーションイベントチェック
				private IEnumerator AnimationEventCheck(object _object){
						//アニメーションコンポーネントがなければ
					if(this.animation == null){
							//アニメーションコンポーネントを追加
						this.gameObject.AddComponent<Animation>();
						//アニメーションクリップ名称でアニメーションコンポーネントに追加
						this.animation.AddClip(this.buttonAnimationClip, this.buttonAnimationClip.name);
					}
						//再生停止
					this.animation.Stop();
						//再生
					this.animation.Play(this.buttonAnimationClip.name);
						//再生チェック
					AnimationState animState = this.animation[this.buttonAnimationClip.name];
						//再生中かチェック
					while(this.animation.isPlaying){
							//正規化時間が設定時間を越えたら
						if(animState.normalizedTime >= this.animationEventPosition){
								//終了イベントを送信
								this.SendEvent(_object);
								//ループ終了
								yield break;
						}
						//次のフレームまで待機
						yield return new WaitForEndOfFrame();
					}
						//念のため終了時間を越えたら、イベントを送信
					this.SendEvent(_object);
				}
                //スケニメーションイベントチェック
				private IEnumerator SkelAnimEventCheck(object _object){
                    //一回停止
                    this.skelAnimator.Stop();
                    // With animationEventPosition 0.5, the event fires on the first end-of-frame
                    // check at or past half the animation; with 0, it fires on the first check.
                    this.skelAnimator.Play(this.animName, false, 1f);
                    //再生中かチェック
                    while (this.skelAnimator.IsPlaying())
                    {
                        //正規化時間が設定時間を越えたら
                        if (this.skelAnimator.NormalizeTime >= this.animationEventPosition)
                        {
                            //終了イベントを送信
                            this.SendEvent(_object);
                            //ループ終了
                            yield break;
                        }
                        //次のフレームまで待機
                        yield return new WaitForEndOfFrame();
                    }
						//念のため終了時間を越えたら、イベントを送信
					this.SendEvent(_object);
				}
					
		}
}
