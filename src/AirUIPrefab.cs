/*
 * Selectable plane tile for UI lists. Assigning Model fills the picture, repeat count, power and
 * price, and OnClick toggles selection, redraws the overlay and asks the owning window to refresh.
 * forSell and isShowCost must be set before Model, because the setter reads them only once.
 */
using UnityEngine;

public class AirUIPrefab : MonoBehaviour
{
    public UnityEngine.UI.Image carSprite;
    public UnityEngine.UI.Image blackImage;
    public bool isSelected;

    public UnityEngine.UI.Text repeatLabelText;
    public UnityEngine.UI.Text repeatText;
    public UnityEngine.UI.Text powerText;
    public GameObject costPanel;
    public UnityEngine.UI.Text costText;

    public bool isShowCost;
    public bool forSell;

    public bool useLight = true;

    private AirModel model;
    public AirModel Model
    {
        get
        {
            return model;
        }
        set
        {
            Texture2D texture = (Texture2D)AirAssets.GetInst().GetCar(value.id);
            Rect rec = new Rect(0, 0, 1024, 768);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(texture, rec, pivot);
            carSprite.sprite = sprite;
            // The count shows only above one: amount 3 gives "x" and "3", while amount 1 leaves
            // both blank.
            repeatLabelText.text = value.amount > 1 ? "x" : string.Empty;
            repeatText.text = value.amount > 1 ? string.Empty + value.amount : string.Empty;
            powerText.text = value.power.ToString();
            // The sell price is a tenth of the cost, computed as a double: cost 250 shows 25 and
            // cost 5 shows 0.5.
            costText.text = (forSell == false ? (value.cost) : (value.cost * 0.1)).ToString();
            costPanel.SetActive(isShowCost);
            UpdateLight();
            model = value;
        }
    }

    public BaseWindow OwnerWindow { get; set; }

    public void OnClick()
    {
        isSelected = !isSelected;
        UpdateLight();
        if (OwnerWindow != null)
        {
            OwnerWindow.UpdateView();
        }
    }

    void UpdateLight()
    {
        // With useLight off the overlay stays hidden; otherwise it covers every tile that is not
        // selected.
        blackImage.enabled = (useLight == false ? false : (isSelected == false));
    }

    public void UnSelect()
    {
        isSelected = false;
        UpdateLight();
    }
}
