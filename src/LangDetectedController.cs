/*
 * On Awake, switches localization to ru-RU when the system language is Russian.
 */
using UnityEngine;
using SmartLocalization;

public class LangDetectedController : MonoBehaviour
{
	void Awake()
	{
		if (Application.systemLanguage  == SystemLanguage.Russian)
			LanguageManager.Instance.ChangeLanguage("ru-RU");
	}
}
