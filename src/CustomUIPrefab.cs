/*
 * Shirt tile. Setting Model shows the shirt image and cost, and OnClick passes the model to the
 * static ClickActionEvent. UpdateView applies isMy and isSelected, so callers set those flags
 * before calling it.
 */
using UnityEngine;

public class CustomUIPrefab : MonoBehaviour
{
    public delegate void ClickAction(ShirtModel model);
    public static event ClickAction ClickActionEvent;

    public bool isMy;
    public bool isSelected;

    [SerializeField]
    private UnityEngine.UI.Image iconImage;

    [SerializeField]
    private UnityEngine.UI.Text costText;

    [SerializeField]
    private UnityEngine.UI.Image costImage;

    private ShirtModel model;
    public ShirtModel Model
    {
        get
        {
            return model;
        }
        set
        {
            Texture2D texture = (Texture2D)AirAssets.GetInst().GetShirt(value.id);
            Rect rec = new Rect(0, 0, texture.width, texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(texture, rec, pivot);
            iconImage.sprite = sprite;
            costText.text = value.cost.ToString();
            model = value;
        }
    }

    public void OnClick()
    {
        if (ClickActionEvent != null)
        {
            ClickActionEvent(model);
        }
    }

    /// <summary>
    /// Owned shirts hide the price and the coin image, and the selected shirt gets an outline;
    /// iconImage needs an Outline component for this to work.
    /// </summary>
    public void UpdateView()
    {
        costText.gameObject.SetActive(!isMy);
        costImage.gameObject.SetActive(!isMy);
        iconImage.GetComponent<UnityEngine.UI.Outline>().enabled = isSelected;
    }
}
