/*
 * Resolves the game language, stores it in PlayerPrefs and loads that language's strings from a
 * JSON text asset, then serves them by key. Awake and ChangeLanguage run the same resolve, save
 * and load steps, and only ChangeLanguage then raises OnChangeLanguage so listeners can redraw.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SimpleJSON;
using UnityEngine;

public class LocalizationController : Singleton<LocalizationController>
{
	#region Variables

	public delegate void OnChangeLanguageCompleted();

	public static event OnChangeLanguageCompleted OnChangeLanguage;

	public const string PP_KEY_LANGUAGE = "playerPrefsKeyLanguage";

	/// <summary>
	/// LANGUAGES, LANGUAGE_CODES and CULTURE_CODES are parallel arrays: a language's index in
	/// LANGUAGES picks its short code and its culture, so all three must keep the same order and
	/// length.
	/// </summary>
	private readonly SystemLanguage[] LANGUAGES = { SystemLanguage.English };

	private readonly string[] LANGUAGE_CODES = { "en" };

	private readonly string[] CULTURE_CODES = { "en-US" };

	private const SystemLanguage PP_DEFAULT_LANGUAGE = SystemLanguage.English;

	public const string PP_KEY_LANGUAGE_CODE = "playerPrefsKeyLanguageCode";

	private string _currentLanguage;

	private Dictionary<string, string> _localizedText;

	private bool _isReady = false;
	public bool IsReady { get { return _isReady; } }

	#endregion Variables

	#region MonoBehaviour

	public void Awake()
	{
		SystemLanguage lang = Application.systemLanguage;
		// An unlisted system language falls back to English, e.g. French gives "English", so the
		// later index lookups always find a match.
		_currentLanguage = (Array.IndexOf(LANGUAGES, lang) != -1) ? lang.ToString() : PP_DEFAULT_LANGUAGE.ToString();
		SaveLanguage();

		LoadLocalizedTexts();
	}

	#endregion MonoBehaviour

	#region Methods

	/// <summary>
	/// Met à jour la langue actuelle
	/// </summary>
	/// <param name="newLanguage">la nouvelle langue à utiliser</param>
	public void ChangeLanguage(SystemLanguage newLanguage)
	{
		_currentLanguage = (Array.IndexOf(LANGUAGES, newLanguage) != -1) ? newLanguage.ToString() : PP_DEFAULT_LANGUAGE.ToString();
		SaveLanguage();

		LoadLocalizedTexts();

		if (OnChangeLanguage != null)
		{
			OnChangeLanguage();
		}
	}

	/// <summary>
	/// Récupère les infos de la lang
	/// </summary>
	public string GetLocalizedTextValue(string key, params object[] parameters)
	{
		if (_localizedText != null && _localizedText.ContainsKey(key))
		{
			if (parameters.Length == 0)
			{
				return _localizedText[key];
			}
			// With no parameters the stored string is returned untouched, so braces in it never
			// reach string.Format.
			return string.Format(_localizedText[key], parameters);
		}
		// A missing key, or a lookup before any load, yields the key between hashes, e.g.
		// "#level#".
		return "#" + key + "#";
	}

	/// <summary>
	/// Recharge la lang
	/// </summary>
	private void LoadLocalizedTexts()
	{
		if (_localizedText != null)
		{
			_localizedText.Clear();
			_localizedText = null;
		}

		// Loads Resources/Localization/<enum name>, e.g. Localization/English, as one flat JSON
		// object of string values.
		JSONNode jsonFile = JSON.Parse(Resources.Load<TextAsset>("Localization/" + _currentLanguage).text);
		_localizedText = new Dictionary<string, string>(jsonFile.Count);
		foreach (KeyValuePair<string, JSONNode> kvp in jsonFile.AsObject)
		{
			_localizedText.Add(kvp.Key, (string)kvp.Value);
		}

		Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(CULTURE_CODES[Array.IndexOf(LANGUAGES, (SystemLanguage)Enum.Parse(typeof(SystemLanguage), _currentLanguage))]);

		_isReady = true;
	}

	private void SaveLanguage()
	{
		PlayerPrefs.SetString(PP_KEY_LANGUAGE, _currentLanguage);
		PlayerPrefs.SetString(PP_KEY_LANGUAGE_CODE, LANGUAGE_CODES[Array.IndexOf(LANGUAGES, (SystemLanguage)Enum.Parse(typeof(SystemLanguage), _currentLanguage))]);
	}

	#endregion Methods
}
