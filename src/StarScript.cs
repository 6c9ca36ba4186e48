/*
 * Setting IsActive shows onImage and hides offImage, or the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarScript : MonoBehaviour {

	public Image offImage;
	public Image onImage;

	private bool isActive;
	public bool IsActive{
		get{ 
			return isActive;
		}
		set{
			isActive = value;
			onImage.enabled = isActive;
			offImage.enabled = !isActive;;
		}
	}

}
