/*
 * The L18n component fills the Text on its own GameObject once, in Start, with the string that the
 * shared Localization instance returns for its key. Localization holds a fixed set of English and
 * Russian strings and reads the system language again on every lookup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class L18n : MonoBehaviour {
	public String key;

	void Start () {
		// Throws if the GameObject has no Text component, and text set here does not follow later
		// language changes.
		GetComponent<Text> ().text = Localization.inst.GetString (key);
	}

	void Update () {

	}
}

public class Localization
{
	/// <summary>
	/// Built when the type initializes, so the dictionary is ready before any L18n calls Start.
	/// </summary>
	public static Localization inst  = new Localization();
	public class StrFormat {
		public string EngBody;
		public string RuBody;
	}

	public Dictionary<string, StrFormat> LocalizationDict;
	public Localization() {
		// Add throws on a duplicate key, so every key below must be unique.
		Dictionary<string, StrFormat> dict = new Dictionary<string, StrFormat>();
		dict.Add("ShowAdDesc", new StrFormat{ EngBody = "Open new element for viewing ads?" , RuBody = "Открыть новый элемент после просмотра рекламы?" });
		dict.Add("do", new StrFormat{ EngBody = "Yes" , RuBody = "Да" });
		dict.Add("ErrAds", new StrFormat{ EngBody = "Failed to load the video. Check internet connection" , RuBody = "Ошибка при загрузке видео. Проверьте интернет соединение" });
		dict.Add("PrivPolice", new StrFormat{ EngBody = "Privacy Policy" , RuBody = "Политика Конфеденциальности" });
		dict.Add("share", new StrFormat{ EngBody = "Share" , RuBody = "Поделиться" });
		dict.Add("appName", new StrFormat{ EngBody = "Real Drink Simulator " , RuBody = "Real Drink Simulator " });
		dict.Add("shake", new StrFormat{ EngBody = "Shake!!!" , RuBody = "Потряси!!!" });
		dict.Add("loading", new StrFormat{ EngBody = "Loading..." , RuBody = "Загрузка..." });
		LocalizationDict = dict;
	}

	public stringFormatLang GetLanguage() {
		SystemLanguage lang = Application.systemLanguage;
		Debug.Log (lang);
		// Ukrainian also gets Russian text, and every other language falls back to English.
		if ( lang == SystemLanguage.Russian || lang == SystemLanguage.Ukrainian) {
			return stringFormatLang.Russian;
		}
		return stringFormatLang.English;
	}
	public string GetString(string key) {
		// An unknown key returns this text, so GetString("missing") yields "parse error".
		string val = "parse error";
		if (LocalizationDict.ContainsKey (key)) {
			if (this.GetLanguage () == stringFormatLang.English) {
				val = LocalizationDict [key].EngBody;
			} else {
				val = LocalizationDict [key].RuBody;
			}
		}

		return val;
	}
}
