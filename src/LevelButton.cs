using UnityEngine;

/// <summary>
/// A level button in the single-player tab: saves the level and loads the game scene, where
/// MasterGUI adds that level's computer opponent.
/// </summary>
public class LevelButton : MonoBehaviour {

    public int Level;

    void OnClick () {
        PlayerPrefs.SetInt("Level", Level);
        Application.LoadLevel("framework");
    }
}
