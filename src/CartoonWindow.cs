using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intro comic: each click shows the next page, and the window hides after the last page.
/// </summary>
public class CartoonWindow : BaseWindow {

	public Sprite[] sprites;
	public Text titleText;
	private int currentIndex = 0;

	public Text nextText;
	public Text skipText;

	public override int GetCode()
	{
		return 0;
	}

	void Start () {
		// Loads cartoons 1 to 6 into indices 0 to 5.
		sprites = new Sprite[6];
		for (int i = 0; i < 6; i++) {
			sprites[i] = AssetBundleUnload.Instance.GetCartoonsById(i+1);
		}
		GetComponent<Image>().sprite = sprites[0];
		nextText.text = LanguageManager.Instance.GetTextValue ("CARTOON_BUTTON_NEXT");
		skipText.text = LanguageManager.Instance.GetTextValue ("CARTOON_BUTTON_SKIP");
	}

	public void OnClick(){

		if (sprites.Length <= currentIndex) {
			Hide();
			return;
		}

		GetComponent<Image> ().sprite = sprites [currentIndex];
		titleText.text = LanguageManager.Instance.GetTextValue ("CARTOON_" + currentIndex);
		currentIndex++;
	}

	/// <summary>
	/// Shows page 0 and advances the index, so the next click shows page 1. The first enable comes
	/// before Start, so the pages are loaded here when none are yet.
	/// </summary>
	protected void OnEnable()
	{
		if (sprites == null || sprites.Length == 0)
			Start();
		OnClick();
	}

	private IEnumerator StartTimer(){
		yield return new WaitForSeconds (10);
		OnClick ();
	}
}
