/*
 * Writes graphics memory and system memory sizes from SystemInfo, in megabytes, into a text field
 * every frame.
 */
using UnityEngine;

public class ProfileScript : MonoBehaviour
{
    public UnityEngine.UI.Text debugText;

    void Update()
    {
        debugText.text = SystemInfo.graphicsMemorySize + " / " + SystemInfo.systemMemorySize;
    }
}
