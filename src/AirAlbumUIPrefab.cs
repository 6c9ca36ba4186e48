/*
 * Album tile for a plane. Assigning Model fills the car picture and the power number, and hides
 * the lock, while IsExist toggles a dark overlay through UpdateLight. OnClick passes the model to
 * the static ClickActionEvent only when the tile exists, a model is set and at least one listener
 * is subscribed. Because the event is static, every tile shares one listener list.
 */
using UnityEngine;

public class AirAlbumUIPrefab : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image carSprite;

    [SerializeField]
    private UnityEngine.UI.Image blackImage;

    [SerializeField]
    private UnityEngine.UI.Text powerText;

    [SerializeField]
    private UnityEngine.UI.Image lockImage;

    public delegate void ClickAction(AirModel model);
    public static event ClickAction ClickActionEvent;

    private AirModel model;

    public AirModel Model
    {
        get
        {
            return model;
        }
        set
        {
            // Builds a new sprite over a fixed 1024 by 768 region from the texture's corner, with
            // a centred pivot.
            Texture2D texture = (Texture2D)AirAssets.GetInst().GetCar(value.id);
            Rect rec = new Rect(0, 0, 1024, 768);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            Sprite sprite = Sprite.Create(texture, rec, pivot);
            carSprite.sprite = sprite;
            powerText.text = value.power.ToString();
            lockImage.gameObject.SetActive(false);
            UpdateLight();
            model = value;
        }
    }

    private bool isExist;

    public bool IsExist
    {
        get
        {
            return isExist;
        }
        set
        {
            isExist = value;
            UpdateLight();
        }
    }

    public BaseWindow OwnerWindow { get; set; }

    public void OnClick()
    {
        if (ClickActionEvent != null)
        {
            if (IsExist)
            {
                if (Model != null)
                {
                    ClickActionEvent(Model);
                }
            }
        }
    }

    void UpdateLight()
    {
        // Missing planes are darkened: IsExist false turns blackImage on.
        blackImage.enabled = !IsExist;
    }
}
