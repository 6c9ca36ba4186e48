/*
 * When the object is enabled, it swaps marked placeholder texts for localized strings. Each Text
 * whose content splits on '@' into exactly three parts, such as "@TITLE@", gets the value looked
 * up by the middle part.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseLocalizationUI : MonoBehaviour
{
	protected BaseLocalizationUI ()
	{
	}

	protected virtual void OnEnable()
	{
		SetLocalization();
	}
	
	protected void SetLocalization()
	{
		// Without the include-inactive flag this skips inactive children. Once a text is replaced
		// it loses its markers, so enabling the object again leaves it alone.
		Text[] texts = gameObject.GetComponentsInChildren<Text>();
		for(int i=0; i<texts.Length; i++)
		{
			string[] key = texts[i].text.Split('@');
			if(key.Length == 3){
				texts[i].text = SmartLocalization.LanguageManager.Instance.GetTextValue(key[1]);
			}
		}
	}
}
