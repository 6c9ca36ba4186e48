/*
 * Sets the text of an inspector-assigned Text field and has no other logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingTitleUIPrefab : MonoBehaviour
{
    [SerializeField]
    private Text titleText;

    public void SetTitle(string value)
    {
        titleText.text = value;
    }
}
