using UnityEngine;

/// <summary>
/// An item button of the building, weapons, air and material menus. Tapping it, when the item is
/// unlocked and the player can pay, chooses the item: MasterGUI gets its key and cost, the cost
/// labels show, and the placement pointer gets its ghost. ConfirmPlacement then builds it.
/// </summary>
public class PlaceableButton : MonoBehaviour {

    public string PlaceableObject;
    public int Cost;
    public int Energy;
    public int UnlockLevel = 1;
    public GameObject Ghost;
    public float IncreaseY = 1f;

    /// <summary>Unlocked at the saved level (a new player's 0 counts as level 1) and paid for.</summary>
    public bool CanChoose () {
        return Mathf.Max(PlayerPrefs.GetInt("Level"), 1) >= UnlockLevel && PlayerPrefs.GetInt("Money") >= Cost;
    }

    void OnClick () {
        if (!CanChoose()) {
            return;
        }
        MasterGUI master = GameObject.Find("UI Root").GetComponent<MasterGUI>();
        PointerPlace pointer = master.PlacementExactLocation.GetComponent<PointerPlace>();
        master.PlaceableObject = PlaceableObject;
        master.CostUserObject = Cost;
        master.ChangeMoneyCostLabel("" + Cost);
        master.ChangeEneryCostLabel("" + Energy);
        Destroy(pointer.GhostObject);
        pointer.GhostObject = Instantiate(Ghost) as GameObject;
        pointer.IncreaseY = IncreaseY;
        master.PlacementExactLocation.gameObject.SetActive(true);
        master.ShowConfirmObjectButton();
    }
}
