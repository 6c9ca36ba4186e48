/*
 * Coin pack tile. Setting Model shows the pack icon at its native size, the coin count and a
 * localized real-money price. OnClick passes the model to the static ClickActionEvent.
 */
using UnityEngine;

public class BuyItemUIPrefab : MonoBehaviour
{
    public delegate void ClickAction(BuyModel model);
    public static event ClickAction ClickActionEvent;

    [SerializeField]
    private UnityEngine.UI.Text coinsText;

    [SerializeField]
    private UnityEngine.UI.Image iconImage;


    [SerializeField]
    private UnityEngine.UI.Text costRealText;


    private BuyModel model;
    public BuyModel Model
    {
        get
        {
            return model;
        }
        set
        {
            Texture2D texture = (Texture2D)AirAssets.GetInst().GetBuy(value.id);
            Rect rec = new Rect(0, 0, texture.width, texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(texture, rec, pivot);
            iconImage.sprite = sprite;
            iconImage.SetNativeSize();
            // N0 adds group separators and no decimals, so 10000 becomes 10,000 in an English
            // culture.
            coinsText.text = value.coins.ToString("N0");
            float pv;
            // If PURCHASE_VALUE does not parse, pv stays 0 and the shown price is 0. Otherwise it
            // is multiplied by costReal (for example 2 times 0.99 gives 1.98), and the result
            // fills the PURCHASE_TEXT format.
            float.TryParse(SmartLocalization.LanguageManager.Instance.GetTextValue("PURCHASE_VALUE"), out pv);
            pv *= value.costReal;
            costRealText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("PURCHASE_TEXT"), pv);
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
