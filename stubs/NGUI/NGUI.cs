// Stand-in for NGUI (the UI library the game's scenes use): a label, the activation helper and the button
// component that forwards a click as a message.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public static class NGUITools
{
    // Activating shows the object together with all of its children; deactivating hides the object.
    public static void SetActive(GameObject go, bool state)
    {
        if (!state)
        {
            go.SetActive(false);
            return;
        }
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
    }
}

// Sends functionName to target (or to its own object) when clicked.
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName);
    }
}
