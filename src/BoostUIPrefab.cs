/*
 * Shop tile for a boost. Setting Model draws a 720 by 720 boost sprite on this object's Image and
 * shows the cost and a card count chosen from the id. OnClick raises the shared static
 * ClickActionEvent with that model.
 */
using UnityEngine;

public class BoostUIPrefab : MonoBehaviour
{
    public delegate void ClickAction(BoostModel model);
    public static event ClickAction ClickActionEvent;

    [SerializeField]
    private UnityEngine.UI.Text costText;

    [SerializeField]
    private UnityEngine.UI.Text amountText;

    private BoostModel model;
    public BoostModel Model
    {
        get
        {
            return model;
        }
        set
        {
            Texture2D texture = (Texture2D)AirAssets.GetInst().GetBoost(value.id);
            Rect rec = new Rect(0, 0, 720, 720);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(texture, rec, pivot);
            GetComponent<UnityEngine.UI.Image>().sprite = sprite;
            costText.text = value.cost.ToString();
            // Id 1 gives "3 cards", id 2 gives "5 cards", and any other id gives "7 cards".
            amountText.text=value.id==1?"3 cards":value.id==2 ?"5 cards" :"7 cards";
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
