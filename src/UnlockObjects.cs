using UnityEngine;

/// <summary>
/// Enables each item button that the saved level and the player's money allow, and disables
/// the rest.
/// </summary>
public class UnlockObjects : MonoBehaviour {

    public GameObject[] ItemButtons;

    public void UpdateLockedObjects () {
        int level = PlayerPrefs.GetInt("Level");
        int money = PlayerPrefs.GetInt("Money");
        foreach (GameObject button in ItemButtons) {
            PlaceableButton item = button.GetComponent<PlaceableButton>();
            button.GetComponent<UIButton>().isEnabled = level >= item.UnlockLevel && money >= item.Cost;
        }
    }
}
