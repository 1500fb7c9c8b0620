/*
 * Checks sign-in on the title scene against the shared login server. It covers the internet check,
 * the version alert, username and password login, setting a password, social sign-in and logout.
 * Each test types into the login fields and calls UI Root methods, then reads visible tabs, labels
 * and saved PlayerPrefs. Accounts stay on the server across tests, so each test makes a fresh
 * name.
 */
using System;
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// Eight hex digits of a new GUID keep names from clashing with accounts made by earlier tests.
    /// </summary>
    static string NewName() { return "user" + Guid.NewGuid().ToString("N").Substring(0, 8); }

    static Game Login(string name, Game g = null)
    {
        // Without a game a fresh online one is started; passing one keeps working in that run.
        return (g ?? new Game()).Do("call \"UI Root\" OpenMultiplayer", "type LogUsername " + name, "call \"UI Root\" DoLogin");
    }

    [Fact]
    public void InternetCheckOpensMultiplayerOnlyWhenThePingAnswers()
    {
        var online = new Game().Do("call \"UI Root\" OpenMultiplayer");
        Assert.True(online.Shown("MultiplayerTab") && !online.Shown("NoInternetTab"));
        var offline = new Game(false).Do("wait 5.2", "call \"UI Root\" OpenMultiplayer");
        Assert.True(offline.Shown("NoInternetTab") && !offline.Shown("MultiplayerTab"));
    }

    [Fact]
    public void VersionCheckAlertsOnlyOnAnotherVersion()
    {
        Assert.False(new Game().Do("wait 0.1").Shown("NewVersionAlert"));
        // Host is restarted directly rather than through Game, whose constructor would reset the
        // server version to the program's own.
        Server.Running.Version = "9.9";
        Host.Start(Server.Hosts, null);
        Host.Run("wait 0.1");
        Assert.True(Host.Find("NewVersionAlert").activeSelf);
        // An offline run shows no alert, and its constructor puts the server version back for the
        // tests that follow.
        Assert.False(new Game(false).Do("wait 0.1").Shown("NewVersionAlert"));
    }

    [Fact]
    public void UsernameLogin()
    {
        // The placeholder text is refused as a name, leaving the saved name empty.
        var g = Login("\"Enter a Username\"");
        Assert.False(g.Shown("LoggedInTab"));
        Assert.Equal("", PlayerPrefs.GetString("MyUserName"));
        var name = NewName();
        Login(name, g);
        Assert.True(g.Shown("LoggedInTab") && g.Shown("TopUserInfo") && g.Shown("RegisterPasswordArea"));
        Assert.Equal(name, g.Text("LoggedUsername"));
        // A name without a password stays unregistered, at 0.
        Assert.Equal(0f, PlayerPrefs.GetFloat("Registered"));
    }

    [Fact]
    public void SetPasswordThenLoginAsksForIt()
    {
        var name = NewName();
        // An empty password is refused and the password area stays open.
        var g = Login(name).Do("type SetPasswordLabel \"\"", "call \"UI Root\" SetPassword");
        Assert.True(g.Shown("RegisterPasswordArea"));
        g.Do("type SetPasswordLabel pw1", "call \"UI Root\" SetPassword");
        Assert.False(g.Shown("RegisterPasswordArea"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Registered"));
        // The second login runs in a fresh game and is read through Host, since Login's result is
        // not kept.
        Login(name, new Game());
        Assert.True(Host.Find("PasswordLogin").activeSelf && Host.Find("LoginWithPassButton").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void PasswordLoginRightWrongAndUnreachable()
    {
        var name = NewName();
        Login(name).Do("type SetPasswordLabel pw2", "call \"UI Root\" SetPassword");
        var g = new Game().Do("type LogUsername " + name, "type LogPassword nope", "call \"UI Root\" DoLoginandPassword");
        Assert.True(g.Shown("LogErrorMess"));
        // Coins are set before the good login, and the trophy label then shows 12.
        PlayerPrefs.SetInt("Coins", 12);
        g.Do("type LogPassword pw2", "call \"UI Root\" DoLoginandPassword");
        Assert.True(g.Shown("CreateMatchTab") && !g.Shown("LogErrorMess"));
        Assert.Equal("12", g.Text("TrophyLabel"));
        // Offline, even the right password fails.
        var offline = new Game(false).Do("type LogUsername " + name, "type LogPassword pw2", "call \"UI Root\" DoLoginandPassword");
        Assert.True(offline.Shown("LogErrorMess"));
    }

    [Fact]
    public void FacebookSignInRegisters()
    {
        var name = NewName();
        PlayerPrefs.SetFloat("Trophy", 7);
        // The social sign-in sets the trophy count back to 0 and saves the name. That account then
        // asks for a password on a plain login.
        var g = new Game().Do("call \"UI Root\" DoFacebookRegLogin " + name + " a@b.example");
        Assert.Equal(0f, PlayerPrefs.GetFloat("Trophy"));
        Assert.Equal(name, PlayerPrefs.GetString("MyUserName"));
        Login(name, g);
        Assert.True(g.Shown("PasswordLogin"));
    }

    [Fact]
    public void LogoutForgetsTheUser()
    {
        var g = Login(NewName()).Do("call \"UI Root\" DoLogout");
        Assert.Equal("", PlayerPrefs.GetString("MyUserName"));
        // The -1 default comes back, so the Registered key is removed and not just zeroed.
        Assert.Equal(-1f, PlayerPrefs.GetFloat("Registered", -1));
        Assert.True(g.Shown("NOTLoggedInTab") && !g.Shown("LoggedInTab"));
    }
}
