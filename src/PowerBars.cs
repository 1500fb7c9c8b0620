/*
 * Holds the match HUD and decides its outcome. Start reads the saved level and coin total, sets
 * health to 100 and power to 50, caches both bars' full widths, and schedules CheckIfWon. Update
 * redraws the bars and money label from CurrentHealth, CurrentPower and the "Money" preference,
 * and reacts when health reaches zero. Win and Lost end the match the same way: cancel the check,
 * disable this component so Update stops, show the result window, close the MasterGUI menus, save
 * progress, log an analytics event and return to scene 0 after 7 seconds.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class PowerBars : MonoBehaviour {

	public GameObject TotalHealthBar ; 
	public GameObject CurrentHealthBar ;
	public float TotalHeathWidth ;

	public GameObject TotalPowerBar ; 
	public GameObject CurrentPowerBar ; 
	public float TotalPowerBarWidth ;
	/// <summary>
	/// Net power, changed through AddPower and SubPower; it can go negative, and only the drawn bar
	/// is clamped.
	/// </summary>
	public int CurrentPower  ; 


	public GameObject WinLoseWindow;
	public UILabel Title;
	public UILabel Desc;
	public GameObject Stars;

	public GameObject MyMoneyLabel ;

	public int CurrentHealth;
	public int MyMoney;
	/// <summary>
	/// Read at Start; Win saves it plus one in single player, Lost writes it back unless the saved
	/// level is already higher.
	/// </summary>
	public int CurrentLevel;
	bool IsShowingWin;

	public GameObject TotalCoinsTab;
	public GameObject NewCoinsTab;

	
	// Use this for initialization
	void Start () {
		CurrentLevel = PlayerPrefs.GetInt("Level");
		CurrentHealth = 100;
		CurrentPower =  50 ; 
		TotalHeathWidth = TotalHealthBar.GetComponent<UI2DSprite>().localSize.x;
		TotalPowerBarWidth = TotalPowerBar.GetComponent<UI2DSprite>().localSize.x;
		MyMoneyLabel.GetComponent<UILabel>().text = "0";
		NGUITools.SetActive(WinLoseWindow , false);

		int Coins = PlayerPrefs.GetInt("Coins");
		TotalCoinsTab.transform.GetChild(0).GetComponent<UILabel>().text = ""+Coins;

		// First check 10 seconds after start, then every 3 seconds until Win or Lost cancels it.
		InvokeRepeating("CheckIfWon" , 10.0f , 3f );
	}


	public void AddPower(int amount){
		CurrentPower = CurrentPower + amount ; 
	}

	public void SubPower(int amount){
		CurrentPower = CurrentPower - amount;
	}

	void CheckIfWon(){
		int UsersLeft = 0 ;  
		GameObject[] ObjectsFound = GameObject.FindGameObjectsWithTag("UserObject");
		foreach (GameObject ObjectFound in ObjectsFound) 
		{
			// Only main towers count. Example: with two towers, a non-owned one at 0 health calls
			// Win and an owned one calls Lost; when a single tower remains, Win is called after
			// the loop.
			if (ObjectFound.name == "maintower(Clone)"){ 
				UsersLeft++;
				//health sciene
				int ObjectHealth = ObjectFound.GetComponent<Health>().TotalHealth ;
				bool IsOwner = ObjectFound.GetComponent<Health>().IsOwner ;

				if (ObjectHealth <= 0 && IsOwner == false){
					Win();
				}else if (ObjectHealth <= 0 && IsOwner == true){
					Lost();
				}
			}

		}

		if (UsersLeft == 1 ){
			Win();
		}


	}

	// Photon's callback when another player leaves the room: the last player left wins.
	void OnPhotonPlayerDisconnected(){
		LastPlayerWin();
	}

	public void LastPlayerWin(){
		// Room player count, compared with exactly 1; any other count does nothing.
		float LeftPlayer = PhotonNetwork.room.playerCount;
		if (LeftPlayer == 1){
			IsShowingWin = true;
			Win();
		}else {

		}
	}

	public void Lost(){
		// The match is over: no second check or result while the window shows.
		CancelInvoke("CheckIfWon");
		enabled = false;
		NGUITools.SetActive(WinLoseWindow , true);
		NGUITools.SetActive(Stars , false);


		//close main menus
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().CannonMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().BuildingMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AmmoMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AirCraftMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AircraftFlightMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().CannonShootMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().ConfirmExitMenu, false);

		Title.text = Localization.Get("FailedText") ; 
		Title.color = Color.red ; 
		Desc.text = Localization.Get("FailedDesc") ;


		int SavedLevel = PlayerPrefs.GetInt("Level");
		NGUITools.SetActive(NewCoinsTab , false) ; 
		NGUITools.SetActive(TotalCoinsTab , false);
		// Example: saved level 6 with CurrentLevel 5 keeps 6; saved 5 with current 5 writes 5
		// back.
		if (SavedLevel > CurrentLevel){
			
		}else {
			PlayerPrefs.SetInt("Level" , CurrentLevel);
		}



		// Reports the level read before the write above.
		Analytics.CustomEvent("playerLost" ,  new Dictionary<string , object>(){{ "user" , PlayerPrefs.GetString("MyUserName")}, { "level" , SavedLevel}}); 

		// Coroutines keep running on a disabled component, so the return to scene 0 still happens.
		StartCoroutine(BackToLevels());

	}

	/// <summary>
	/// Base coins from TotalObjectsBuilt, plus a speed bonus from minutes since load when at least
	/// 3 objects were built. Example: 9 objects in 1.5 minutes gives 5 plus 9 = 14; 2 objects gives
	/// 1 with no bonus.
	/// </summary>
	int WinCoinAmount(){
		float timing = Time.timeSinceLevelLoad/60; // this will show minutes
		int ObjectCount = gameObject.GetComponent<MasterGUI>().TotalObjectsBuilt;

		int CoinAmount = 0 ; 

		//do the objects built coin amount :
		if (ObjectCount <= 2){
			CoinAmount = 1 ;
		}else if (ObjectCount <= 4){
			CoinAmount = 2 ;
		}else if (ObjectCount <= 6){
			CoinAmount = 3 ;
		}else if (ObjectCount <= 8){
			CoinAmount = 4 ;
		}else if (ObjectCount <= 10){
			CoinAmount = 5 ;
		}else if (ObjectCount <= 12){
			CoinAmount = 6 ;
		}else if (ObjectCount <= 13){
			CoinAmount = 7 ;
		}else if (ObjectCount <= 15){
			CoinAmount = 8 ;
		}else {
			// Above 15 objects the base equals the count, capped at 25: 20 gives 20, 30 gives 25.
			CoinAmount = Mathf.Clamp(ObjectCount , 0 , 25 );
		}

		// do the time taken coin amount :
		if (ObjectCount >= 3){
			if( timing <= .5){
				CoinAmount = CoinAmount + 12;
			}else if  (timing <= 1){
				CoinAmount = CoinAmount + 11;
			}else if  (timing <= 1.25){
				CoinAmount = CoinAmount + 10;
			}else if  (timing <= 1.75){
				CoinAmount = CoinAmount + 9;
			}else if  (timing <= 2){
				CoinAmount = CoinAmount + 8;
			}else if  (timing <= 2.5){
				CoinAmount = CoinAmount + 7;
			}else if  (timing <= 3){
				CoinAmount = CoinAmount + 6;
			}else if  (timing <= 4){
				CoinAmount = CoinAmount + 5;
			}else if  (timing <= 5f){
				// Any time over 4 minutes adds 3.
				CoinAmount = CoinAmount + 3;
			}else {
				CoinAmount = CoinAmount + 3 ;
			}
		}

		Debug.Log("user won: " + CoinAmount);
		return CoinAmount;
	}

	public void Win(){
		CancelInvoke("CheckIfWon");
		enabled = false;
		NGUITools.SetActive(WinLoseWindow , true);
		NGUITools.SetActive(Stars , true);



		//close main menus
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().CannonMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().BuildingMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AmmoMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AirCraftMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().AircraftFlightMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().CannonShootMenu , false);
		NGUITools.SetActive(gameObject.GetComponent<MasterGUI>().ConfirmExitMenu, false);

		Title.text = Localization.Get("WinText");
		Title.color = Color.yellow  ; 
		Desc.text = Localization.Get("WinDesc") ;



		// only if singleplayer :
		if (PlayerPrefs.GetInt("Multiplayer") == 0){
			int NewLevel = CurrentLevel + 1 ; 
			PlayerPrefs.SetInt("Level" , NewLevel);
		}
		//TOTAL COINS 
		int TotalCoins = PlayerPrefs.GetInt("Coins");
		int CoinEarned = WinCoinAmount();
		int NewTotalCoins = TotalCoins + CoinEarned ; 
		PlayerPrefs.SetInt("Coins" , NewTotalCoins);

		// Child 1 of the new-coins tab shows the amount earned; child 0 of the total tab shows the
		// new total.
		NewCoinsTab.transform.GetChild(1).GetComponent<UILabel>().text = "+" +CoinEarned;
		TotalCoinsTab.transform.GetChild(0).GetComponent<UILabel>().text = "+" +NewTotalCoins;




		//ANALYTICS 
		Analytics.CustomEvent("playerWon" ,  new Dictionary<string , object>(){{ "user" , PlayerPrefs.GetString("MyUserName")}, { "level" , CurrentLevel}});



		StartCoroutine(BackToLevels());
	}

	IEnumerator BackToLevels(){
		yield return new WaitForSeconds(7);
		PhotonNetwork.LeaveRoom();
		Application.LoadLevel(0);
	}
	
	// Update is called once per frame
	void Update () {
		// Example: CurrentHealth 50 with a full width of 300 gives 50 × 0.01 × 300 − 14 = 136.
		float HealthWidth = ( CurrentHealth*.01f* TotalHeathWidth) - 14 ;
		MyMoney = PlayerPrefs.GetInt("Money");


		// Power maps one-to-one to width, clamped to 0..full width − 14: with a full width of 200,
		// power 50 draws 50 and power 250 draws 186.
		float PowerWidth = Mathf.Clamp (CurrentPower, 0, TotalPowerBarWidth-14 );


		CurrentPowerBar.GetComponent<UI2DSprite> ().width =  (int) PowerWidth ;

		CurrentHealthBar.GetComponent<UI2DSprite>().width = (int)  HealthWidth  ; // the 14 is the off set to not show the sprites top corners. 
		MyMoneyLabel.GetComponent<UILabel>().text = "" + MyMoney;



		// flash it if health is low :
		if (CurrentHealth < 40) {
			TotalHealthBar.GetComponent<TweenColor>().enabled = true;
		}else if (CurrentHealth >= 40) {
			TotalHealthBar.GetComponent<TweenColor>().enabled = false;
		}

		//CHECK IF USER LOST BY HEALTH
		if (CurrentHealth <= 0) {
			// In a room the loss goes out as the UserLost RPC through InRoomChat's PhotonView, so
			// every client, this one included, settles Win or Lost from the sender; offline, Lost
			// is called directly.
			if (PhotonNetwork.inRoom){
				GameObject InRoomChat = GameObject.Find("InRoomChat");
				InRoomChat.GetComponent<PhotonView>().RPC("UserLost" , PhotonTargets.All);
			}else {
				Lost();
			}
		}
	}


	void onApplicationQuit(){
		if (PhotonNetwork.inRoom){

		}
	}

	void onApplicationPause(){
		if (PhotonNetwork.inRoom){
			
		}
	}

}
