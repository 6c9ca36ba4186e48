// The item prefabs of the main scene's lists, each a button wired to its script's OnClick.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static GameObject CarPrefab(Transform prefabs)
    {
        var car = Ui.Add<AirUIPrefab>(prefabs, "Car");
        Ui.Clickable(car.gameObject, car.OnClick);
        Transform t = car.transform;
        car.carSprite = Ui.Image(t, "Picture");
        // Shade is added after Picture, and later siblings draw on top in Unity UI, so the shade
        // covers the picture; swapping these two lines would put it underneath.
        car.blackImage = Ui.Image(t, "Shade");
        car.repeatLabelText = Ui.Text(t, "RepeatLabel");
        car.repeatText = Ui.Text(t, "Repeat");
        car.powerText = Ui.Text(t, "Power");
        car.costPanel = Ui.Node(t, "CostPanel");
        // Cost is a child of CostPanel, so it moves, shows and hides together with the panel.
        car.costText = Ui.Text(car.costPanel.transform, "Cost");
        return car.gameObject;
    }

    static GameObject AlbumCarPrefab(Transform prefabs)
    {
        var car = Ui.Add<AirAlbumUIPrefab>(prefabs, "Car");
        Ui.Clickable(car.gameObject, car.OnClick);
        // The field names go in as strings, so the compiler does not catch a renamed field of
        // AirAlbumUIPrefab; the same holds for every Ui.Set below.
        Ui.Set(car, "carSprite", Ui.Image(car.transform, "Picture"));
        Ui.Set(car, "blackImage", Ui.Image(car.transform, "Shade"));
        Ui.Set(car, "powerText", Ui.Text(car.transform, "Power"));
        Ui.Set(car, "lockImage", Ui.Image(car.transform, "Lock"));
        return car.gameObject;
    }

    /// <summary>
    /// A card back; the selected one is outlined.
    /// </summary>
    static GameObject CustomPrefab(Transform prefabs)
    {
        var back = Ui.Add<CustomUIPrefab>(prefabs, "CardBack");
        Ui.Clickable(back.gameObject, back.OnClick);
        Image icon = Ui.Image(back.transform, "Icon");
        // The Outline goes on the icon's own object because it alters the mesh of the Graphic on
        // that object, not the card's root.
        icon.gameObject.AddComponent<Outline>();
        Ui.Set(back, "iconImage", icon);
        Ui.Set(back, "costText", Ui.Text(back.transform, "Cost"));
        Ui.Set(back, "costImage", Ui.Image(back.transform, "CoinIcon"));
        return back.gameObject;
    }

    static GameObject BoostPrefab(Transform prefabs)
    {
        var boost = Ui.Add<BoostUIPrefab>(prefabs, "Booster");
        Ui.Clickable(boost.gameObject, boost.OnClick);
        Ui.Set(boost, "costText", Ui.Text(boost.transform, "Cost"));
        Ui.Set(boost, "amountText", Ui.Text(boost.transform, "Cards"));
        return boost.gameObject;
    }

    /// <summary>
    /// The price sits on its backing image, which the owned view makes transparent.
    /// </summary>
    static GameObject ExpendablePrefab(Transform prefabs)
    {
        var item = Ui.Add<ExpendableUIPrefab>(prefabs, "Item");
        Ui.Clickable(item.gameObject, item.OnClick);
        Ui.Set(item, "iconImage", Ui.Image(item.transform, "Icon"));
        Ui.Set(item, "desText", Ui.Text(item.transform, "Description"));
        // The Price image is kept in no field; it can be reached only as the parent of costText.
        Ui.Set(item, "costText", Ui.Text(Ui.Image(item.transform, "Price").transform, "Cost"));
        return item.gameObject;
    }

    static GameObject BuyPrefab(Transform prefabs)
    {
        var pack = Ui.Add<BuyItemUIPrefab>(prefabs, "CoinPack");
        Ui.Clickable(pack.gameObject, pack.OnClick);
        Ui.Set(pack, "iconImage", Ui.Image(pack.transform, "Icon"));
        Ui.Set(pack, "coinsText", Ui.Text(pack.transform, "Coins"));
        Ui.Set(pack, "costRealText", Ui.Text(pack.transform, "Price"));
        return pack.gameObject;
    }

    static GameObject CartoonPrefab(Transform prefabs)
    {
        var cartoon = Ui.Add<CartoonUIPrefab>(prefabs, "Comic");
        Ui.Clickable(cartoon.gameObject, cartoon.OnClick);
        Ui.Set(cartoon, "iconImage", Ui.Image(cartoon.transform, "Icon"));
        Ui.Set(cartoon, "costText", Ui.Text(cartoon.transform, "Name"));
        return cartoon.gameObject;
    }

    /// <summary>
    /// A level button: its number, lock and open backgrounds, and three stars.
    /// </summary>
    static GameObject LevelPrefab(Transform prefabs)
    {
        var level = Ui.Add<LevelSelectUIPrefab>(prefabs, "Level");
        Ui.Clickable(level.gameObject, level.OnClick);
        Transform t = level.transform;
        level.lockTextColor = Grey;
        level.unlockTextColor = Color.white;
        level.lockBg = Ui.Image(t, "Lock");
        // The caption is a child of lockBg, so it appears only together with the locked
        // background.
        Ui.Text(level.lockBg.transform, "Caption", "@LEVEL_LOCKED@");
        level.bg = Ui.Image(t, "Open");
        // These casts throw InvalidCastException if a node's transform is not a RectTransform.
        level.lockStarsBGPanel = (RectTransform)Ui.Node(t, "LockStars").transform;
        level.unlockStarsBgPanel = (RectTransform)Ui.Node(t, "OpenStars").transform;
        level.starsPanel = (RectTransform)Ui.Node(t, "Stars").transform;
        // Star1 to Star3 are kept in no field; they exist only as children of starsPanel, in that
        // sibling order.
        for (int i = 1; i <= 3; i++)
            Ui.Image(level.starsPanel, "Star" + i);
        // Number is added last so it draws over the backgrounds and the stars.
        level.numText = Ui.Text(t, "Number");
        return level.gameObject;
    }

    static GameObject RatingRowPrefab(Transform prefabs)
    {
        // Rating rows and the header get no click handler, unlike the other items.
        var row = Ui.Add<RatingItemUIPrefab>(prefabs, "Row");
        row.positionText = Ui.Text(row.transform, "Position");
        row.valueText = Ui.Text(row.transform, "Player");
        return row.gameObject;
    }

    static GameObject RatingTitlePrefab(Transform prefabs)
    {
        var title = Ui.Add<RatingTitleUIPrefab>(prefabs, "Header");
        Ui.Set(title, "titleText", Ui.Text(title.transform, "Title"));
        return title.gameObject;
    }

    static GameObject EnergyOfferPrefab(Transform prefabs)
    {
        var offer = Ui.Add<EnergyBuyButtonUIPrefab>(prefabs, "Offer");
        Ui.Clickable(offer.gameObject, offer.OnClick);
        Ui.Set(offer, "energyText", Ui.Text(offer.transform, "Energy"));
        Ui.Set(offer, "costText", Ui.Text(offer.transform, "Cost"));
        return offer.gameObject;
    }
}
