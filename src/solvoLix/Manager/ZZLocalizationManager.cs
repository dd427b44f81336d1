using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace solvoLix.Manager
{
	// 키로 화면 문구를 찾아 준다. 문구는 Resources/Localization.json (키: 문구)에 있다.
	public class ZZLocalizationManager
	{
		static ZZLocalizationManager instance;

		Dictionary<string, string> texts;

		public static ZZLocalizationManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ZZLocalizationManager();
					TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
					instance.texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
				}
				return instance;
			}
		}

		// 표에 없는 키(데이터의 이름 등)는 키 그대로 보여 준다.
		public string Get(string _key)
		{
			string text;
			return _key != null && texts.TryGetValue(_key, out text) ? text : _key;
		}
	}
}
