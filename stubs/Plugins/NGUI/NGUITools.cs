// Stand-in for the NGUI plug-in: NGUITools, UICamera, UIPopupList and Localization. A replacement
// written from this project's callers; no widgets are drawn.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

public class UICamera : MonoBehaviour
{
	//! True while a text input has focus (the stand-in has none unless a test sets it).
	public static bool inputHasFocus;
}

//! A popup list: its items and selection; a new selection is sent to eventReceiver by functionName.
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName;
	string m_Selection;

	public string selection
	{
		get { return m_Selection; }
		set
		{
			if (m_Selection == value) return;
			m_Selection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

//! Language tables: each TextAsset is named after its language.
public class Localization : MonoBehaviour
{
	public static Localization instance { get; private set; }

	public TextAsset[] languages;
	string m_Language;

	void Awake()
	{
		instance = this;
		if (m_Language == null && languages != null && languages.Length > 0 && languages[0] != null)
			currentLanguage = languages[0].name;
	}

	public string currentLanguage
	{
		get { return m_Language; }
		set
		{
			if (languages == null) return;
			foreach (TextAsset asset in languages)
			{
				if (asset == null || asset.name != value) continue;
				m_Language = value;
				return;
			}
		}
	}
}
