/*
 * Comic tile. Setting Model shows the comic cover at the texture's size and a localized label, and
 * OnClick passes the model to the shared static ClickActionEvent. UpdateView does nothing.
 */
using UnityEngine;

public class CartoonUIPrefab : MonoBehaviour
{
    public delegate void ClickAction(CartoonModel model);
    public static event ClickAction ClickActionEvent;

    public bool isMy;

    [SerializeField]
    private UnityEngine.UI.Image iconImage;

    [SerializeField]
    private UnityEngine.UI.Text costText;

    private CartoonModel model;
    public CartoonModel Model
    {
        get
        {
            return model;
        }
        set
        {
            Texture2D texture = (Texture2D)AirAssets.GetInst().GetCartoon(value.id);
            Rect rec = new Rect(0, 0, texture.width, texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(texture, rec, pivot);
            iconImage.sprite = sprite;
            // The label comes from a localization key built from the id, not from the cost; for
            // example, id 2 reads Comics_Level_2_7.
            costText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Comics_Level_" + value.id + "_7");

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

    public void UpdateView()
    {

    }
}
