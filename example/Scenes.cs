// The host's part: builds in code the two scenes and the prefabs that the engine would load
// from the project's scene and prefab files, with the values an inspector would set. Art is blank.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Host.Start calls Register once. It hands the two scene builders to the engine and builds every
/// prefab straight away.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Given to SplashGUI on the title screen.
    /// </summary>
    public const string Version = "2.1";

    public static void Register()
    {
        // The builders are passed here, not run, whereas RegisterPrefabs builds its objects
        // immediately.
        Engine.RegisterScene("title", BuildTitle);
        Engine.RegisterScene("framework", BuildGame);
        RegisterPrefabs();
    }

    // ---- helpers ----

    static GameObject Make(string name, GameObject parent = null, string tag = null)
    {
        var go = new GameObject(name);
        // The false flag keeps the child's local values rather than its world position.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    static GameObject Label(string name, GameObject parent, string text = "")
    {
        var go = Make(name, parent);
        go.AddComponent<UILabel>().text = text;
        return go;
    }

    /// <summary>
    /// Sets the world position on the z=0 plane and only the z rotation, returning the object for
    /// chaining.
    /// </summary>
    static GameObject At(this GameObject go, float x, float y, float angle = 0)
    {
        go.transform.position = new Vector3(x, y, 0);
        go.transform.eulerAngles = new Vector3(0, 0, angle);
        return go;
    }

    /// <summary>
    /// Reuses a component of that type if one is present. A second With on the same object
    /// therefore configures the same component, as RegisterPrefabs does for the main tower's
    /// Health.
    /// </summary>
    static T With<T>(this GameObject go, Action<T> set = null) where T : Component, new()
    {
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static GameObject Box(this GameObject go, float w, float h)
    {
        // Collider depth is always 1; only width and height vary.
        go.With<BoxCollider>(b => b.size = new Vector3(w, h, 1));
        return go;
    }

    /// <summary>
    /// Returns the first match in Engine.Objects. With duplicate names such as Label or Grid, that
    /// is whichever comes first.
    /// </summary>
    static GameObject Named(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }

    /// <summary>Points each empty GameObject, Transform and UILabel field of the script at the scene
    /// object of that name, making one under the parent where there is none, as the inspector links them.</summary>
    static void Wire(Component script, GameObject parent, params string[] skip)
    {
        foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Skipped names, and fields already holding a non-null object, are left alone, so
            // links set before Wire survive.
            if (skip.Contains(field.Name) || field.GetValue(script) is UnityEngine.Object o && o != null) continue;
            // Only GameObject, Transform and UILabel fields are linked; fields of other types keep
            // their values.
            if (field.FieldType != typeof(GameObject) && field.FieldType != typeof(Transform) && field.FieldType != typeof(UILabel)) continue;
            // A field links to an existing object of its own name anywhere in the scene. Only when
            // none exists is a new one made under parent, with a UILabel for label fields.
            var go = Named(field.Name) ?? (field.FieldType == typeof(UILabel) ? Label(field.Name, parent) : Make(field.Name, parent));
            // The found object is stored as itself, its transform or its UILabel, to fit the field
            // type.
            field.SetValue(script, field.FieldType == typeof(GameObject) ? go : field.FieldType == typeof(Transform) ? go.transform : (object)go.GetComponent<UILabel>());
        }
    }

    static GameObject Button(string name, GameObject parent, string caption = null)
    {
        var go = Make(name, parent);
        go.AddComponent<UIButton>();
        // The caption becomes a child named Label. Many buttons get one, so Host commands reach a
        // particular one with Label#n.
        if (caption != null) Label("Label", go, caption);
        return go;
    }

    // ---- scene 0: the title screen ----

    static void BuildTitle()
    {
        var root = Make("UI Root");
        // The title scripts share the root object; Wire links their object fields at the end.
        var splash = root.With<SplashGUI>(s => s.Version = Version);
        var login = root.With<LoginScript>();
        var chat = root.With<GlobalChat>();
        root.With<PhotonView>();

        Button("PlayButton", root, "PLAY");
        var menu = Make("GameMenu", root);
        var single = Make("SingleTab", menu);
        // Makes five buttons, Level1Button to Level5Button, captioned 1 to 5 with matching
        // LevelButton.Level values.
        for (int level = 1; level <= 5; level++)
        {
            int n = level;
            Button("Level" + n + "Button", single, "" + n).With<LevelButton>(b => b.Level = n);
        }
        var multi = Make("MultiplayerTab", menu);
        var notLogged = Make("NOTLoggedInTab", multi);
        Label("LogUsername", notLogged, "Enter a Username");
        Button("LoginButton", notLogged, "login");
        var password = Make("PasswordLogin", notLogged);
        Label("LogPassword", password);
        Button("LoginWithPassButton", password, "login");
        // Starts inactive.
        Label("LogErrorMess", notLogged, "Wrong username or password").SetActive(false);
        var logged = Make("LoggedInTab", multi);
        Label("LoggedUsername", logged);
        var create = Make("CreateMatchTab", logged);
        Label("NewRoomName", create);
        Button("MakeRoomButton", create, "make room");
        var join = Make("JoinMatchTab", logged);
        Make("OpenGamesGRID", join).With<UIGrid>();
        Label("NoRoomsLabel", join, "No rooms open");
        var register = Make("RegisterPasswordArea", logged);
        Label("SetPasswordLabel", register);
        Label("TrophyLabel", Make("TopUserInfo", root));
        var inRoom = Make("InRoomTab", root);
        Label("CurrentRoomNameLabel", inRoom);
        Make("UsersInRoomGRID", inRoom).With<UIGrid>();
        Label("AmountUserInRoomLabel", inRoom);
        Button("StartMultiplayerGameButton", inRoom, "start");
        Label("Label", Make("NewRoomNotification", root));
        Make("JoinGameButton", root).With<UI2DSprite>();
        Label("NewVersionAlert", root, "A new version is out");
        Label("GlobalChatLabel", root);

        // The demo battle's scenery.
        foreach (var (name, x, y) in new[] { ("AirPlane", -30f, 30f), ("AirPlaneTwo", -45f, 35f) })
        {
            // Both planes face -90 degrees with 3 by 1 colliders at their listed positions and
            // gravity off.
            var plane = Make(name, root).At(x, y, -90).Box(3, 1);
            plane.With<Rigidbody>(r => r.useGravity = false);
            plane.With<Airplane>();
            plane.With<Flight>();
        }
        // Named returns the first AirPlane found, and the drop point sits 2 units along that
        // plane's local x.
        Make("AirBombDrop", Named("AirPlane")).transform.localPosition = new Vector3(2, 0, 0);
        for (int i = 1; i <= 4; i++)
        {
            // Cannons stand at x 10, 20, 30 and 40 at y -5, tilted -40 degrees. Missiles stand at
            // x -20, -15, -10 and -5 and are kinematic.
            Make("Cannon" + i, root).At(10 * i, -5, -40).Box(2, 2).With<Cannon>();
            var missile = Make("Missile" + i, root).At(5 * i - 25, -4).Box(1, 2);
            missile.With<Rigidbody>(r => r.isKinematic = true);
            missile.With<Flight>();
        }
        Make("Jet1", root).At(-30, -4, -90).Box(3, 1).With<Flight>();

        // Wired last, after every object exists, so fields find the built objects by name instead
        // of getting new ones.
        Wire(splash, root);
        Wire(login, root);
        Wire(chat, root);
    }

    // ---- scene "framework": the game ----

    static readonly (string menu, string button, string key, int cost, int energy, int level, string ghost, float increaseY)[] Items =
    {
        ("BuildingMenu", "PowerPlantButton", "powerplant", 40, 0, 1, "ghost-powerplant", 1),
        ("BuildingMenu", "MoneyGenButton", "moneygen", 60, 5, 1, "ghost-MoneyGenerator", 1),
        ("BuildingMenu", "ComTowerButton", "comtower", 80, 5, 2, "ghost-ComTower", 1),
        ("BuildingMenu", "BattleLabButton", "battlelab", 100, 10, 3, "ghost-Battlelab", 1),
        ("BuildingMenu", "HealthRegenButton", "healthregen", 90, 10, 3, "ghost-HealthRegen", 1),
        ("BuildingMenu", "HeavyMoneyGenButton", "HeavyMoneyGen", 140, 10, 4, "ghost-HeavyMoneyGen", 1),
        ("BuildingMenu", "ShieldBuildingButton", "ShieldBuilding", 120, 15, 4, "ghost-ShieldBuilding", 1),
        ("BuildingMenu", "NukePowerGenButton", "NukePowerGen", 150, 0, 5, "ghost-NukePowerGen", 1),
        ("CannonMenu", "CannonButton", "cannon", 50, 10, 1, "ghost-Cannon", 1),
        ("CannonMenu", "TallCannonButton", "TallCannon", 70, 10, 2, "ghost-TallCannon", 1),
        ("CannonMenu", "AntiAirCannonButton", "AntiAirCannon", 80, 10, 3, "ghost-AntiAirCannon", 1),
        ("CannonMenu", "LaserButton", "Laser", 100, 20, 4, "ghost-Laser", 1),
        ("AirCraftMenu", "LaunchPadButton", "launchpad", 30, 0, 1, "ghost-LaunchPad", 0.5f),
        ("AirCraftMenu", "MissileButton", "missile", 40, 0, 1, "ghost-Missile", 1),
        ("AirCraftMenu", "Missile2Button", "Missile2", 60, 0, 2, "ghost-Missile2", 1),
        ("AirCraftMenu", "PlaneButton", "plane", 70, 0, 1, "ghost-AirPlane", 0.5f),
        ("AirCraftMenu", "JetButton", "jet", 100, 0, 3, "ghost-Jet", 0.5f),
        ("RebarMenu", "RebarHoriButton", "RebarHori", 10, 0, 1, "ghost-RebarHori", 0.5f),
        ("RebarMenu", "RebarVertButton", "RebarVert", 10, 0, 1, "ghost-RebarVert", 2),
        ("RebarMenu", "HeavyRebarHoriButton", "HeavyRebarHori", 20, 0, 2, "ghost-HeavyRebarHori", 0.5f),
        ("RebarMenu", "HeavyRebarVertButton", "HeavyRebarVert", 20, 0, 2, "ghost-HeavyRebarVert", 2),
    };

    static void BuildGame()
    {
        // Tutorial2 is made first so Tutorial1 can point at it. Tutorial3 comes later, so
        // Tutorial2's link to it is set afterwards by name.
        var tutorial = Make("TutorialPopups");
        var second = Make("Tutorial2", tutorial).With<TutorialButton>(t => t.WaitForOption = "");
        Make("Tutorial1", tutorial).With<TutorialButton>(t => { t.StartOpen = true; t.WaitForOption = "mainmenu"; t.NextTutorial = second.gameObject; });
        Make("Tutorial3", tutorial).With<TutorialButton>();
        second.NextTutorial = Named("Tutorial3");

        var root = Make("UI Root");
        // These are the root scripts for the game UI; Wire links their fields at the end.
        var master = root.With<MasterGUI>(m => m.ZoomAmount = 1);
        var bars = root.With<PowerBars>();
        var unlock = root.With<UnlockObjects>();

        // Tagged MainCamera and raised to y 0.4; the placement pointer is made as its child.
        var camera = Make("Main Camera", null, "MainCamera").At(0, 0.4f);
        camera.With<Camera>();
        var pointer = Make("PlacementExact", camera).With<PointerPlace>();
        Make("PlacementCloud", pointer.gameObject).With<ParticleSystem>();

        // The ground sits at y -6.48, with a 9.93 by 1 collider on its child.
        var floor = Make("GroundFloor").At(0, -6.48f);
        Make("GroundPeice", floor).Box(9.93f, 1);

        // The room chat object stays outside the UI root.
        var chat = Make("InRoomChat").With<RoomChat>();
        Label("ChatArea", root);
        // The chat label sits inside a UIInput, the arrangement that Host's type command fills.
        Label("ChatInput", Make("ChatInputField", root).With<UIInput>().gameObject);

        var left = Make("LeftSideMenu", root);
        // Each of the five menus gets a child named Grid. Because the grids share a name, later
        // lookups go through the menu's FindChild instead of Named.
        foreach (var menuName in new[] { "BuildingMenu", "CannonMenu", "AmmoMenu", "AirCraftMenu", "RebarMenu" })
            Make("Grid", Make(menuName, left)).With<UIGrid>();
        Make("SelectedAmmo", Named("AmmoMenu")).With<ChangeAmmo>();
        var ammoGrid = Named("AmmoMenu").transform.FindChild("Grid").gameObject;
        // The basic button keeps ChangeAmmo's default bullet; the tri-bomb button names TriBomb.
        Button("BulletBasicButton", ammoGrid, "basic").With<ChangeAmmo>();
        Button("TriBombButton", ammoGrid, "tri-bomb").With<ChangeAmmo>(a => a.BulletName = "TriBomb");
        // One button per Items row. Each row gives menu, button name, caption and key, cost,
        // energy, unlock level, ghost resource and IncreaseY. The PowerPlantButton row, for
        // example, is key powerplant, cost 40, energy 0, level 1.
        foreach (var item in Items)
        {
            var grid = Named(item.menu).transform.FindChild("Grid").gameObject;
            Button(item.button, grid, item.key).With<PlaceableButton>(p =>
            {
                p.PlaceableObject = item.key; p.Cost = item.cost; p.Energy = item.energy; p.UnlockLevel = item.level;
                // Ghost names match the ghost- prefabs that RegisterPrefabs makes, including its
                // ghost-Battlelab spelling.
                p.Ghost = Resources.Load(item.ghost) as GameObject; p.IncreaseY = item.increaseY;
            });
        }
        // One entry per row, in Items order, found by button name.
        unlock.ItemButtons = Items.Select(i => Named(i.button)).ToArray();

        var text = Make("GameObjectText", root);
        // The info panel starts inactive; labels added afterwards still become its children.
        text.SetActive(false);
        Label("ObjectTitle", text);
        Label("ObjectDesc", text);
        master.TutorialOnTexture = new Sprite { name = "TutorialOnTexture" };
        master.TutorialOffTexture = new Sprite { name = "TutorialOffTexture" };
        Make("TutorialOnButton", root).With<UI2DSprite>();
        Make("TutorialOffButton", root).With<UI2DSprite>();
        Make("AircraftFuelGuage", root).With<UI2DSprite>(s => s.width = 120);

        var health = Make("HeathBar", root);
        // Both total bars are 214 wide, and the total health bar's TweenColor starts disabled.
        Make("TotalHealthBar", health).With<UI2DSprite>(s => s.width = 214).gameObject.With<TweenColor>(t => t.enabled = false);
        Make("CurrentHealthBar", health).With<UI2DSprite>();
        Make("TotalPowerBar", health).With<UI2DSprite>(s => s.width = 214);
        Make("CurrentPowerBar", health).With<UI2DSprite>();
        var window = Make("WinLoseWindow", root);
        Label("Title", window);
        Label("Desc", window);
        Make("Stars", window);
        Label("Label", Make("TotalCoinsTab", window));
        var newCoins = Make("NewCoinsTab", window);
        Label("Label", newCoins, "coins");
        Label("CoinsLabel", newCoins);
        Label("MyMoneyLabel", root);
        var placing = Make("PlacementIconArea", root);
        Label("CostMoneyLabel", placing);
        Label("CostEnergyLabel", placing);
        // The confirm button and the cannot-place notice start inactive.
        Button("ConfirmPlacementButton", placing, "build").SetActive(false);
        Label("CannotPlaceHere", root, "Cannot place here").SetActive(false);

        // Set by hand before Wire, which then leaves these non-null fields alone.
        master.PlacementExactLocation = pointer.transform;
        master.GroundFloor = floor;
        master.InRoomChatObject = chat.gameObject;
        // The skipped fields stay as they are rather than getting new objects by name.
        Wire(master, root, "MyCapitalTower", "SelectedGameObject", "GhostObject");
        Wire(bars, root);
        Wire(pointer, root, "MyCapitalTower", "GhostObject", "ContactTransform");
        Wire(chat, root);
    }

    // ---- prefabs ----

    static GameObject Prefab(string name, float w, float h, int health = 0, string tag = null)
    {
        // Every prefab gets a Renderer. It gets a collider only when width is positive, so ghosts
        // and effects passed 0 get none. It gets Health, with a HudTextRender, only when health is
        // positive.
        var go = Make(name, null, tag);
        go.With<Renderer>();
        if (w > 0) go.Box(w, h);
        if (health > 0) { go.With<Health>(x => x.TotalHealth = health); go.With<HudTextRender>(); }
        return go;
    }

    static GameObject Gun(string name)
    {
        // Guns are 2 by 2 with health 40 and use 10 power. The barrel child sits 0.5 up at -45
        // degrees, and AIPlayer turns it 90 degrees more when it places a cannon.
        var go = Prefab(name, 2, 2, 40);
        var barrel = Make("Barrel", go);
        barrel.transform.localPosition = new Vector3(0, 0.5f, 0);
        barrel.transform.localAngle = -45;
        go.With<Cannon>(c => c.Barrel = barrel.transform);
        go.With<Power>(p => p.PowerUsed = 10);
        return go;
    }

    static GameObject Flyer(string name, float w, float h, float angle, bool plane)
    {
        // Planes get health 30, speed 12, free movement without gravity and an Airplane component.
        // Missiles get health 10, speed 15, gravity on and kinematic.
        var go = Prefab(name, w, h, plane ? 30 : 10);
        go.transform.localAngle = angle;
        go.With<Rigidbody>(r => { r.useGravity = !plane; r.isKinematic = !plane; });
        go.With<Flight>(f => f.Speed = plane ? 12 : 15);
        if (plane) go.With<Airplane>();
        return go;
    }

    static void RegisterPrefabs()
    {
        // Filled in order, so the indexes used just below refer to the first three prefabs.
        var made = new System.Collections.Generic.List<GameObject>();
        made.Add(Prefab("maintower", 4, 24, 100, "UserObject"));
        // With finds the Health that Prefab added, so this marks that same component as the main
        // tower.
        made[0].With<Health>(x => x.IsMainTower = true);
        made.Add(Prefab("powerplant", 2, 2, 50));
        made[1].With<PowerGen>(p => p.PowerCreated = 20);
        made.Add(Prefab("NukePowerGen", 2, 2, 80));
        made[2].With<PowerGen>(p => p.PowerCreated = 60);
        // Six support buildings, each with health 50 and using 5 power.
        foreach (var name in new[] { "ComTower", "MoneyGenerator", "BattleLab", "HealthRegen", "ShieldBuilding", "HeavyMoneyGen" })
        {
            made.Add(Prefab(name, 2, 2, 50));
            made.Last().With<Power>(p => p.PowerUsed = 5);
        }
        foreach (var name in new[] { "Cannon", "AntiAirCannon", "Laser", "TallCannon" }) made.Add(Gun(name));
        made.Add(Prefab("LaunchPad", 4, 1, 60));
        made.Add(Prefab("RebarHori", 4, 1, 30));
        made.Add(Prefab("RebarVert", 1, 4, 30));
        made.Add(Prefab("HeavyRebarHori", 4, 1, 80));
        made.Add(Prefab("HeavyRebarVert", 1, 4, 80));
        made.Add(Flyer("Missile", 1, 2, 0, false));
        made.Add(Flyer("Missile2", 1, 2, 0, false));
        made.Add(Flyer("AirPlane", 3, 1, -90, true));
        made.Add(Flyer("Jet", 3, 1, -90, true));
        // Iterates a copy because made grows inside the loop. Each prefab so far gets a ghost with
        // no collider and no health, BattleLab's named ghost-Battlelab to match its Items row.
        // Prefabs added after this loop get no ghost.
        foreach (var go in made.ToList())
            made.Add(Prefab("ghost-" + (go.name == "BattleLab" ? "Battlelab" : go.name), 0, 0));
        made.Add(Prefab("BulletBasic", 0.5f, 0.5f));
        made.Last().With<Rigidbody>();
        // Both bullets carry TriBomb: BulletBasic with an endless delay and 10 damage, TriBomb
        // with a 1.5 s delay and 5 damage.
        made.Last().With<TriBomb>(t => { t.DelaySeconds = float.MaxValue; t.DoAbleDamage = 10; });
        made.Add(Prefab("TriBomb", 0.6f, 0.6f));
        made.Last().With<Rigidbody>();
        made.Last().With<TriBomb>(t => { t.DelaySeconds = 1.5f; t.DoAbleDamage = 5; });
        made.Add(Prefab("BasicExplosion", 0, 0));
        made.Add(Prefab("EMPstatic", 0, 0));
        // Built without Prefab, so it has no Renderer; its two labels are linked straight into
        // RoomObject.
        var room = Make("RoomObject");
        room.With<RoomObject>(r => { r.RoomLabel = Label("RoomLabel", room).GetComponent<UILabel>(); r.AmountLabel = Label("AmountLabel", room).GetComponent<UILabel>(); });
        made.Add(room);
        // Tagged UserBlock, with a child Label and, like RoomObject, no Renderer.
        var block = Make("UserBlock", null, "UserBlock");
        Label("Label", block);
        made.Add(block);
        // All prefabs, ghosts included, are registered only after every one is built.
        foreach (var go in made) Engine.RegisterPrefab(go);
    }
}
