/*
 * Consumable tile for the shop or the inventory. Setting Model shows the icon at native size,
 * either a price or the owned count, and a localized description. OnClick passes the model to the
 * static ClickActionEvent. The my flag must be set before Model, because the setter branches on
 * it.
 */
using UnityEngine;

public class ExpendableUIPrefab : MonoBehaviour
{
    public delegate void ClickAction(ExpendableModel model);
    public static event ClickAction ClickActionEvent;

    [SerializeField]
    private UnityEngine.UI.Text costText;

    [SerializeField]
    private UnityEngine.UI.Image iconImage;

    [SerializeField]
    private UnityEngine.UI.Text desText;

    public bool my;

    private ExpendableModel model;

    public ExpendableModel Model
    {
        get
        {
            return model;
        }
        set
        {
            Texture2D texture = (Texture2D)AirAssets.GetInst().GetExpendable(value.id);
            Rect rec = new Rect(0, 0, texture.width, texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(texture, rec, pivot);
            iconImage.sprite = sprite;
            iconImage.SetNativeSize();
            // Shop tiles show the cost, while owned tiles show the count; for example, amount 4
            // reads "x4".
            costText.text = (!my) ? (value.cost.ToString()) : "x" + value.amount;
            if (my)
            {
                // On owned tiles the Image behind the price becomes fully transparent but keeps
                // its colour.
                UnityEngine.UI.Image img = costText.transform.parent.gameObject.GetComponent<UnityEngine.UI.Image>();
                img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
            }
            desText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("EXPENDABLE_DES_" + value.id);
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
}
