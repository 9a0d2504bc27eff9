/*
 * Loads a JSON locale file from Resources into a static key-to-phrase table, remembers the chosen
 * language in PlayerPrefs and signals listeners through OnLocalized once a table is in place.
 * Until LoadLanguage succeeds, GetLocalizedPhrase returns placeholders.
 */
using UnityEngine;
using System;
using System.Collections;

public class Globalizer {

	public delegate void Localized();
	/// <summary>
	/// isReady turns true after the first successful parse and is never reset here.
	/// </summary>
	public static Localized OnLocalized;
	public static bool isReady = false;

	private static string LOCALE_PATH_PREFIX = "Locale/locale_";

	private static string FONT_NAME_PATH = "Font Database/";

	private static string _fontLanguage = string.Empty;

	private static string _defaultLanguage = "english";
    private static string _defaultLanguageKey = "DEFAULT_LANGUAGE";

    public static string CurrentLanguage
    {
        get
        {
            // Falls back to the default language until one has been stored; the stored value
            // outlives the session.
            return UnityEngine.PlayerPrefs.GetString(_defaultLanguageKey, _defaultLanguage);
        }
        set
        {
            UnityEngine.PlayerPrefs.SetString(_defaultLanguageKey, value);
        }
    }

	static Globalizer _instance = null;

	public static Globalizer Instance
	{
		get
		{
			if (_instance == null) {
				_instance = new Globalizer();
			}
			
			return _instance;
		}
	}

	static Hashtable _dictionary = new Hashtable();

	#region public methods

	/**
	 * Returns a localized phrase
	 * @param key is the key of the value phrase we want to retrieve from the dictionary
	**/
	public static string GetLocalizedPhrase(string key) {
		// A missing key comes back upper-cased between slashes, so title gives /TITLE/; the
		// warning is skipped while the table is empty, so lookups before loading stay quiet.
		if(_dictionary.ContainsKey(key)) return _dictionary[key].ToString();
		else {
			if(_dictionary.Count > 0)
                Debug.LogWarning(string.Format("Cannot find localized phrase \"{0}\" in \"{1}{2}\".", key, LOCALE_PATH_PREFIX, CurrentLanguage));
			return "/" + key.ToUpper() + "/";
		}
	}

	#endregion

	#region local methods

	public void OnEndParsing() {
		// isReady is set before the event fires, so handlers already see the table as ready.
		isReady = true;
		
		if(OnLocalized != null) OnLocalized();
	}

	#endregion

	/// <summary>
	/// Changes the fallback used by LoadLanguage and by CurrentLanguage when nothing is stored.
	/// </summary>
	public static void SetDefaultLanguage(string pDefaultLanguage) {
		_defaultLanguage = pDefaultLanguage;
	}

	public static void LoadLanguage(string pLanguage) {
		
		bool shouldParse = false;
		
		TextAsset data = Resources.Load(LOCALE_PATH_PREFIX + pLanguage, typeof(TextAsset)) as TextAsset;		
		
		// An unknown language falls back to the default file; CurrentLanguage is saved only when a
		// file was actually found.
		if(data == null) {
            Debug.LogWarning(string.Format("Cannot find locale \"{0}\". Loading default language: \"{1}\"", LOCALE_PATH_PREFIX + pLanguage, LOCALE_PATH_PREFIX + _defaultLanguage));
			data = Resources.Load(LOCALE_PATH_PREFIX + _defaultLanguage, typeof(TextAsset)) as TextAsset;
	        if (data == null)
            {
                Debug.LogWarning(string.Format("Cannot find default locale \"{0}\".", LOCALE_PATH_PREFIX + _defaultLanguage));
            }
            else
            {
                CurrentLanguage = _defaultLanguage;
            }
			shouldParse = true;
		}
        else
        {
            CurrentLanguage = pLanguage;
            shouldParse = true;
        }
		
		if(shouldParse) {
			
			
			// With neither file found, the previous table and isReady stay as they were.
			if(data == null)
			{
				Debug.LogError("Could not load language file Locale/locale_" + pLanguage);
				return;
			}
			
			string jsonString = data.text;

			_dictionary = JSON.JsonDecode(jsonString) as Hashtable;

			Globalizer.Instance.OnEndParsing();
		}
	}
}
