using UnityEngine;

/// <summary>
/// Enables each item button that the saved level and the player's money allow, and disables
/// the rest. A player's first level is 1, so a new player's saved 0 counts as 1.
/// </summary>
public class UnlockObjects : MonoBehaviour {

    public GameObject[] ItemButtons;

    public void UpdateLockedObjects () {
        int level = Mathf.Max(PlayerPrefs.GetInt("Level"), 1);
        int money = PlayerPrefs.GetInt("Money");
        foreach (GameObject button in ItemButtons) {
            PlaceableButton item = button.GetComponent<PlaceableButton>();
            button.GetComponent<UIButton>().isEnabled = level >= item.UnlockLevel && money >= item.Cost;
        }
    }
}
