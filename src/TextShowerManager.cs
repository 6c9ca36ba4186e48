/*
 * Spawns floating text. The constructor records the instance as Inst. Show instantiates the shower
 * prefab under parent, keeping the prefab's local layout, and then calls its Show with the text.
 */
using UnityEngine;

public class TextShowerManager : MonoBehaviour
{
    [SerializeField]
    private Transform parent;

    public static TextShowerManager Inst { get; private set; }

    public TextShowerManager()
    {
        Inst = this;
    }

    public void Show(string value)
    {
        TextShower s = Instantiate(AirAssets.GetInst().GetShowerPrefab()).GetComponent<TextShower>();
        s.transform.SetParent(parent.transform, false);
        s.Show(value);
    }
}
