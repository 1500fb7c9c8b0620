/*
 * Runs the title scene: it flies two demo planes and plays a timed show of bombs, cannon shots and
 * missiles, switches the menu tabs, and handles the lobby for online play. Start sets the
 * language, clears the Multiplayer pref, tests the connection and connects to Photon at once.
 * After connecting, OnReceivedRoomListUpdate polls the room list every 3 seconds. Creating or
 * joining a room leads to OnJoinedRoom, which shows the room tab and has every client rebuild its
 * player list through the NewPlayer RPC, repeated every 5 seconds while in the room.
 * StartGameButton sends RunStartGame to all clients, and only the master client then loads the
 * next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class SplashGUI : MonoBehaviour {

		public string Version;
		public GameObject AirPlane;
		public GameObject AirPlaneTwo;
		/// <summary>
		/// Set true by Start and again at the first demo tick; while it is true, Update pushes both
		/// planes along x every frame.
		/// </summary>
		public bool IsFlying;
		/// <summary>
		/// Whole seconds since the scene loaded, recomputed each second by UpdateSPLASHFuntions to
		/// pick the demo step.
		/// </summary>
		public int RealTime;
		public GameObject Cannon1, Cannon2, Cannon3, Cannon4,Missile1,Missile2,Missile3,Missile4,Jet1;
		public Transform AirBombDrop;
		public GameObject PlayButton;
		//MENU OBJECTS
		public GameObject GameMenu,
		SingleTab,
		MultiplayerTab,
		NoInternetTab;
		/// <summary>
		/// Result of the last finished TestConnection run; OpenMultiplayer reads it before the run
		/// it starts has ended, so it reflects an earlier test.
		/// </summary>
		public bool thereIsConnection;
		public GameObject SingleButton,MultiplayerButton,LoggedInTab,NOTLoggedInTab,CreateMatchTab,JoinMatchTab,InviteFacebookFriends,TopUserInfo,OpenGamesGRID,MakeRoomButton,LanguageMenu;
		public UILabel LoggedUsername,NewRoomName;
		public string CurrentRoomName;
		public GameObject InRoomTab,YourName;
		public UILabel CurrentRoomNameLabel;
		private RoomInfo[] roomsList;
		public GameObject UsersInRoomGRID;
		public UILabel AmountUserInRoomLabel;
		public GameObject RegisterPasswordArea,StartMultiplayerGameButton;
		public GameObject RateMePopup;
		/// <summary>
		/// InRoom keeps OpenSingle and OpenMultiplayer from replacing the room view;
		/// AlreadyJoinMessage limits the join chat line and login event to one per component
		/// lifetime, since DoLogout does not clear it.
		/// </summary>
		public bool InRoom,AlreadyJoinMessage;
		public GameObject NoRoomsLabel;
		public GameObject NewRoomNotification;
		public GameObject JoinGameButton;
		public GameObject InAppPurchasesTab;

		/// <summary>
		/// Room count at the last rebuild of the open games list; the list is rebuilt only when
		/// Photon reports a different count.
		/// </summary>
		int totalroomamount;
		/// <summary>
		/// Whether LanguageMenu is shown, flipped by OpenLanguageMenu.
		/// </summary>
		bool lanOpen;

		void Start () 
		{
			// Defaults to English on first run so Localization always gets a stored language.
			if(string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
			{
				PlayerPrefs.SetString("Language","English");
			}
			Localization.language			 	 = PlayerPrefs.GetString("Language");

			// With the Airplane components removed, the demo planes are moved only by Update,
			// which sets their velocity directly.
			Destroy(AirPlane.GetComponent<Airplane>());
			Destroy(AirPlaneTwo.GetComponent<Airplane>());
			// 0 marks offline play; TriBomb reads this pref to choose between local and networked
			// spawns, and RunStartGame and OnJoinedRoom set it to 1.
			PlayerPrefs.SetInt("Multiplayer",0);

			// Runs over several frames; thereIsConnection and NoInternetTab are set only when the
			// ping answers or five seconds pass.
			StartCoroutine(TestConnection());

			NGUITools.SetActive(GameMenu, true);
			IsFlying = true;
			// Drives the demo timeline once a second, starting on the first frame.
			InvokeRepeating("UpdateSPLASHFuntions", 0, 1.0f);

			//REAL MENU SYSTEM
			NGUITools.SetActive(SingleTab, true);
			NGUITools.SetActive(MultiplayerTab, false);
			NGUITools.SetActive(NoInternetTab, false);
			NGUITools.SetActive(CreateMatchTab, false);
			NGUITools.SetActive(JoinMatchTab, false);
			NGUITools.SetActive(InviteFacebookFriends, false);
			NGUITools.SetActive(TopUserInfo, false);
			NGUITools.SetActive(InRoomTab, false);
			NGUITools.SetActive(RegisterPasswordArea, false);
			NGUITools.SetActive(StartMultiplayerGameButton, false);
			NGUITools.SetActive(NewRoomNotification, false);
			NGUITools.SetActive(RateMePopup, false);
		    NGUITools.SetActive(InAppPurchasesTab, false);
			NGUITools.SetActive(LanguageMenu, false);
			InRoom = false;
			// Connects straight away, so the room list is usually loaded before the player opens
			// the multiplayer tab.
			StartMultiplayerProcess();
		}
		public void CloseRateMeTab()
		{
			NGUITools.SetActive(RateMePopup, false);
		}

		public string MarketURL()
		{
			string GetURL = "http://game.example";
			return GetURL;
		}
		public void OpenFacebook()
		{
			string LinkPage = "https://www.facebook.com/examplegame";
			Application.OpenURL(LinkPage);
		}
		public void OpenInstagram()
		{
			string LinkPage = "https://www.instagram.com/examplegame";
			Application.OpenURL(LinkPage);
		}
		public void OpenTwitter()
		{
			string LinkPage = "https://twitter.com/examplegame";
			Application.OpenURL(LinkPage);
		}
		public void OpenUpdateURL()
		{
			string LinkPage = MarketURL();
			Application.OpenURL(LinkPage);
		}
		public void DoLogout()
		{
			// Clearing both keys sends OpenMultiplayer here again next time, since it checks
			// MyUserName.
			PlayerPrefs.DeleteKey("MyUserName");
			PlayerPrefs.DeleteKey("Registered");
			NGUITools.SetActive(NOTLoggedInTab, true);
			NGUITools.SetActive(LoggedInTab, false);
			NGUITools.SetActive(TopUserInfo, false);
			NGUITools.SetActive(CreateMatchTab,false);
			NGUITools.SetActive(RegisterPasswordArea,false);
			NGUITools.SetActive(InRoomTab, false);
		}
		public void LoginSuccess()
		{
			string UsernameGiven = PlayerPrefs.GetString("MyUserName");
			// Registered is read as a float and only exactly 1 counts as registered; any other
			// value, including a missing key read as 0, shows the password area instead of room
			// creation.
			float RegisteredStatus = PlayerPrefs.GetFloat("Registered");
			NGUITools.SetActive(NOTLoggedInTab, false);
			NGUITools.SetActive(LoggedInTab, true);
			NGUITools.SetActive(TopUserInfo, true);
			NGUITools.SetActive(InRoomTab, false);
			// Other room members see this name in their NewPlayer lists.
			PhotonNetwork.playerName = UsernameGiven;
			int MyCoins = PlayerPrefs.GetInt("Coins");
			// Shows the coins pref in the LoginScript trophy label; a missing key reads as 0.
			gameObject.GetComponent<LoginScript>().TrophyLabel.text = "" + MyCoins;
			if(RegisteredStatus == 1.0f)
			{
				NGUITools.SetActive(RegisterPasswordArea, false);
				NGUITools.SetActive(CreateMatchTab, true);
			} else {
				NGUITools.SetActive(RegisterPasswordArea, true);
				NGUITools.SetActive(CreateMatchTab, false);
			}
		
			LoggedUsername.text = UsernameGiven;
			// The chat line is the user name prefixed with XJOIN, sent together with the login
			// event.
			if(!AlreadyJoinMessage)
			{
			string UserJoined = "XJOIN" + UsernameGiven;
			gameObject.GetComponent<GlobalChat>().SendCustomChat(UserJoined);
				AlreadyJoinMessage = true;
			Analytics.CustomEvent("loginUser", new Dictionary<string, object>
			{{ "name",UsernameGiven }});
			}
		}
		public void JoinThisRoom(string room)
		{
			// Success arrives in OnJoinedRoom and failure in OnPhotonJoinRoomFailed, which does
			// nothing.
			PhotonNetwork.JoinRoom(room);
			Analytics.CustomEvent("joinedRoom", new Dictionary<string, object>
			{{ "name",room }});
		}
		/// <summary>
		/// Called by Photon when the lobby list changes and every 3 seconds after
		/// OnConnectedToPhoton. The grid is rebuilt only when the room count differs from
		/// totalroomamount, so while the count stays the same the old rows and numbers remain.
		/// </summary>
		void OnReceivedRoomListUpdate()
		{
			if(totalroomamount != PhotonNetwork.countOfRooms)
			{
			foreach(Transform child in OpenGamesGRID.transform)
			{
				NGUITools.Destroy(child.gameObject);
			}
			int AmountRoomsHere = 0;
				totalroomamount = PhotonNetwork.countOfRooms;
			RoomInfo[] roomsList = PhotonNetwork.GetRoomList();
			foreach(RoomInfo Room in roomsList)
			{
				// Name and player count are written onto the loaded prefab before AddChild makes
				// the visible copy of it.
				GameObject RoomBlock = Resources.Load("RoomObject") as GameObject;
				RoomBlock.GetComponent<RoomObject>().RoomName = Room.name;
				RoomBlock.GetComponent<RoomObject>().AmountUsers = Room.playerCount;
				RoomBlock.GetComponent<RoomObject>().Change();
				NGUITools.AddChild(OpenGamesGRID, RoomBlock);
				AmountRoomsHere++;
			}
			// With no rooms the join button turns white; with, say, 3 rooms the notice reads 3
			// Rooms Open and the button turns green.
			if(AmountRoomsHere == 0)
			{
				NGUITools.SetActive(NoRoomsLabel,true);
				NGUITools.SetActive(NewRoomNotification,false);
			JoinGameButton.GetComponent<UI2DSprite>().color = Color.white;
			} else {
				NGUITools.SetActive(NoRoomsLabel,false);
				if(AmountRoomsHere == 1)
				{
					NewRoomNotification.transform.GetChild(0).GetComponent<UILabel>().text = "New Room Open";
				} else {
					NewRoomNotification.transform.GetChild(0).GetComponent<UILabel>().text = AmountRoomsHere + " Rooms Open";
				}
			JoinGameButton.GetComponent<UI2DSprite>().color = Color.green;
				NGUITools.SetActive(NewRoomNotification,true);
			}
			// Lays out the new children at once rather than on the grid's next update.
			OpenGamesGRID.GetComponent<UIGrid>().repositionNow = true;
			OpenGamesGRID.GetComponent<UIGrid>().Reposition();
			}
		}
		public void ShowInAppPurchases()
		{
			NGUITools.SetActive(InAppPurchasesTab, true);
			NGUITools.SetActive(MultiplayerTab, false);
			NGUITools.SetActive(RegisterPasswordArea, false);
		
		}
		public void MakeRoom()
		{
			// Without a ready connection it only reconnects; the player must press again once
			// connected.
			if(!PhotonNetwork.connectedAndReady)
			{
				StartMultiplayerProcess();
			} else {
				NGUITools.SetActive(RegisterPasswordArea, false);
			// An empty name creates nothing, and the button stays enabled.
			if(NewRoomName.text != string.Empty)
			{
				// Stays disabled until OnPhotonCreateRoomFailed or OnLeftRoom enables it, which
				// blocks a second request while the first is pending.
				MakeRoomButton.GetComponent<UIButton>().isEnabled = false;
				MakeRoomButton.GetComponentInChildren<UILabel>().text = "loading";
				PhotonNetwork.CreateRoom(NewRoomName.text);
				// The creator is first in order; OnJoinedRoom writes MyOrder again from the room's
				// player count.
				PlayerPrefs.SetInt("MyOrder", 1);
				// [FF0000] and [-] are NGUI color tags around the chat notice.
				string Message = "[FF0000] New Room \"" + NewRoomName.text + "\" has just been created! [-]";
				gameObject.GetComponent<GlobalChat>().SendCustomChat(Message);
				Analytics.CustomEvent("newRoom", new Dictionary<string, object>
				{{ "name", NewRoomName.text }});
			}
			}
		}

		public void StartGameButton()
		{
			// Every client in the room, this one included, runs RunStartGame.
			GetComponent<PhotonView>().RPC("RunStartGame", PhotonTargets.All);
		}
		public void StartGame()
		{
			// A hidden room drops out of the lobby list, so no one else finds the running match
			// there.
			PhotonNetwork.room.visible = false;
			
			
			// With automaticallySyncScene set in RunStartGame, the other clients follow the master
			// into this scene.
			PhotonNetwork.LoadLevel("framework");
		}
		[PunRPC]
		public void RunStartGame()
		{
			// Set on every client before the scene changes so the game scene and TriBomb run in
			// networked mode.
			PlayerPrefs.SetInt("Multiplayer",1);
			PhotonNetwork.automaticallySyncScene = true;
			NGUITools.SetActive(StartMultiplayerGameButton,false);
			// Only the master loads the level; the others rely on scene sync.
			if(PhotonNetwork.isMasterClient)
			{
				StartGame();
			}
			
		}
		
		void OnConnectedToPhoton()
		{
			Debug.Log("Connected to Photon");
			// Polls the room list every 3 seconds on top of Photon's own updates.
			InvokeRepeating("OnReceivedRoomListUpdate",0f,3);
		}
		
		void OnCreatedRoom()
		{
			Debug.Log("Room successfully created");
			// The button stays disabled while in the room; only its label is restored here.
			MakeRoomButton.GetComponent<UIButton>().isEnabled = false;
 			MakeRoomButton.GetComponentInChildren<UILabel>().text = "make room";
			// Makes the creator the master client, the only one that loads the game scene in
			// RunStartGame.
			PhotonNetwork.SetMasterClient(PhotonNetwork.player);
		}
		void OnPhotonCreateRoomFailed()
		{
			Debug.Log("ERROR ON ROOM CREATION");
			// A failed create re-enables the button so the player can try again, for example with
			// another name.
			MakeRoomButton.GetComponent<UIButton>().isEnabled = true;
			MakeRoomButton.GetComponentInChildren<UILabel>().text = "make room";
		}
		void OnPhotonJoinRoomFailed()
		{
			
		}
		void OnJoinedRoom()
		{
			PlayerPrefs.SetInt("Multiplayer",1);
			// MyOrder is the player count at join time, for example 1 for the creator and 3 for
			// the third player to arrive.
			PlayerPrefs.SetInt("MyOrder", PhotonNetwork.room.playerCount);
				NGUITools.SetActive(LoggedInTab, false);
      		NGUITools.SetActive(SingleTab, false);
      		NGUITools.SetActive(CreateMatchTab, false);
     		NGUITools.SetActive(JoinMatchTab, false);
     		NGUITools.SetActive(InviteFacebookFriends, false);
     	    NGUITools.SetActive(TopUserInfo, false);
			NGUITools.SetActive(InRoomTab, true);
			CurrentRoomName = PhotonNetwork.room.name;

			CurrentRoomNameLabel.text = CurrentRoomName;
			// Asks every client, this one included, to refresh its player list for the new count.
			GetComponent<PhotonView>().RPC("NewPlayer", PhotonTargets.All);
			// Same label text that NewPlayer sets, but the start button is left as it is.
			if(PhotonNetwork.room.playerCount == 1)
			{
			AmountUserInRoomLabel.text = "Waiting for 1 more player";
			} else {
			AmountUserInRoomLabel.text = PhotonNetwork.room.playerCount + " PLAYERS IN ROOM";
			}
			InRoom = true;
			// Resends NewPlayer every 5 seconds until the client leaves the room.
			StartCoroutine(CheckUpdateNewPlayers());
			
		}
		public void ShowCreateGameTab()
		{
			NGUITools.SetActive(CreateMatchTab, true);
      		NGUITools.SetActive(JoinMatchTab, false);
      		NGUITools.SetActive(InviteFacebookFriends, false);
			NGUITools.SetActive(RegisterPasswordArea, false);
	  		NGUITools.SetActive(TopUserInfo, true);
		}
		public void ShowJoinGameTab()
		{
			NGUITools.SetActive(CreateMatchTab, false);
      		NGUITools.SetActive(JoinMatchTab, true);
      		NGUITools.SetActive(InviteFacebookFriends, false);
			NGUITools.SetActive(RegisterPasswordArea, false);
	  		NGUITools.SetActive(TopUserInfo, false);
		}
		/// <summary>
		/// Hides the play button and opens the menu on the single player tab.
		/// </summary>
		public void ShowGameMenu()
		{
		NGUITools.SetActive(PlayButton, false);
		NGUITools.SetActive(GameMenu, true);
		OpenSingle();
		}
        public void OpenSingle()
        {
		// While in a room the tab buttons do nothing, so the room view stays on screen.
		if(InRoom == false)
		{
        NGUITools.SetActive(SingleTab, true);
        NGUITools.SetActive(MultiplayerTab, false);
		NGUITools.SetActive(CreateMatchTab, false);
      	NGUITools.SetActive(JoinMatchTab, false);
		NGUITools.SetActive(RegisterPasswordArea, false);
		NGUITools.SetActive(InAppPurchasesTab, false);

        }
		}

		public void OpenLanguageMenu()
		{
      	// A toggle; the language setters also call it, so picking a language closes a menu opened
      	// here.
      	if(lanOpen == true)
      	{
      	NGUITools.SetActive(LanguageMenu, false);
		lanOpen = false;
      	} else {
      	NGUITools.SetActive(LanguageMenu, true);
		lanOpen = true;
      	}
		}
		public void LanguageToEnglish()
		{
		PlayerPrefs.SetString("Language","English");
		// Reading the stored value back keeps Localization and the pref the same.
		Localization.language			 	 = PlayerPrefs.GetString("Language");
			OpenLanguageMenu();
		}
		public void LanguageToRussian()
		{
		PlayerPrefs.SetString("Language","Russian");
		Localization.language			 	 = PlayerPrefs.GetString("Language");
			OpenLanguageMenu();
		}
		public void LanguageToSpanish()
		{
		PlayerPrefs.SetString("Language","Spanish");
		Localization.language			 	 = PlayerPrefs.GetString("Language");
			OpenLanguageMenu();
		}
		public void LanguageToFrench()
		{
		PlayerPrefs.SetString("Language","French");
		Localization.language			 	 = PlayerPrefs.GetString("Language");
			OpenLanguageMenu();
		}
		public void LanguageToChinese()
		{
		PlayerPrefs.SetString("Language","Chinese");
		Localization.language			 	 = PlayerPrefs.GetString("Language");
			OpenLanguageMenu();
		}
		public void LanguageToJapanese()
		{
		PlayerPrefs.SetString("Language","Japanese");
		Localization.language			 	 = PlayerPrefs.GetString("Language");
			OpenLanguageMenu();
		}
		public void LanguageToGerman()
		{
		PlayerPrefs.SetString("Language","German");
		Localization.language			 	 = PlayerPrefs.GetString("Language");
			OpenLanguageMenu();
		}

        public void OpenMultiplayer()
        {
    	// The ping started here ends later, so the check below uses the result of an earlier test.
    	StartCoroutine(TestConnection());

		if(InRoom == false && thereIsConnection == true)
		{
        NGUITools.SetActive(SingleTab, false);
        NGUITools.SetActive(MultiplayerTab, true);
		NGUITools.SetActive(JoinMatchTab, false);
		NGUITools.SetActive(RegisterPasswordArea, false);
		NGUITools.SetActive(InAppPurchasesTab, false);
		string MyUsername = PlayerPrefs.GetString("MyUserName");
            // A saved user name counts as logged in; otherwise the not-logged-in tab is shown.
            if(MyUsername != null && MyUsername != string.Empty)
            {
			LoginSuccess();
			}else {
			DoLogout();
			}
		}
        }


        //Airplane Special 
        void Update()
        {

            // Velocity is reset every frame, so the planes keep a steady 10 units per second along
            // x whatever they hit.
            if (IsFlying)
            {
                if (AirPlane != null) AirPlane.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
                if (AirPlaneTwo != null) AirPlaneTwo.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
            }
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        //Bomb Special 
        public void DropBomb()
        {
            // Spawns a local BulletBasic at the drop point with the first plane's velocity, so it
            // starts out moving with that plane.
            if (AirBombDrop != null)
            {
                Object Bomb = Resources.Load("BulletBasic");
                GameObject bomb = Instantiate(Bomb) as GameObject;
                bomb.transform.position = new Vector3(AirBombDrop.transform.position.x, AirBombDrop.transform.position.y, AirBombDrop.transform.position.z);
                bomb.GetComponent<Rigidbody>().velocity = AirPlane.GetComponent<Rigidbody>().velocity;
            }
        }

        public void UpdateSPLASHFuntions()
        {
            // Rounds to tenths, then integer division drops the fraction: at 2.96 s, 30/10 gives
            // 3; at 2.94 s, 29/10 gives 2.
            RealTime = Mathf.RoundToInt(Time.timeSinceLevelLoad * 10.0f) / 10;

            // Cannons 1 and 3 get demo mode only when they are assigned.
            if (Cannon1 != null)
            {
                Cannon1.GetComponent<Cannon>().splashDemoMode = true;
            }

            Cannon2.GetComponent<Cannon>().splashDemoMode = true;

            if (Cannon3 != null)
            {
                Cannon3.GetComponent<Cannon>().splashDemoMode = true;
            }

			// Seconds without a branch, such as 6, 8 or 9, and every second after 25 do nothing,
			// so the show plays once per scene load.
			if(RealTime == 1)
			{
			IsFlying = true;
			DropBomb();
			}
            else if (RealTime == 2)
            {
			DropBomb();
                Cannon1.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 3)
            {
			DropBomb();
			Cannon1.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 4)
            {
			DropBomb();
			Cannon1.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 5)
			{
			DropBomb();
			Cannon1.GetComponent<Cannon>().ShootBulletType("BulletBasic");
			Cannon3.GetComponent<Cannon>().ShootBulletType("BulletBasic");
			}
            else if (RealTime == 7)
            {
			DropBomb();
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
             Cannon3.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 10)
            {
			DropBomb();
	        // From 10 s the two missiles fly without camera tracking, each turns right and stops
	        // turning one second apart, and both stop flying at 16 s.
	        Missile1.GetComponent<Flight>().TrackCamera = false;
            Missile2.GetComponent<Flight>().TrackCamera = false;
            Missile1.GetComponent<Flight>().IsFlying = true;
            Cannon3.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 11)
            {
			DropBomb();
            Missile1.GetComponent<Flight>().RotateRight();
            Missile2.GetComponent<Flight>().IsFlying = true;
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 12)
            {
			DropBomb();
                if (Missile1 != null)
                {
                    Missile1.GetComponent<Flight>().StopRotate();
                }
                if (Missile2 != null)
                {
                Missile2.GetComponent<Flight>().RotateRight();
                }
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 13)
            {
			DropBomb();
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            if (Missile2 != null)
            Missile2.GetComponent<Flight>().StopRotate();
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 15)
            {
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 16)
            {
                if (Missile1 != null)
                    Missile1.GetComponent<Flight>().IsFlying = false;

                if (Missile2 != null)
                    Missile2.GetComponent<Flight>().IsFlying = false;
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon3.GetComponent<Cannon>().ShootBulletType("BulletBasic");
             Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 18)
            {
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon3.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 20)
            {
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 21)
            {
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
            else if (RealTime == 25)
            {
            Cannon2.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            Cannon4.GetComponent<Cannon>().ShootBulletType("BulletBasic");
            }
		}
	 	private IEnumerator TestConnection()
    	{
        // Waits up to maxTime seconds of frame time for the ping; on timeout it sets no connection
        // and shows NoInternetTab.
        float timeTaken = 0;
        float maxTime = 5f;
        Ping testPing = new Ping("8.8.8.8");
        while (!testPing.isDone)
        {
            timeTaken += Time.deltaTime;
            if (timeTaken > maxTime)
            {
                thereIsConnection = false;
				NGUITools.SetActive(NoInternetTab, true);
                break;
            }
            yield return null;
        }
        // After a timeout timeTaken is above maxTime, so this branch runs only when the ping
        // answered in time.
        if (timeTaken <= maxTime)
        {
            thereIsConnection = true;
            NGUITools.SetActive(NoInternetTab, false);
        }
         yield return null;               
    	}
		public void StartMultiplayerProcess()
		{
			// Joining the lobby automatically lets room list updates reach
			// OnReceivedRoomListUpdate.
			PhotonNetwork.autoJoinLobby = true;
			// The argument is the game version; only clients that pass the same value share rooms.
			PhotonNetwork.ConnectUsingSettings("1");
			Analytics.CustomEvent("joinedOnline", new Dictionary<string, object>
			{{ "user",PlayerPrefs.GetString("MyUserName") }});
		}
		
		public void LeaveRoom()
		{
			PhotonNetwork.LeaveRoom();
			// InRoom is cleared here at once, before OnLeftRoom arrives, so the tab buttons
			// respond again.
			GetComponent<PhotonView>().RPC("NewPlayer", PhotonTargets.All);
			InRoom = false;
			
		}
		void OnLeftRoom()
		{
			// Returns to the logged-in multiplayer view and re-enables the make room button, which
			// stayed disabled while in the room.
			NGUITools.SetActive(MultiplayerTab, true);
			NGUITools.SetActive(LoggedInTab, true);
       		NGUITools.SetActive(SingleTab, false);
       		NGUITools.SetActive(CreateMatchTab, true);
      		NGUITools.SetActive(JoinMatchTab, false);
      		NGUITools.SetActive(InviteFacebookFriends, false);
      		NGUITools.SetActive(TopUserInfo, true);
			NGUITools.SetActive(InRoomTab, false);	
			MakeRoomButton.GetComponent<UIButton>().isEnabled = true;
			// The next room rebuilds its player rows, even when it holds as many players.
			inroomamount = 0;
		}

		public void HideSetPasswordArea()
		{
			NGUITools.SetActive(RegisterPasswordArea, false);
		}
		
		private IEnumerator CheckUpdateNewPlayers()
		{
			// Ends by itself once PhotonNetwork reports the client out of the room.
			while(PhotonNetwork.inRoom)
			{
			GetComponent<PhotonView>().RPC("NewPlayer", PhotonTargets.All);
			if(PhotonNetwork.room.playerCount > 1)
			{
			}
			yield return new WaitForSeconds(5);
			}
 
		}
		
		/// <summary>
		/// Player count at the last rebuild of the room's player rows; OnLeftRoom resets it to 0.
		/// </summary>
		int inroomamount;
		[PunRPC]
		public void NewPlayer()
		{
			// Rows are rebuilt only when the count has changed: every UserBlock-tagged object is
			// destroyed and one row is added for each player in playerList.
			if(inroomamount != PhotonNetwork.room.playerCount)
			{
			GameObject[] BlocksOnNow = GameObject.FindGameObjectsWithTag("UserBlock");
			for(int i = 0; i < BlocksOnNow.Length; i++)
			{
			NGUITools.Destroy(BlocksOnNow[i]);
			}
			inroomamount = PhotonNetwork.room.playerCount;
			foreach(PhotonPlayer RoomPlayer in PhotonNetwork.playerList)
			{
				string playerNickName = RoomPlayer.name;
				Debug.Log("Player Joined: " + playerNickName);
				// The name is written onto the loaded prefab, and AddChild makes the copy shown in
				// the grid.
				GameObject UserBlock = Resources.Load("UserBlock") as GameObject;
				UserBlock.GetComponentInChildren<UILabel>().text = playerNickName;
				NGUITools.AddChild(UsersInRoomGRID, UserBlock);
			}
			}
			UsersInRoomGRID.GetComponent<UIGrid>().repositionNow = true;
			UsersInRoomGRID.GetComponent<UIGrid>().Reposition();
			// Runs on every call, even without a rebuild: 1 player hides the start button, while 2
			// or more show it with text such as 2 PLAYERS IN ROOM.
			if(PhotonNetwork.room.playerCount == 1)
			{
				AmountUserInRoomLabel.text = "Waiting for 1 more player";
				NGUITools.SetActive(StartMultiplayerGameButton,false);
			} else {
			AmountUserInRoomLabel.text = PhotonNetwork.room.playerCount + " PLAYERS IN ROOM";
			NGUITools.SetActive(StartMultiplayerGameButton,true);
			}
		}
	  
}
