// Stand-in for the NGUI user interface kit: a label's text and the current language.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class Localization
{
	public static Localization instance = new Localization();
	public string currentLanguage;
}
