using UnityEngine;

/// <summary>
/// Enables each item button that the saved level and the player's money allow, and disables
/// the rest, by the item's own rule (PlaceableButton.CanChoose).
/// </summary>
public class UnlockObjects : MonoBehaviour {

    public GameObject[] ItemButtons;

    public void UpdateLockedObjects () {
        foreach (GameObject button in ItemButtons) {
            button.GetComponent<UIButton>().isEnabled = button.GetComponent<PlaceableButton>().CanChoose();
        }
    }
}
