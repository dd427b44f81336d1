using System.Collections.Generic;
using UnityEngine;
using solvoLix.Definition.Type;
using solvoLix.GUI;
using solvoLix.Scene;

namespace solvoLix.View
{
	// 뷰 리시버: 자식 오브젝트와 그 GUI 컴포넌트를 이름으로 모으고, 씬에 등록되어 뷰 메시지를 받는다
	public class ZZViewReceiverPanel : MonoBehaviour
	{
		public Dictionary<string, GameObject> guiObjects = new Dictionary<string, GameObject>();
		public Dictionary<string, ZZGUIModifierLabel> labels = new Dictionary<string, ZZGUIModifierLabel>();
		public Dictionary<string, ZZGUIModifierSprite> sprites = new Dictionary<string, ZZGUIModifierSprite>();
		public Dictionary<string, ZZGUIModifierSkeletonAnimator> skelAnimators = new Dictionary<string, ZZGUIModifierSkeletonAnimator>();
		public Dictionary<string, ZZGUIModifierSpriteAnimator> spriteAnimators = new Dictionary<string, ZZGUIModifierSpriteAnimator>();
		public Dictionary<string, ZZGUIModifierScrollList> scrollLists = new Dictionary<string, ZZGUIModifierScrollList>();
		public Dictionary<string, ZZGUIModifierProgressBar> progressBars = new Dictionary<string, ZZGUIModifierProgressBar>();
		public Dictionary<string, ZZGUIModifierSliderBar> sliderBars = new Dictionary<string, ZZGUIModifierSliderBar>();
		public Dictionary<string, ZZGUIModifierAlpha> alphas = new Dictionary<string, ZZGUIModifierAlpha>();
		protected List<ViewReceiverMessageInformation> messageInformations = new List<ViewReceiverMessageInformation>();

		public virtual List<ViewReceiverMessageInformation> MessageInformations
		{
			get { return messageInformations; }
		}

		// 가까운 자식부터 이름으로 모은다 (같은 이름은 먼저 찾은 것)
		protected virtual void Awake()
		{
			Queue<Transform> queue = new Queue<Transform>();
			queue.Enqueue(transform);
			while (queue.Count > 0)
				foreach (Transform child in queue.Dequeue())
				{
					GameObject go = child.gameObject;
					if (!guiObjects.ContainsKey(go.name))
					{
						guiObjects[go.name] = go;
						Add(labels, go);
						Add(sprites, go);
						Add(skelAnimators, go);
						Add(spriteAnimators, go);
						Add(scrollLists, go);
						Add(progressBars, go);
						Add(sliderBars, go);
						Add(alphas, go);
					}
					queue.Enqueue(child);
				}
			ZZScene.AddViewReceiver(this);
		}

		static void Add<T>(Dictionary<string, T> _dictionary, GameObject _go)
		{
			T component = _go.GetComponent<T>();
			if (component != null) _dictionary[_go.name] = component;
		}
	}
}
