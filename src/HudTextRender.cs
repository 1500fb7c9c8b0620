using UnityEngine;

/// <summary>
/// Shows a short text, such as damage or power made, over its object for a few seconds.
/// </summary>
public class HudTextRender : MonoBehaviour {

    public float Height = 3f;
    public UILabel Label;
    private float HideTime;

    public void Text (string text, Color color, float seconds) {
        if (Label == null) {
            GameObject hud = new GameObject("HudText");
            hud.transform.parent = transform;
            Label = hud.AddComponent<UILabel>();
        }
        Label.transform.position = transform.position + new Vector3(0, Height, 0);
        Label.text = text;
        Label.color = color;
        NGUITools.SetActive(Label.gameObject, true);
        HideTime = Time.time + seconds;
    }

    void Update () {
        if (Label != null && Time.time >= HideTime) {
            NGUITools.SetActive(Label.gameObject, false);
        }
    }
}
