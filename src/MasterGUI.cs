/*
 * Runs the in-game interface from one Unity component: it sets up the match, switches NGUI panels
 * on and off, spawns placed objects and passes button presses to the selected object. Start picks
 * single-player or networked mode from whether a Photon room is joined. It then builds the ground
 * strip and the player's tower and sets the first panel layout, which the menu methods later
 * change. The menu methods share flags such as RightMenuOpen and MainMenuOpen, and the placement
 * pointer under the main camera, whose ghost object they destroy when the player leaves placement.
 * ConfirmPlacement turns the chosen PlaceableObject into a real object at the ghost's position,
 * charges the stored money and closes the menus through OpenRightMenu.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class MasterGUI : MonoBehaviour {

    //Menu Sprites
    public GameObject RightSideMenu;
    public GameObject LeftSideMenu;
    public Sprite MenuTexture;
    public Sprite ExitMenuTexture;
    public GameObject MainMenuButton;
    public GameObject BuildingMenu;
    public GameObject CannonMenu;
    public GameObject AmmoMenu;
    public GameObject AirCraftMenu;
    public GameObject CannonShootMenu;
    public GameObject HeathBar;
    public GameObject ConfirmExitMenu;
    public GameObject RebarMenu;
    public GameObject TopLeftMenuButton;
    public GameObject TopLeftMenu;
    public GameObject AircraftFlightMenu;
    public GameObject MissileFlightMenu;
    public GameObject ChatArea;
    public GameObject MenuMenu;
    public GameObject CanyonView;
    public GameObject LanguageMenu;

    //Open Close Stuff
    public bool RightMenuOpen;
    public bool LeftMenuOpen;
    /// <summary>
    /// Tracks whether TopLeftMenu is showing; OpenMainMenu flips it on each call, so two calls in a
    /// row return to the starting state.
    /// </summary>
    public bool MainMenuOpen;

    //Placing Stuff
    public string PlaceableObject;
    /// <summary>
    /// Pointer used while placing. Start gives its PointerPlace the player's tower and deactivates
    /// it, and each menu switch and ConfirmPlacement deactivate it again.
    /// </summary>
    public Transform PlacementExactLocation;
    public GameObject PlacementIconArea;
    public GameObject CantPlacementIconArea;

    public GameObject DropLightArea;

    //Build Menu
    //Main Menu Buttons
    public GameObject HomeButton;
    public GameObject ZoomOutButton;
    public GameObject ZoomInButton;
    public GameObject ExitButton;
    /// <summary>
    /// The player's own tower. CreateGroundFloor also writes each ground tile here, so it only
    /// holds the tower once Start has passed the base creation step. GoHome, the camera start
    /// position and the placement offset in ConfirmPlacement all read its x coordinate.
    /// </summary>
    public GameObject MyCapitalTower;
    /// <summary>
    /// Object that the flight, bomb, rotate and shoot buttons act on. It must be set, and must
    /// carry the component the pressed button calls into, or the call throws a
    /// NullReferenceException.
    /// </summary>
    public GameObject SelectedGameObject;

    //Cost Items
    public UILabel CostMoneyLabel;
    public UILabel CostEnergyLabel;

    /// <summary>
    /// Current zoom step, read by ZoomFunction; only 1 to 6 map to a camera setting. GoHome resets
    /// it to 1 and LiftUp forces 6.
    /// </summary>
    public int ZoomAmount;

    public AudioClip ButtonClick1;
    public AudioClip ButtonClick2;
    public AudioClip ButtonClick3;

    /// <summary>
    /// Amount ConfirmPlacement subtracts from the stored Money value. It is read at confirm time,
    /// so it must hold the cost of the object being placed before ConfirmPlacement runs.
    /// </summary>
    public int CostUserObject;

    //Tutorial
    public bool IsTutorialPopups;
    public GameObject TutorialPopups;
    public GameObject TutorialOnButton;
    public GameObject TutorialOffButton;
    public Sprite TutorialOnTexture;
    public Sprite TutorialOffTexture;

    //MultiPlayer
    public bool IsMultiplayer;

    /// <summary>
    /// Holds the RoomChat component used for join and leave messages and chat refreshes; it is only
    /// used when IsMultiplayer is true.
    /// </summary>
    public GameObject InRoomChatObject;

    public GameObject ConfirmPlacementButton;

    /// <summary>
    /// Prefab cloned by CreateGroundFloor, once for each ground tile.
    /// </summary>
    public GameObject GroundFloor;

    public GameObject GhostObject;

    public GameObject GameObjectText;


    public GameObject GlobalChatTab;

    // Flying

    public GameObject AircraftFuelGuage;

	/// <summary>
	/// Taken from the gauge sprite's width in Start, in single-player only; in multiplayer it keeps
	/// its serialized value.
	/// </summary>
	public float FuelGuageWidth;



    //Analytics

    public int TotalObjectsBuilt;

    //Level Analysis
    private string leveldebug = string.Empty;

    /// <summary>
    /// Last structure spawned by ConfirmPlacement. It stays null until something has been placed
    /// in this session.
    /// </summary>
    private GameObject go;



    /// <summary>
    /// Fills the info panel. Child 0 of GameObjectText must carry the title UILabel and child 1 the
    /// description UILabel, because the children are taken by index. The panel is then activated.
    /// </summary>
    public void ChangeObjectText(string title, string description){
        GameObject Title = GameObjectText.transform.GetChild (0).gameObject;
        GameObject Desc = GameObjectText.transform.GetChild (1).gameObject;
        Title.GetComponent<UILabel> ().text = title;
        Desc.GetComponent<UILabel> ().text = description;
        NGUITools.SetActive (GameObjectText, true);
    }

    /// <summary>
    /// Lays amount ground tiles in a row at y -6.48, 9.93 units apart and starting at x 0. With
    /// Start's 80 tiles the last one sits at x 79 × 9.93 = 784.47. Zero or a negative amount
    /// creates nothing.
    /// </summary>
    public void CreateGroundFloor(int amount){

        for (int i = 0; i < amount; i++) {
            float width = i * 9.93f;
            var activefloor = Instantiate (GroundFloor);
            // Each new tile overwrites MyCapitalTower, so after the loop it points at the last
            // tile; Start replaces it with the real tower right after this call.
            MyCapitalTower = activefloor;
            activefloor.transform.position = new Vector3 (width, -6.48f, 0);
            activefloor.isStatic = true;
		}

	}



    /// <summary>
    /// The text is shown exactly as passed in, with no number formatting; the money label setter
    /// below works the same way.
    /// </summary>
    public void ChangeEneryCostLabel(string txt){
        CostEnergyLabel.text = txt;
    }
    public void ChangeMoneyCostLabel(string txt){
        CostMoneyLabel.text = txt;
    }


    public void ShowConfirmObjectButton(){
		NGUITools.SetActive (ConfirmPlacementButton, true);
	}
    public void HideConfirmObjectButton()
    {
        NGUITools.SetActive(ConfirmPlacementButton, false);
    }

    /// <summary>
    /// HideAllMenus first clears the build panels, top-left button, home button and info text. The
    /// flight controls and the ammo panel are then shown together. LeftSideMenu is not touched.
    /// </summary>
    public void OpenAircraftFlightMenu(){
		HideAllMenus ();
		NGUITools.SetActive (AircraftFlightMenu, true);
        NGUITools.SetActive(AmmoMenu, true);



	}
    /// <summary>
    /// Same clearing as the aircraft version, but only the missile controls are shown, without the
    /// ammo panel.
    /// </summary>
    public void OpenMissilesFlightMenu(){
        HideAllMenus();
        NGUITools.SetActive(MissileFlightMenu, true);



    }
    /// <summary>
    /// Hides only the flight controls; the ammo panel opened with them stays visible.
    /// </summary>
    public void CloseAircraftFlightMenu(){
		NGUITools.SetActive (AircraftFlightMenu, false);

	}
	/// <summary>
	/// Calls into the selected object's Airplane component, so SelectedGameObject must be set and
	/// must carry one.
	/// </summary>
	public void RelockAircraftInLaunchPad(){
		SelectedGameObject.GetComponent<Airplane> ().RelockAircraft ();
	}


    public void CloseMissilesFlightMenu(){
        NGUITools.SetActive(MissileFlightMenu, false);
    }
	/// <summary>
	/// Fly and Launch both go through the selected object's Flight component, so they need a
	/// selection that has Flight.
	/// </summary>
	public void Fly(){
        SelectedGameObject.GetComponent<Flight>().Fly();
    }
    public void Launch()
    {
        SelectedGameObject.GetComponent<Flight>().LaunchMissile();
    }

    public void DropBomb(){
		SelectedGameObject.GetComponent<Airplane> ().DropBomb ();
	}

    /// <summary>
    /// Stretches the drop light area on x only: size 2 gives a scale of (2, 1, 1). y and z are
    /// reset to 1 on each call.
    /// </summary>
    public void ChangeLightAreaSize(float size){
        DropLightArea.transform.localScale = new Vector3(size, 1, 1);
    }

    /// <summary>
    /// In multiplayer the application quits whenever Unity sends this message; single-player
    /// ignores it.
    /// </summary>
    void OnApplicationPause()
    {
        if (IsMultiplayer)
        {
            Application.Quit();
        }
    }



    // Use this for initialization
    void Start() {

        // Restores the saved language before any panel text is built.
        Localization.language = PlayerPrefs.GetString("Language");

        // Being in a Photon room when the scene starts is what selects multiplayer. IsMultiplayer
        // is set here, and every later branch in this class reads that flag instead of asking
        // Photon again.
        if (PhotonNetwork.inRoom)
        {

            IsMultiplayer = true;
            NGUITools.SetActive(ChatArea, true);

            var username = PlayerPrefs.GetString("MyUserName");

            // The join message wraps the stored user name in NGUI colour markup and goes to the
            // room chat; the chat view is then refreshed.
            var ChatString = "[FF0000]User [-][E38800]" + username + "[-][FF0000] has entered the game[-]";

            InRoomChatObject.GetComponent<RoomChat>().DoGlobalChat(ChatString);

            InRoomChatObject.GetComponent<RoomChat>().UpdateChat();

            // Reports the session to Unity Analytics, with the user name and the room name as
            // parameters.
            Analytics.CustomEvent("newMultiplayer", new Dictionary<string, object>
				{
					{ "user", username },
					{ "room", PhotonNetwork.room.name }
				});
        }
        else
        {
            // Levels 1 to 5 each attach the matching AI component to this object. Any other stored
            // value attaches none, including the 0 that GetInt returns for a missing key.
            var loadlevel = PlayerPrefs.GetInt("Level");

            if (loadlevel == 1)
            {
                gameObject.AddComponent<AI1>();
            }
            else if (loadlevel == 2)
            {
                gameObject.AddComponent<AI2>();
            }
            else if (loadlevel == 3)
            {
                gameObject.AddComponent<AI3>();
            }
            else if (loadlevel == 4)
            {
                gameObject.AddComponent<AI4>();
            }
            else if (loadlevel == 5)
            {
                gameObject.AddComponent<AI5>();
            }
            FuelGuageWidth = AircraftFuelGuage.GetComponent<UI2DSprite>().width;
            // Single-player sessions report the user name and level number instead of a room.
            Analytics.CustomEvent("newSinglePlayer", new Dictionary<string, object>
                {
                    { "user", PlayerPrefs.GetString("MyUserName") },
                    { "level", loadlevel }
                });


            NGUITools.SetActive(ChatArea, false);

            IsMultiplayer = false;


        }

        // Eighty tiles are created in both modes, before the tower exists.
        CreateGroundFloor(80);



        if (IsMultiplayer)
        {
            // Create Multiplayer Base

			var sortedplayers = new List<string>();
			
			// Collecting and sorting the names gives the same order on clients that see the same
			// player list, so each client can work out its own slot without exchanging anything.
			foreach(PhotonPlayer player in PhotonNetwork.playerList){
				sortedplayers.Add(player.name);
				
			}
			sortedplayers.Sort();
			
			
			// i counts from 1. With two players named alpha and bravo, alpha's tower goes to x =
			// 160 × 1 = 160 and bravo's to 320. If two players share a name, both match the first
			// entry and get the same slot. If no name matches, MyCapitalTower keeps the last
			// ground tile.
			var i = 0;
			foreach(string player in sortedplayers)
			{
				i += 1;
				if(PhotonNetwork.player.name == player)
				{
						
					var position = 160 * i;
                    // Turns the handling of incoming Photon messages back on just before the
                    // networked tower is created.
                    PhotonNetwork.isMessageQueueRunning = true;

					// The tower is created through Photon so that other clients see it, at y 6,
					// and SmoothSyncMovement is added; the loop stops at the first name match.
					MyCapitalTower = PhotonNetwork.Instantiate("maintower",new Vector3(position,6f,0), Quaternion.identity, 0);
					MyCapitalTower.AddComponent<SmoothSyncMovement>();
					break;
				}
			}

            
        }
        else
        {
            // Create Single Base


			MyCapitalTower  = Instantiate(Resources.Load("maintower")) as GameObject;
            // In single-player the tower is loaded from Resources and always placed at x 150, y 6.
            MyCapitalTower.transform.position = new Vector3(150f, 6f, 0);

        }
        // Both modes meet here: the tower is marked as owned by this client, handed to the
        // placement pointer, and the pointer is switched off.
        MyCapitalTower.GetComponent<Health>().IsOwner = true;


        PlacementExactLocation.GetComponent<PointerPlace>().MyCapitalTower = MyCapitalTower;
		PlacementExactLocation.gameObject.SetActive(false);
        NGUITools.SetActive(HomeButton, false);


        // First panel layout: of the panels switched in this block, only BuildingMenu ends up
        // visible. The exit confirmation and the language menu start hidden.
        NGUITools.SetActive(BuildingMenu, true);
		NGUITools.SetActive (ExitButton, false);
		NGUITools.SetActive (CannonShootMenu, false);
		NGUITools.SetActive (CannonMenu, false);
		NGUITools.SetActive (AirCraftMenu, false);
		NGUITools.SetActive (AmmoMenu, false);
		NGUITools.SetActive (PlacementIconArea, false);
		NGUITools.SetActive (ConfirmExitMenu, false);
		NGUITools.SetActive (RebarMenu, false);
		NGUITools.SetActive (TopLeftMenu, false);
		NGUITools.SetActive (AircraftFlightMenu, false);
        NGUITools.SetActive(MissileFlightMenu, false);
        NGUITools.SetActive(MenuMenu, false);
        NGUITools.SetActive(GlobalChatTab, false);
        NGUITools.SetActive(CantPlacementIconArea, false);
        NGUITools.SetActive(LanguageMenu, false);


        // Centres the camera on the tower's x, with y fixed at 0.4 and z at -10, the same z that
        // each zoom step uses.
        Camera.main.transform.position = new Vector3(MyCapitalTower.transform.position.x, 0.4f, -10f);
        // Each session starts with 110 money in PlayerPrefs, overwriting any stored amount;
        // ConfirmPlacement spends from this value.
        PlayerPrefs.SetInt("Money", 110);


        // A stored Tutorial value of 1 turns popups on; any other value, including a missing key,
        // leaves them off. The two buttons swap sprites so that the button matching the current
        // state shows the On texture.
        if (PlayerPrefs.GetInt("Tutorial") == 1){
            IsTutorialPopups = true;
            NGUITools.SetActive(TutorialPopups, true);
            TutorialOnButton.GetComponent<UI2DSprite>().sprite2D = TutorialOnTexture;
            TutorialOffButton.GetComponent<UI2DSprite>().sprite2D = TutorialOffTexture;
        }
        else{
            IsTutorialPopups = false;
            NGUITools.SetActive(TutorialPopups, false);
            TutorialOnButton.GetComponent<UI2DSprite>().sprite2D = TutorialOffTexture;
            TutorialOffButton.GetComponent<UI2DSprite>().sprite2D = TutorialOnTexture;
        }
	}



	/// <summary>
	/// Same as the off case in Start, and it also saves the choice so the next Start reads 0.
	/// </summary>
	public void TurnOffTutorial(){
        IsTutorialPopups = false;
        NGUITools.SetActive(TutorialPopups, false);
        TutorialOnButton.GetComponent<UI2DSprite>().sprite2D = TutorialOffTexture;
        TutorialOffButton.GetComponent<UI2DSprite>().sprite2D = TutorialOnTexture;
        PlayerPrefs.SetInt("Tutorial", 0);


	}
	/// <summary>
	/// Saves the on state, then calls OpenMainMenu and GoHome. Each of those toggles, so the
	/// top-left menu and the right menu end up opposite to how they were before.
	/// </summary>
	public void TurnOnTutorial(){
        IsTutorialPopups = true;
        NGUITools.SetActive(TutorialPopups, true);
        TutorialOnButton.GetComponent<UI2DSprite>().sprite2D = TutorialOnTexture;
        TutorialOffButton.GetComponent<UI2DSprite>().sprite2D = TutorialOffTexture;
        PlayerPrefs.SetInt("Tutorial", 1);
        OpenMainMenu();
        GoHome();
	}

    /// <summary>
    /// The chat tab and MenuMenu swap visibility: opening the tab hides MenuMenu, and closing it
    /// shows MenuMenu again.
    /// </summary>
    public void OpenGlobalChatTab(){
        NGUITools.SetActive(MenuMenu, false);
        NGUITools.SetActive(GlobalChatTab, true);
    }
    public void CloseGlobalChatTab(){
        NGUITools.SetActive(MenuMenu, true);
        NGUITools.SetActive(GlobalChatTab, false);
    }

    /// <summary>
    /// Opening the top-left menu also hides the cannon shooting controls; closing it does not bring
    /// them back.
    /// </summary>
    public void OpenMainMenu(){

        if (MainMenuOpen){

            NGUITools.SetActive(TopLeftMenu, false);
            MainMenuOpen = false;
        }
        else{

            NGUITools.SetActive(TopLeftMenu, true);
            NGUITools.SetActive(CannonShootMenu, false);
            MainMenuOpen = true;
        }
    }

    /// <summary>
    /// Tracks LanguageMenu's visibility for OpenLanguageMenu's toggle; it starts false, matching
    /// the panel that Start hides.
    /// </summary>
    bool lanOpen;
    public void OpenLanguageMenu(){
        if (lanOpen){
            NGUITools.SetActive(LanguageMenu, false);
            lanOpen = false;
        }else{
            
            NGUITools.SetActive(LanguageMenu, true);
            lanOpen = true;
        }
    }
    /// <summary>
    /// Each LanguageTo method saves the choice for the next Start, applies it at once through
    /// NGUI's Localization, and toggles the language menu, which closes it when the method is
    /// called from that menu.
    /// </summary>
    public void LanguageToEnglish(){
        PlayerPrefs.SetString("Language", "English");
        Localization.language = "English";
        OpenLanguageMenu();
    }
    public void LanguageToRussian(){
        PlayerPrefs.SetString("Language", "Russian");
        Localization.language = "Russian";
        OpenLanguageMenu();
    }
    public void LanguageToSpanish(){
        PlayerPrefs.SetString("Language", "Spanish");
        Localization.language = "Spanish";
        OpenLanguageMenu();
    }
    public void LanguageToFrench(){
        PlayerPrefs.SetString("Language", "French");
        Localization.language = "French";
        OpenLanguageMenu();
    }
    public void LanguageToChinese(){
        PlayerPrefs.SetString("Language", "Chinese");
        Localization.language= "Chinese";
        OpenLanguageMenu();
    }
    public void LanguageToJapanese(){
        PlayerPrefs.SetString("Language", "Japanese");
        Localization.language = "Japanese";
        OpenLanguageMenu();
    }
    public void LanguageToGerman(){
        PlayerPrefs.SetString("Language", "German");
        Localization.language = "German";
        OpenLanguageMenu();

    }



    /// <summary>
    /// RightMenuOpen chooses between two layouts, and the flag is inverted at the end. When set,
    /// this hides the build panels, home, exit, the top-left button and MenuMenu, and removes the
    /// placement ghost. When clear, it shows home, exit, MenuMenu and the top-left button, and
    /// hides the build panels and info text.
    /// </summary>
    public void OpenRightMenu(){
        if(IsMultiplayer)
        {
            InRoomChatObject.GetComponent<RoomChat>().UpdateChat();
        }
        
        if (RightMenuOpen){
            AudioSource.PlayClipAtPoint(ButtonClick2, transform.position);
            NGUITools.SetActive(BuildingMenu, false);
            NGUITools.SetActive(AirCraftMenu, false);
            NGUITools.SetActive(CannonMenu, false);
            NGUITools.SetActive(AmmoMenu, false);
            NGUITools.SetActive(RebarMenu, false);
            NGUITools.SetActive(HomeButton, false);
            NGUITools.SetActive(ExitButton, false);
            NGUITools.SetActive(TopLeftMenuButton, false);
            NGUITools.SetActive(PlacementIconArea, false);
            NGUITools.SetActive(MenuMenu, false);
 
              
            PlacementExactLocation.gameObject.SetActive(false);

            // The pointer is found as the main camera's child named PlacementExact. Its ghost
            // object is destroyed and its cannot-place marker hidden, so no placement preview
            // stays in the scene.
            Destroy(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject);
            NGUITools.SetActive(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().CannotPlaceHere, false);


            RightMenuOpen = false;
        }
        else{
            // Opening plays ButtonClick1 and closing plays ButtonClick2, so each direction has its
            // own sound.
            AudioSource.PlayClipAtPoint(ButtonClick1, transform.position);
            NGUITools.SetActive(HomeButton, true);
            NGUITools.SetActive(ExitButton, true);
            NGUITools.SetActive(MenuMenu, true);
            if(IsMultiplayer)
            {
                InRoomChatObject.GetComponent<RoomChat>().UpdateChat();
            }
           
            NGUITools.SetActive(CannonShootMenu, false);
            NGUITools.SetActive(BuildingMenu, false);
            NGUITools.SetActive(AirCraftMenu, false);
            NGUITools.SetActive(CannonMenu, false);
            NGUITools.SetActive(AmmoMenu, false);
            NGUITools.SetActive(RebarMenu, false);

            PlacementExactLocation.gameObject.SetActive(false);

            NGUITools.SetActive(PlacementIconArea, false);
            NGUITools.SetActive(TopLeftMenuButton, true);
            PlacementExactLocation.gameObject.SetActive(false);
            NGUITools.SetActive(GameObjectText, false);
            NGUITools.SetActive(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().CannotPlaceHere, false);
            RightMenuOpen = true;
        }
	}
    /*Open Generic Left Menus */


    public void OpenRebarMenu(){
        // All five category openers follow one pattern. They play ButtonClick3, show LeftSideMenu
        // with only this category's panel, hide the right-side buttons and cannon controls, and
        // drop any placement ghost. They also clear RightMenuOpen, so the next OpenRightMenu call
        // takes its opening branch.
        AudioSource.PlayClipAtPoint(ButtonClick3, transform.position);
        NGUITools.SetActive(LeftSideMenu, true);
        NGUITools.SetActive(CannonMenu, false);
        NGUITools.SetActive(BuildingMenu, false);
        NGUITools.SetActive(AirCraftMenu, false);
        NGUITools.SetActive(RebarMenu, true);
        NGUITools.SetActive(AmmoMenu, false);
        PlacementExactLocation.gameObject.SetActive(false);
        NGUITools.SetActive(TopLeftMenuButton, false);
        NGUITools.SetActive(PlacementIconArea, false);
        NGUITools.SetActive(HomeButton, false);
        NGUITools.SetActive(MenuMenu, false);
        NGUITools.SetActive(CannonShootMenu, false);
        RightMenuOpen = false;

        Destroy(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject);
        NGUITools.SetActive(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().CannotPlaceHere, false);

        // UpdateLockedObjects runs before Reposition, so the grid is laid out after the items'
        // lock state has been refreshed.
        GetComponent<UnlockObjects>().UpdateLockedObjects();
        RebarMenu.GetComponentInChildren<UIGrid>().Reposition();
        // The info panel text comes from localization keys, so it follows the language chosen in
        // the language menu.
        ChangeObjectText(Localization.Get("MaterialText"), Localization.Get("MaterialDesc"));
	}
    /// <summary>
    /// Same pattern as OpenRebarMenu, with AmmoMenu as the shown panel. The cannon shoot and
    /// aircraft flight menus also show AmmoMenu directly, without the lock refresh done here.
    /// </summary>
    public void OpenAmmoMenu(){
        AudioSource.PlayClipAtPoint(ButtonClick3, transform.position);
        NGUITools.SetActive(LeftSideMenu, true);
        NGUITools.SetActive(CannonMenu, false);
        NGUITools.SetActive(BuildingMenu, false);
        NGUITools.SetActive(AirCraftMenu, false);
        NGUITools.SetActive(RebarMenu, false);
        NGUITools.SetActive(AmmoMenu, true);
        PlacementExactLocation.gameObject.SetActive(false);
        NGUITools.SetActive(TopLeftMenuButton, false);
        NGUITools.SetActive(PlacementIconArea, false);
        NGUITools.SetActive(HomeButton, false);
        NGUITools.SetActive(MenuMenu, false);
        NGUITools.SetActive(CannonShootMenu, false);
        RightMenuOpen = false;

		Destroy(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject);
		NGUITools.SetActive(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().CannotPlaceHere, false);
					

        GetComponent<UnlockObjects>().UpdateLockedObjects();
        AmmoMenu.GetComponentInChildren<UIGrid>().Reposition();

        ChangeObjectText(Localization.Get("AmmoText"), Localization.Get("AmmoDesc"));

    }
    /// <summary>
    /// Same pattern, with BuildingMenu, the panel Start leaves open.
    /// </summary>
    public void OpenBuildingMenu(){
        AudioSource.PlayClipAtPoint(ButtonClick3, transform.position);
        NGUITools.SetActive(LeftSideMenu, true);
        NGUITools.SetActive(CannonMenu, false);
        NGUITools.SetActive(BuildingMenu, true);
        NGUITools.SetActive(AirCraftMenu, false);
        NGUITools.SetActive(AmmoMenu, false);
        NGUITools.SetActive(RebarMenu, false);
        PlacementExactLocation.gameObject.SetActive(false);
        NGUITools.SetActive(TopLeftMenuButton, false);
        NGUITools.SetActive(PlacementIconArea, false);
        NGUITools.SetActive(HomeButton, false);
        NGUITools.SetActive(CannonShootMenu, false);
        NGUITools.SetActive(MenuMenu, false);
        RightMenuOpen = false;

        Destroy(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject);
		NGUITools.SetActive(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().CannotPlaceHere, false);


        GetComponent<UnlockObjects>().UpdateLockedObjects();
        BuildingMenu.GetComponentInChildren<UIGrid>().Reposition();
        ChangeObjectText(Localization.Get("StructuresText"), Localization.Get("StructuresDesc"));

    }

    /// <summary>
    /// Same pattern, with CannonMenu as the shown panel.
    /// </summary>
    public void OpenCannonMenu(){
        AudioSource.PlayClipAtPoint(ButtonClick3, transform.position);
        NGUITools.SetActive(LeftSideMenu, true);
        NGUITools.SetActive(BuildingMenu, false);
        NGUITools.SetActive(CannonMenu, true);
        NGUITools.SetActive(AirCraftMenu, false);
        NGUITools.SetActive(AmmoMenu, false);
        NGUITools.SetActive(RebarMenu, false);
        PlacementExactLocation.gameObject.SetActive(false);
        NGUITools.SetActive(TopLeftMenuButton, false);
        NGUITools.SetActive(PlacementIconArea, false);
        NGUITools.SetActive(HomeButton, false);
        NGUITools.SetActive(CannonShootMenu, false);
        NGUITools.SetActive(MenuMenu, false);
        RightMenuOpen = false;

        Destroy(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject);
		NGUITools.SetActive(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().CannotPlaceHere, false);


        GetComponent<UnlockObjects>().UpdateLockedObjects();
        CannonMenu.GetComponentInChildren<UIGrid>().Reposition();
        ChangeObjectText(Localization.Get("WeaponsText"), Localization.Get("WeaponsDesc"));
    }
    /// <summary>
    /// Same pattern, with AirCraftMenu as the shown panel.
    /// </summary>
    public void OpenAirCraftMenu(){
        AudioSource.PlayClipAtPoint(ButtonClick3, transform.position);
        NGUITools.SetActive(LeftSideMenu, true);
        NGUITools.SetActive(BuildingMenu, false);
        NGUITools.SetActive(CannonMenu, false);
        NGUITools.SetActive(AirCraftMenu, true);
        NGUITools.SetActive(RebarMenu, false);
        NGUITools.SetActive(AmmoMenu, false);
        PlacementExactLocation.gameObject.SetActive(false);
        NGUITools.SetActive(TopLeftMenuButton, false);
        NGUITools.SetActive(PlacementIconArea, false);
        NGUITools.SetActive(HomeButton, false);
        NGUITools.SetActive(MenuMenu, false);
        NGUITools.SetActive(CannonShootMenu, false);
        RightMenuOpen = false;

        Destroy(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject);
		NGUITools.SetActive(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().CannotPlaceHere, false);


        GetComponent<UnlockObjects>().UpdateLockedObjects();
        AirCraftMenu.GetComponentInChildren<UIGrid>().Reposition();
        ChangeObjectText(Localization.Get("AirText"), Localization.Get("AirDesc"));

    }



	
	/// <summary>
	/// Checked every frame. Escape only opens the exit confirmation and does not leave by itself;
	/// the Menu key toggles the top-left menu.
	/// </summary>
	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape)) {
			
			ExitGame();
        }
        if (Input.GetKeyDown(KeyCode.Menu)){
            OpenMainMenu();
        }
	}




	/// <summary>
	/// Forces the widest zoom step (6: orthographic size 90, camera y 17) before telling the
	/// selected Flight object to lift.
	/// </summary>
	public void LiftUp(){
		ZoomAmount = 6;
		ZoomFunction ();
		SelectedGameObject.GetComponent<Flight> ().LiftUp ();

	}
	/// <summary>
	/// The rotation buttons choose by component: a selection with a Cannon rotates the cannon, and
	/// any other selection is treated as having Flight. A selection with neither makes GetComponent
	/// return null, and the call throws.
	/// </summary>
	public void RotateObjectLeft(){
		if (SelectedGameObject.GetComponent<Cannon> () == null) {
						SelectedGameObject.GetComponent<Flight> ().RotateLeft ();
				} else {
						SelectedGameObject.GetComponent<Cannon>().RotateLeft();
				}

    }

    public void RotateObjectRight(){
		if (SelectedGameObject.GetComponent<Cannon> () == null) {
						SelectedGameObject.GetComponent<Flight> ().RotateRight ();
						
				} else {
			SelectedGameObject.GetComponent<Cannon>().RotateRight();
				}

    }
    public void StopAllRotate(){
		if (SelectedGameObject.GetComponent<Cannon> () == null) {
			SelectedGameObject.GetComponent<Flight> ().StopRotate ();
		} else {
						SelectedGameObject.GetComponent<Cannon>().StopAllRotate();
				}
    }
    /// <summary>
    /// Only selections with a Cannon fire; for any other selection this does nothing.
    /// </summary>
    public void Shoot(){
        if (SelectedGameObject.GetComponent<Cannon>() != null){


            SelectedGameObject.GetComponent<Cannon>().Shoot();
            var CPUTime = Time.timeSinceLevelLoad;

            // The ammo type comes from a scene object named SelectedAmmo, looked up by name on
            // each shot; that object must exist and must carry a ChangeAmmo component.
            string ammotype = GameObject.Find("SelectedAmmo").GetComponent<ChangeAmmo>().BulletName;

			// Appends one line per shot to leveldebug, written as an else-if branch keyed on whole
			// seconds since level load: a shot at 12.7 s gives RealTime == 12. The whole
			// accumulated text is logged each time, so each log entry grows with every action.
			leveldebug += "else if (RealTime == " + (int)CPUTime + ") { ShootCannon(" + SelectedGameObject.name + ", " + "\"" + ammotype + "\"" + "); } \n";
			Debug.Log (leveldebug);
        }
	}

	/// <summary>
	/// Hides the build, ammo and cannon panels, the right-side buttons, the cannot-place marker and
	/// the info text. LeftSideMenu, the flight menus and the placement pointer are left as they
	/// are.
	/// </summary>
	public void HideAllMenus () {
		NGUITools.SetActive (CannonMenu, false);
		NGUITools.SetActive (BuildingMenu, false);
        NGUITools.SetActive(AirCraftMenu, false);
        NGUITools.SetActive(AmmoMenu, false);
        NGUITools.SetActive(RebarMenu, false);
        NGUITools.SetActive(TopLeftMenuButton, false);
        NGUITools.SetActive(PlacementIconArea, false);
        NGUITools.SetActive(HomeButton, false);
        NGUITools.SetActive(CannonShootMenu, false);
        NGUITools.SetActive(MenuMenu, false);
        NGUITools.SetActive(CantPlacementIconArea, false);
        NGUITools.SetActive(GameObjectText, false);
    }
    /// <summary>
    /// Shows the cannon controls together with AmmoMenu, and hides the other category panels, the
    /// right-side buttons, the info text and the pointer. Like the category openers, it clears
    /// RightMenuOpen.
    /// </summary>
    public void OpenCannonShootMenu(){
        

        NGUITools.SetActive(LeftSideMenu, true);
		NGUITools.SetActive (CantPlacementIconArea, false);
		NGUITools.SetActive (CannonMenu, false);
        NGUITools.SetActive(BuildingMenu, false);
        NGUITools.SetActive(AirCraftMenu, false);
		NGUITools.SetActive (RebarMenu, false);
        NGUITools.SetActive(GameObjectText, false);
        PlacementExactLocation.gameObject.SetActive(false);
        NGUITools.SetActive(TopLeftMenuButton, false);
        NGUITools.SetActive(PlacementIconArea, false);
        NGUITools.SetActive(HomeButton, false);
        NGUITools.SetActive(MenuMenu, false);
        NGUITools.SetActive (CannonShootMenu, true);
        NGUITools.SetActive(AmmoMenu, true); 
        RightMenuOpen = false;



    }
    /// <summary>
    /// Hides the pair that OpenCannonShootMenu shows, plus the info text; CloseCannonMenu below
    /// hides only the cannon controls.
    /// </summary>
    public void CloseCannonShootMenu(){
        NGUITools.SetActive(AmmoMenu, false);
        NGUITools.SetActive(CannonShootMenu, false);
		NGUITools.SetActive (GameObjectText, false);

    }
    /// <summary>
    /// Reads the ghost's current position from the pointer under the camera before spawning; only x
    /// and y are used, and z is set to 0.
    /// </summary>
    public void ConfirmPlacement(){
        Vector3 position = Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().CurrentGhostLocation;
		                
        // PlaceableObject picks a prefab by exact, case-sensitive name: "moneygen" loads
        // MoneyGenerator. In multiplayer the object is created through PhotonNetwork.Instantiate
        // at the origin, given PhotonView and SmoothSyncMovement, then moved. In single-player it
        // is loaded from Resources. PlaceableObject must match one of these names for go to be
        // assigned.
        if (PlaceableObject == "powerplant") {
					
		
						if (IsMultiplayer) {
								go = PhotonNetwork.Instantiate ("powerplant", Vector3.zero, Quaternion.identity, 0);
                                go.AddComponent<PhotonView>();
                                go.AddComponent<SmoothSyncMovement>();
                        } else {
								go = Instantiate (Resources.Load ("powerplant")) as GameObject;
						}
				go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "comtower") {
				if (IsMultiplayer) {
						go = PhotonNetwork.Instantiate ("ComTower", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
						go = Instantiate (Resources.Load ("ComTower")) as GameObject;
				}
				go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "moneygen") {
				if (IsMultiplayer) {
						go = PhotonNetwork.Instantiate ("MoneyGenerator", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
						go = Instantiate (Resources.Load ("MoneyGenerator")) as GameObject;
				}
				go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "cannon") {
				if (IsMultiplayer) {
						                        go = PhotonNetwork.Instantiate ("Cannon", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
						go = Instantiate (Resources.Load ("Cannon")) as GameObject;
                }
                go.transform.position = new Vector3(position.x, position.y, 0);

        }

        else if (PlaceableObject == "AntiAirCannon") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("AntiAirCannon", Vector3.zero, Quaternion.identity, 0);
                            go.AddComponent<PhotonView>();
                            go.AddComponent<SmoothSyncMovement>();
                    } else {
							go = Instantiate (Resources.Load ("AntiAirCannon")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "Laser") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("Laser", Vector3.zero, Quaternion.identity, 0);
                            go.AddComponent<PhotonView>();
                            go.AddComponent<SmoothSyncMovement>();
                    } else {
							go = Instantiate (Resources.Load ("Laser")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "TallCannon") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("TallCannon", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("TallCannon")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "battlelab") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("BattleLab", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("BattleLab")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "launchpad") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("LaunchPad", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("LaunchPad")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "RebarVert") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("RebarVert", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
						// Only the multiplayer branch of RebarVert turns the object 90 degrees
						// about z; the single-player branch keeps the prefab's rotation.
						go.transform.Rotate(0,0,90);
                } else {
							go = Instantiate (Resources.Load ("RebarVert")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "RebarHori") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("RebarHori", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("RebarHori")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "HeavyRebarHori") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("HeavyRebarHori", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
						// As with RebarVert, only the networked copy is turned 90 degrees about z.
						go.transform.Rotate(0,0,90);
                } else {
							go = Instantiate (Resources.Load ("HeavyRebarHori")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "HeavyRebarVert") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("HeavyRebarVert", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("HeavyRebarVert")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "healthregen") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("HealthRegen", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("HealthRegen")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "missile") {
					if (IsMultiplayer) {
							

						go = PhotonNetwork.Instantiate ("Missile", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
						// Networked missiles are turned -90 degrees about z. The rotation of 0
						// applied to Missile2 below leaves it as spawned.
						go.transform.Rotate(0,0,-90);
                    
                    } else {
							go = Instantiate (Resources.Load ("Missile")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);

        }else if (PlaceableObject == "Missile2"){
        
            if (IsMultiplayer) {
                
                
                go = PhotonNetwork.Instantiate ("Missile2", Vector3.zero, Quaternion.identity, 0);
                go.AddComponent<PhotonView>();
                go.AddComponent<SmoothSyncMovement>();
                go.transform.Rotate(0,0,0);
            
            } else {
                go = Instantiate (Resources.Load ("Missile2")) as GameObject;
            }
            go.transform.position = new Vector3 (position.x, position.y, 0);
        
        }else if (PlaceableObject == "plane") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("AirPlane", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("AirPlane")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "jet") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("Jet", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("Jet")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "ShieldBuilding") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("ShieldBuilding", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("ShieldBuilding")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "NukePowerGen") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("NukePowerGen", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("NukePowerGen")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		} else if (PlaceableObject == "HeavyMoneyGen") {
					if (IsMultiplayer) {
							go = PhotonNetwork.Instantiate ("HeavyMoneyGen", Vector3.zero, Quaternion.identity, 0);
                        go.AddComponent<PhotonView>();
                        go.AddComponent<SmoothSyncMovement>();
                } else {
							go = Instantiate (Resources.Load ("HeavyMoneyGen")) as GameObject;
					}
					go.transform.position = new Vector3 (position.x, position.y, 0);
		}

		// The UserObject tag is set after the branch, on whichever prefab was chosen.
		go.tag = "UserObject";








        var CPUTime = Time.timeSinceLevelLoad;
        // width is the offset from the tower, not an absolute x: a ghost at x 170 with the tower
        // at 150 gives 20, written as 20f.
        var width = go.transform.position.x - MyCapitalTower.transform.position.x;

		// Appends a PlaceObject line holding the placeable name twice, the offset and the y, in
		// the same timed format that Shoot uses.
		leveldebug += "else if (RealTime == " + (int)CPUTime + ") { PlaceObject(\"" + PlaceableObject + "\", \"" + PlaceableObject + "\", " + width + "f, " + go.transform.position.y + "f); } \n";
		Debug.Log (leveldebug);

        // Counts placements for this session only; nothing in this class resets or saves it.
        TotalObjectsBuilt += 1;

        
        // The subtraction has no lower bound: with 110 stored and CostUserObject at 150, the
        // stored Money becomes -40.
        int newMoney = PlayerPrefs.GetInt("Money");
        newMoney -= CostUserObject;
        PlayerPrefs.SetInt("Money", newMoney);

		// The spawned object must carry a Health component, or marking it as owned throws.
		go.GetComponent<Health> ().IsOwner = true;
		
		PlacementExactLocation.gameObject.SetActive(false);




        // Locks are refreshed after the money change. The ghost is then destroyed so that the
        // preview does not stay next to the real object.
        GetComponent<UnlockObjects>().UpdateLockedObjects();
        Destroy(Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject);

        // Setting RightMenuOpen first forces OpenRightMenu into its closing branch, which hides
        // the build panels and right-side buttons and clears the flag again.
        RightMenuOpen = true;
        OpenRightMenu();


    }


    //Camera Stuff
    public void ZoomOut(){
       


        // ZoomOut stops at step 1 and ZoomIn at step 6, and both reapply ZoomFunction even when
        // the step did not change. A step outside 1 to 6 is not pulled back into range, and
        // ZoomFunction ignores it.
        if (ZoomAmount != 1)
        {
            ZoomAmount -= 1;

        }
       
        ZoomFunction();

    }
    public void ZoomIn(){
       

        if (ZoomAmount != 6){
            
			ZoomAmount += 1;
		}
        ZoomFunction();
    }



    /// <summary>
    /// Maps each step to an orthographic size and camera height, keeping x and a z of -10: step 1
    /// is 25 at y 1, 2 is 30 at 1.5, 3 is 40 at 4, 4 is 50 at 7, 5 is 70 at 12, and 6 is 90 at 17.
    /// </summary>
    public void ZoomFunction(){
        if (ZoomAmount == 1){
            Camera.main.orthographicSize = 25;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 1, -10);
		}else if (ZoomAmount == 2){
            Camera.main.orthographicSize = 30;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 1.5f, -10);

		}else if (ZoomAmount == 3){
            Camera.main.orthographicSize = 40;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 4, -10);
		}else if (ZoomAmount == 4){
            Camera.main.orthographicSize = 50;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 7, -10);
		}else if (ZoomAmount == 5){
            Camera.main.orthographicSize = 70;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 12, -10);
		}else if (ZoomAmount == 6){
            Camera.main.orthographicSize = 90;
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, 17, -10);
		}



    }




    //Exit Button
    public void ExitGame(){
        // Shows the confirmation panel only; leaving happens in ConfirmExitGame.
        NGUITools.SetActive(ConfirmExitMenu, true);
    }
    public void CancelExitGame(){
		NGUITools.SetActive(ConfirmExitMenu, false);
    }
    /// <summary>
    /// In multiplayer this posts a leave message to the room chat and leaves the Photon room, and
    /// the scene change waits for OnLeftRoom. In single-player it hides the panel and loads scene 0
    /// at once.
    /// </summary>
    public void ConfirmExitGame(){
        if (IsMultiplayer)
        {
            var username = PlayerPrefs.GetString("MyUserName");

            var ChatString = "[FF0000]User [-][E38800]" + username + "[-][FF0000] has just left the game[-]";

            InRoomChatObject.GetComponent<RoomChat>().DoGlobalChat(ChatString);



			PhotonNetwork.LeaveRoom();
        }else{
			NGUITools.SetActive(ConfirmExitMenu, false);
            Application.LoadLevel(0);

        }
	}

    /// <summary>
    /// Photon calls this after LeaveRoom completes. It hides the confirmation and returns to scene
    /// 0, which finishes the multiplayer exit.
    /// </summary>
    void OnLeftRoom()
    {
        NGUITools.SetActive(ConfirmExitMenu, false);
        Application.LoadLevel(0);

    }

    public void CloseCannonMenu(){
        NGUITools.SetActive(CannonShootMenu, false);
    }


    /// <summary>
    /// Puts the camera back at zoom step 1 over the tower (size 25, y 1, the same values as
    /// ZoomFunction's step 1) and then toggles the right menu, so the right-side layout flips as
    /// part of going home.
    /// </summary>
    public void GoHome(){
        AudioSource.PlayClipAtPoint(ButtonClick2, transform.position);

        Camera.main.orthographicSize = 25;
        Camera.main.transform.position = new Vector3(MyCapitalTower.transform.position.x, 1, -10);
        ZoomAmount = 1;
        OpenRightMenu();
    }




}
