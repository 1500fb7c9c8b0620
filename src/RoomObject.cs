/*
 * One entry in a room list: its labels show RoomName and AmountUsers, refreshed every frame, and a
 * click asks SplashGUI on "UI Root" to join RoomName.
 */
using UnityEngine;

public class RoomObject : MonoBehaviour {


	public string RoomName ; 
	public int AmountUsers ; 

	public UILabel AmountLabel ;
	public UILabel RoomLabel ; 

	// Use this for initialization
	void Start () {
		AmountLabel.text = "" + AmountUsers;
		RoomLabel.text = RoomName;
	}

	void OnClick(){
		//join this

		GameObject Scripting = GameObject.Find("UI Root");
		Scripting.GetComponent<SplashGUI>().JoinThisRoom(RoomName);
	}

	public void Change (){
		AmountLabel.text = "" + AmountUsers;
		RoomLabel.text = RoomName;
	}
	
	// Update is called once per frame
	void Update () {
		AmountLabel.text = "" + AmountUsers;
		RoomLabel.text = RoomName;
	}
}
