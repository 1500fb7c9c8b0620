/*
 * Checks the online lobby and matches through PhotonNetwork: listing rooms, making and joining
 * them, starting a match, chat, and ending or leaving one. Command lines that begin with "as" act
 * for other simulated players. Through them a test can have those players create, join or leave
 * rooms, send RPCs or load a level while the own client is watched. Game.Match gives a started
 * match, and LoggedIn gives a signed-in lobby.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
    static Game LoggedIn(string name = "alice")
    {
        var g = new Game();
        PlayerPrefs.SetString("MyUserName", name);
        PlayerPrefs.SetFloat("Registered", 1);
        // Name and Registered flag are saved before the tab opens, so the lobby sees a signed-in
        // user.
        return g.Do("call \"UI Root\" OpenMultiplayer");
    }

    /// <summary>
    /// The join button's colour marks whether rooms are open: green with rooms, white without.
    /// </summary>
    static Color Button(Game g) { return g.Get<UI2DSprite>("JoinGameButton").color; }
    /// <summary>
    /// Names are sorted, so the rows compare the same whatever order they were made in.
    /// </summary>
    static string[] Rows() { return Engine.Objects.Where(o => o.name == "UserBlock(Clone)").Select(o => o.GetComponentInChildren<UILabel>().text).OrderBy(n => n).ToArray(); }

    [Fact]
    public void LobbyListsOpenRooms()
    {
        var g = LoggedIn().Do("as bob create one", "wait 3");
        Assert.Equal("one", g.Text("RoomLabel"));
        // One room is open, with one player in it.
        Assert.Equal("1", g.Text("AmountLabel"));
        Assert.True(!g.Shown("NoRoomsLabel") && g.Shown("NewRoomNotification") && Button(g) == Color.green);
        Assert.Equal("New Room Open", g["NewRoomNotification"].transform.GetChild(0).GetComponent<UILabel>().text);
        // The same number of rooms leaves the rows as they are.
        g.Do("as carol join one", "wait 3");
        Assert.Equal("1", g.Text("AmountLabel"));
        g.Do("as dave create two", "wait 3");
        // Two rooms change the notification text to a count.
        Assert.Equal("2 Rooms Open", g["NewRoomNotification"].transform.GetChild(0).GetComponent<UILabel>().text);
        Assert.Equal(2, g["OpenGamesGRID"].transform.childCount);
        g.Do("as bob leave", "as carol leave", "as dave leave", "wait 3");
        // Once every player has left, the list clears and the button goes back to white.
        Assert.True(g.Shown("NoRoomsLabel") && !g.Shown("NewRoomNotification") && Button(g) == Color.white);
    }

    [Fact]
    public void MakeRoomCreatesOrGivesTheButtonBack()
    {
        // Not yet connected, the press only connects and leaves the button to press again.
        var first = new Game();
        first.Get<UILabel>("NewRoomName").text = "mine";
        Assert.True(first.Do("call \"UI Root\" MakeRoom").Get<UIButton>("MakeRoomButton").isEnabled);
        // A press here makes no room and gives the button back.
        var g = LoggedIn().Do("as bob create taken", "call \"UI Root\" MakeRoom");
        Assert.True(g.Get<UIButton>("MakeRoomButton").isEnabled);
        Assert.Null(PhotonNetwork.room);
        g.Do("type NewRoomName taken", "call \"UI Root\" MakeRoom");
        // A name already taken logs a creation error and re-enables the button.
        Assert.Contains("ERROR ON ROOM CREATION", g.Log.ToString());
        Assert.True(g.Get<UIButton>("MakeRoomButton").isEnabled);
        g.Do("type NewRoomName mine", "call \"UI Root\" MakeRoom");
        Assert.True(g.Shown("InRoomTab"));
        Assert.Equal("mine", g.Text("CurrentRoomNameLabel"));
        Assert.Equal(1, g.Count("UserBlock(Clone)"));
        // Alone in a new room, the label counts the one player still needed.
        Assert.Equal("Waiting for 1 more player", g.Text("AmountUserInRoomLabel"));
        Assert.Contains("New Room \"mine\"", g.Text("GlobalChatLabel"));
        Assert.Contains("[E38800]alice[-] has joined the lobby", g.Text("GlobalChatLabel"));
    }

    [Fact]
    public void JoinARoomOrFailQuietly()
    {
        // The room named gone loses its only player before the click, so joining it fails without
        // leaving the lobby.
        var g = LoggedIn().Do("as bob create gone", "as carol create open", "wait 3", "as bob leave", "click RoomObject(Clone)");
        Assert.False(g.Shown("InRoomTab"));
        g.Do("click RoomObject(Clone)#2");
        Assert.True(g.Shown("InRoomTab"));
        // The rows hold the own name and the room's creator, sorted.
        Assert.Equal(new[] { "alice", "carol" }, Rows());
        Assert.Equal("2 PLAYERS IN ROOM", g.Text("AmountUserInRoomLabel"));
    }

    [Fact]
    public void AnotherPlayerJoiningShowsTheStartButton()
    {
        var g = LoggedIn().Do("type NewRoomName mine", "call \"UI Root\" MakeRoom", "as carol join mine", "wait 5");
        Assert.Equal(2, g.Count("UserBlock(Clone)"));
        Assert.Equal("2 PLAYERS IN ROOM", g.Text("AmountUserInRoomLabel"));
        Assert.True(g.Shown("StartMultiplayerGameButton"));
    }

    [Fact]
    public void StartingTheMatchPlacesTheTowerByRank()
    {
        var g = Game.Match("zed");
        Assert.Equal(1, PlayerPrefs.GetInt("Multiplayer"));
        // Once the match starts, the room is hidden from the lobby list.
        Assert.False(PhotonNetwork.room.visible);
        Assert.Equal("framework", Engine.LoadedScene);
        Assert.True(g.Shown("ChatArea"));
        Assert.Contains("zed[-][FF0000] has entered the game", g.Text("ChatArea"));
        var tower = g["maintower(Clone)"];
        // The starting player's tower stands at 320 and belongs to them.
        Assert.Equal(320, tower.transform.position.x);
        Assert.True(tower.GetComponent<Health>().IsOwner);
        // A new player, who has no saved level, builds what level 1 allows.
        g.Do("call \"UI Root\" OpenBuildingMenu");
        Assert.True(g.Get<UIButton>("PowerPlantButton").isEnabled && !g.Get<UIButton>("ComTowerButton").isEnabled);
    }

    [Fact]
    public void AJoinerFollowsTheMasterIntoTheMatch()
    {
        var g = LoggedIn("zed").Do("as ann create annsroom", "wait 3", "click RoomObject(Clone)", "as ann rpc \"UI Root\" RunStartGame", "as ann loadlevel framework");
        // The player who joined is saved as second in order and also gets a tower at 320.
        Assert.Equal(2, PlayerPrefs.GetInt("MyOrder"));
        Assert.Equal("framework", Engine.LoadedScene);
        Assert.Equal(320, g["maintower(Clone)"].transform.position.x);
        Assert.Contains("zed[-][FF0000] has entered the game", g.Text("ChatArea"));
    }

    [Fact]
    public void TheOtherTowerStandsUntilItFalls()
    {
        // The other player's tower is created at 320,6. While it stands, 12 seconds pass without a
        // result.
        var g = Game.Match("alice").Do("as carol instantiate maintower 320,6", "wait 12");
        Assert.False(g.Get<Health>("maintower(Clone)#2").IsOwner);
        Assert.False(g.Shown("WinLoseWindow"));
        // Bringing it down with 100 damage wins the match.
        g.Do("call maintower(Clone)#2 DoDamage 100", "wait 1");
        Assert.True(g.Shown("WinLoseWindow") && g.Shown("Stars"));
    }

    [Fact]
    public void InRoomChat()
    {
        var g = Game.Match("zed").Do("type ChatInput hello", "call InRoomChat SendChat");
        Assert.StartsWith("zed: hello", g.Text("ChatArea"));
        // Sending clears the input, so a second send with it empty adds no message.
        Assert.Equal("", g.Text("ChatInput"));
        var lines = g.Get<RoomChat>("InRoomChat").messages.Count;
        g.Do("call InRoomChat SendChat");
        Assert.Equal(lines, g.Get<RoomChat>("InRoomChat").messages.Count);
    }

    [Fact]
    public void LoseAndWinInAMatch()
    {
        var g = Game.Match("zed").Do("call maintower(Clone) DoDamage 100", "wait 0.1");
        Assert.True(g.Shown("WinLoseWindow") && !g.Shown("Stars"));
        // Exactly one Lost!!! line is logged when the own tower falls.
        Assert.Single(g.Log.ToString().Split('\n'), line => line.EndsWith("Lost!!!"));
        // The other player's UserLost RPC alone counts as a win.
        g = Game.Match("zed").Do("as carol rpc InRoomChat UserLost");
        Assert.True(g.Shown("WinLoseWindow") && g.Shown("Stars"));
        g.Do("wait 7.1");
        // 7.1 seconds after the win, the title loads and the room has been left.
        Assert.True(Engine.LoadedScene == "title" && !PhotonNetwork.inRoom);
        // The other player leaving the room also counts as a win.
        g = Game.Match("zed").Do("as carol leave", "wait 0.1");
        Assert.True(g.Shown("WinLoseWindow") && g.Shown("Stars"));
    }

    [Fact]
    public void LeavingARoomOrAMatch()
    {
        // A room with a joiner is left, and 6 seconds are allowed for the lobby to come back.
        var g = LoggedIn().Do("as bob create other", "type NewRoomName mine", "call \"UI Root\" MakeRoom", "as erin join mine", "wait 5", "call \"UI Root\" LeaveRoom", "wait 6");
        Assert.True(g.Shown("MultiplayerTab") && g.Shown("CreateMatchTab") && !g.Shown("InRoomTab"));
        Assert.True(g.Get<UIButton>("MakeRoomButton").isEnabled);
        Assert.DoesNotContain("Exception", g.Log.ToString());
        // The next room of two shows its own players.
        g.Do("click RoomObject(Clone)");
        // Clicking the one remaining room shows its two players.
        Assert.Equal(new[] { "alice", "bob" }, Rows());
        g = Game.Match("zed");
        // The chat is fetched before exiting, because ConfirmExitGame loads the title scene and
        // its text is read afterwards.
        var chat = g.Get<RoomChat>("InRoomChat");
        g.Do("call \"UI Root\" ConfirmExitGame");
        Assert.Contains("zed[-][FF0000] has just left the game", chat.TotalChat);
        Assert.Equal("title", Engine.LoadedScene);
        // Pausing the app during a match requests quit.
        Game.Match("zed").Do("call \"UI Root\" OnApplicationPause");
        Assert.True(Engine.QuitRequested);
    }
}
