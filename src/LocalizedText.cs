/*
 * Keeps a UI Text showing the localized string for _key, optionally formatted with parameters and
 * forced to upper or lower case. It subscribes to OnChangeLanguage in Awake and unsubscribes in
 * OnDestroy, so each language switch rewrites the text, while Start fills it once at the beginning
 * and the UpdateKey and UpdateValues calls refill it on demand.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gère le text localisé
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour, ILocalizedText
{
	#region Variables

	[Header("Localized text")]
	[SerializeField] private string _key;

	[Header("Settings")]
	[SerializeField] private bool _isUpperCase;
	[SerializeField] private bool _isLowerCase;

	private Text _uiText;
	public Text uiText { get { return _uiText; } }

	private object[] _parameters;

	#endregion Variables

	#region MonoBehaviour

	private void Awake()
	{
		_uiText = GetComponent<Text>();

		LocalizationController.OnChangeLanguage += UpdateText;
	}

	private void Start()
	{
		UpdateText();
	}

	private void OnDestroy()
	{
		// The event is static, so without this removal a destroyed component would stay in its
		// invocation list.
		LocalizationController.OnChangeLanguage -= UpdateText;
	}

	#endregion MonoBehaviour

	#region Methode

	public void UpdateKey(string newKey)
	{
		_key = newKey;
		UpdateText();
	}

	public void UpdateKey(string newKey, bool isUpperCase = false, bool isLowerCase = false)
	{
		_key = newKey;
		_isUpperCase = isUpperCase;
		_isLowerCase = isLowerCase;
		UpdateText();
	}

	public void UpdateValues(params object[] parameters)
	{
		_parameters = parameters;
		UpdateText();
	}

	public override string ToString()
	{
		return _uiText.text;
	}

	private void UpdateText()
	{
		if (_uiText)
		{
			string tempString = "";
			if (_parameters == null)
			{
				tempString = Singleton<LocalizationController>.Instance.GetLocalizedTextValue(_key);
			}
			else
			{
				tempString = Singleton<LocalizationController>.Instance.GetLocalizedTextValue(_key, _parameters);
			}

			// Upper case wins: if both flags are set, only ToUpper is applied.
			if (_isUpperCase)
			{
				tempString = tempString.ToUpper();
			}
			else if (_isLowerCase)
			{
				tempString = tempString.ToLower();
			}
			_uiText.text = tempString;
		}
	}
	#endregion Methode
}
