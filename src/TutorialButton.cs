/*
 * One step of a tutorial: each box starts shown or hidden by StartOpen, and CloseBox hides it and
 * shows NextTutorial only when its WaitForOption is met.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour {

    public GameObject NextTutorial;
    public bool StartOpen;
    public string WaitForOption;
    private GameObject UIRoot;
	// Use this for initialization
	void Start () 
    {
        if (StartOpen)
        {
            NGUITools.SetActive(gameObject, true);
        }
        else {
            NGUITools.SetActive(gameObject, false);
        }
        UIRoot = GameObject.Find("UI Root");
	}
	
	// Update is called once per frame
	void Update () 
    {
       
	
	}
    /// <summary>
    /// Only "mainmenu" is checked, against MasterGUI.RightMenuOpen on the UI Root object; any other
    /// option passes.
    /// </summary>
    public bool CheckOption(string option)
    {
        
        if (option == "mainmenu")
        {
            if (UIRoot.GetComponent<MasterGUI>().RightMenuOpen == true)
            {
                return true;
            }else
            {
                return false;
            }
        }
        return true;
    }
    public void CloseBox()
    {
        if (CheckOption(WaitForOption) == true)
        {
            NGUITools.SetActive(NextTutorial, true);
            NGUITools.SetActive(this.gameObject, false);
        }
    }
}
