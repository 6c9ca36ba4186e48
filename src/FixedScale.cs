/*
 * Sets the width of this RectTransform from a table of widths, indexed by an integer level. The
 * height is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;


public class FixedScale : MonoBehaviour {

	public float[] widthValue; 
	private RectTransform maskTF;

	void Awake(){
		maskTF = GetComponent<RectTransform>();
	}

	public void SetValue(int value){
		value = (value < 0)? 0 : value;
		// Values below zero use the first width, and values past the end use the last. For
		// example, with three widths a value of 7 uses widthValue[2].
		if(value < widthValue.Length){
			maskTF.sizeDelta = new Vector2(widthValue[value], maskTF.sizeDelta.y);
		}else{
			maskTF.sizeDelta = new Vector2(widthValue[widthValue.Length - 1], maskTF.sizeDelta.y);
		}
	}
}
