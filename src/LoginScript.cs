/*
 * Runs the login screen's server calls and keeps the player profile in PlayerPrefs. On start it
 * hides the password and update panels, refills the saved username and posts the client version so
 * an update alert shows if the server's version string differs. A username login asks the server
 * whether the name has a password: reply "1" opens the password panel and enables its button, and
 * any other reply finishes login through SplashGUI. The password and Facebook logins read a JSON
 * reply and copy its profile fields into PlayerPrefs when status is 1. SetPassword takes the
 * username from PlayerPrefs, so it relies on an earlier login having stored it.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;

public class LoginScript : MonoBehaviour {
    /// <summary>
    /// Input fields whose text is read when a login or set-password request is built.
    /// </summary>
    public UILabel LogUsername;
    public UILabel LogPassword;
    public UILabel SetPasswordLabel;
    public UILabel TrophyLabel;
    public string DeviceType;
    public string MyUserName;
    public GameObject LogErrorMess;
    public GameObject FacebookAPI;
    public GameObject PasswordLogin;
    public GameObject LoginButton;
    public GameObject LoginWithPassButton;
    public GameObject NewVersionAlert;

    void Start()
    {
        NGUITools.SetActive(PasswordLogin, false);
        NGUITools.SetActive(NewVersionAlert, false);
        // PlayerPrefs.GetString returns an empty string for a missing key, so the label keeps its
        // default text on a first run.
        this.MyUserName = PlayerPrefs.GetString("MyUserName");
        if (this.MyUserName != string.Empty)
        {
            this.LogUsername.text = this.MyUserName;
        } else {
        }
        // Runs on every start, separately from any login request.
        DoVersionCheck();
    }

    public void DoLogin()
    {

        string user = LogUsername.text;
        // Rejects an empty name, a single space and the placeholder text; nothing is sent and no
        // error is shown.
        if (user == string.Empty || user == " " || user == "Enter a Username")
        {
            return;
        }
        else
        {
            // Stores default profile values under the entered name; only the password and Facebook
            // replies write server values over them.
            PlayerPrefs.SetString("MyUserName", user);
            PlayerPrefs.SetFloat("MyMoney", 0);
            PlayerPrefs.SetString("MyColor", "000000");
            PlayerPrefs.SetFloat("PlayTime", 0);
            PlayerPrefs.SetFloat("Trophy", 0);
            Debug.Log("Logging in with username: " + user);
            PhotonNetwork.playerName = user;
            NGUITools.SetActive(LogErrorMess, false);
			// Blocks password login while the check is pending; the button is enabled again only
			// when the server answers "1".
			LoginWithPassButton.GetComponent<UIButton>().isEnabled = false;
            DoUsernameLogin(user);
        }
    }

    public void DoVersionCheck()
    {
        string url = "http://www.game-login.example/version.php";
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("version", GetComponent<SplashGUI>().Version);
        WWW www = new WWW(url, wwwform);
        StartCoroutine(DoVersionCheckAjax(www));
    }
    private IEnumerator DoVersionCheckAjax(WWW www)
    {
        // Yielding the WWW suspends the coroutine until the request finishes, so data and error
        // are ready below.
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW version GOOD!: " + www.data);
            // Plain string comparison: any difference from the local Version, even extra
            // whitespace, shows the alert.
            if (www.data != GetComponent<SplashGUI>().Version)
            {
                NGUITools.SetActive(NewVersionAlert, true);
            }
        }
        else
        {
            // On a network error the alert stays hidden, so an unreachable server does not block
            // the player.
            NGUITools.SetActive(NewVersionAlert, false);
        }
    }

    public void DoUsernameLogin(string username)
    {
        Debug.Log("working register or login");
        string phpaddress = "https://www.game-login.example/NEW-LOGIN-CHECK.php";
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("username", username);
        WWW www = new WWW(phpaddress, wwwform);
        StartCoroutine(DoUsernameLoginAJAX(www));
    }
    private IEnumerator DoUsernameLoginAJAX(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW GOOD!: " + www.data);
            // "1" marks a name that already has a password; every other reply body is treated as a
            // passwordless account.
            if (www.data == "1")
            {
                // Reads the label again rather than the submitted name, so an edit made during the
                // request is what gets stored.
                PlayerPrefs.SetString("MyUserName", LogUsername.text);
                PlayerPrefs.SetFloat("MyMoney", 0);
                PlayerPrefs.SetString("MyColor", "000000");
                PlayerPrefs.SetFloat("PlayTime", 0);
                PlayerPrefs.SetFloat("Trophy", 0);
                NGUITools.SetActive(PasswordLogin, true);
                Debug.Log("User has an account with a password - show password area");
                PlayerPrefs.SetFloat("Registered", 1);
				LoginWithPassButton.GetComponent<UIButton>().isEnabled = true;
            }
            else
            {
                // Registered 0 lets the login finish without a password.
                PlayerPrefs.SetFloat("Registered", 0);
				LoginWithPassButton.GetComponent<UIButton>().isEnabled = false;
                this.gameObject.GetComponent<SplashGUI>().LoginSuccess();
            }
        }
        else
        {
            // The password button stays disabled here because DoLogin turned it off before the
            // request.
            NGUITools.SetActive(LogErrorMess, true);
        }
    }

    public void DoLoginandPassword()
    {

        string user = LogUsername.text;
        string password = LogPassword.text;
        // Writes the same defaults as DoLogin; the server values replace them only if the reply
        // has status 1.
        PlayerPrefs.SetString("MyUserName", user);
        PlayerPrefs.SetFloat("MyMoney", 0);
        PlayerPrefs.SetString("MyColor", "000000");
        PlayerPrefs.SetFloat("PlayTime", 0);
        PlayerPrefs.SetFloat("Trophy", 0);
        Debug.Log("Logging in with username: " + user);
        PhotonNetwork.playerName = user;
        DoPasswordUsernameLogin(user, password);
    }
    public void DoPasswordUsernameLogin(string username, string password)
    {
        Debug.Log("working register or login " + username);
        string phpaddress = "https://www.game-login.example/NEW-LOGIN.php";
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("username", username);
        wwwform.AddField("password", password);
        WWW www = new WWW(phpaddress, wwwform);
        StartCoroutine(DoPasswordUsernameLoginAJAX(www));
    }
    private IEnumerator DoPasswordUsernameLoginAJAX(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW GOOD!: " + www.data);
            JSONNode jsonNode = JSON.Parse(www.data);
            // Status is read as a float and only the exact value 1 counts as success; the other
            // fields are read before the check but saved only on success.
            float Status = jsonNode["status"].AsFloat;
            string Color = jsonNode["color"].Value;
            float Money = jsonNode["balance"].AsFloat;
            float PlayTime = jsonNode["playtime"].AsFloat;
            float Trophy = jsonNode["trophy"].AsFloat;
            if (Status == 1)
            {
                PlayerPrefs.SetString("MyUserName", LogUsername.text);
                PlayerPrefs.SetFloat("MyMoney", Money);
                PlayerPrefs.SetString("MyColor", Color);
                PlayerPrefs.SetFloat("PlayTime", PlayTime);
                PlayerPrefs.SetFloat("Trophy", Trophy);
                int Coins = PlayerPrefs.GetInt("Coins");
                this.TrophyLabel.text = string.Empty + Coins;
                Debug.Log("user logged in with password!!!");
                // Clears an error left by an earlier failed attempt.
                NGUITools.SetActive(LogErrorMess, false);
                PlayerPrefs.SetFloat("Registered", 1);
                // Login completes only on this path; a wrong password or a failed request shows
                // the error panel instead.
                this.gameObject.GetComponent<SplashGUI>().LoginSuccess();
            }
            else
            {
                NGUITools.SetActive(LogErrorMess, true);
            }

        }
        else
        {
            NGUITools.SetActive(LogErrorMess, true);
        }
    }
    //Set Password Here
    public void SetPassword()
    {
        string Pass = SetPasswordLabel.text;
        // Uses the stored name rather than a label, so this acts on whichever account the last
        // login saved.
        string Username = PlayerPrefs.GetString("MyUserName");
        // An empty or single-space password is ignored with no message.
        if (Pass == string.Empty || Pass == " ")
        {
            return;
        }
        else
        {
            Debug.Log("SETTING PASSWORD username: " + Username);
            DoSetPassword(Username, Pass);
        }
    }
    public void DoSetPassword(string username, string password)
    {

        Debug.Log("working register or login");
        string phpaddress = "https://www.game-login.example/NEW-SET-PASSWORD.php";
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("username", username);
        wwwform.AddField("password", password);
        WWW www = new WWW(phpaddress, wwwform);
        StartCoroutine(DoSetPasswordAJAX(www));
    }
    private IEnumerator DoSetPasswordAJAX(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWWpass GOOD!: " + www.data);
            // Success is the exact body "1"; any other body sets Registered to 0 and shows the
            // error.
            if (www.data == "1")
            {
                Debug.Log("user set a password!!!");
                NGUITools.SetActive(LogErrorMess, false);
                PlayerPrefs.SetFloat("Registered", 1);
                // Only the set-password area is hidden; this does not call LoginSuccess.
                this.gameObject.GetComponent<SplashGUI>().HideSetPasswordArea();
            }
            else
            {
                PlayerPrefs.SetFloat("Registered", 0);
                NGUITools.SetActive(LogErrorMess, true);
            }

        }
        else
        {
            NGUITools.SetActive(LogErrorMess, true);
        }
    }


    public void DoFacebookRegLogin(string username, string email)
    {
        // The device identifier goes to the server along with the Facebook name and email.
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        Debug.Log("working FACEBOOK register or login");
        string phpaddress = "https://www.game-login.example/FACEBOOK-LOG-REG.php";
        WWWForm fbform = new WWWForm();
        fbform.AddField("username", username);
        // The literal "facebook" fills the password field for every Facebook account.
        fbform.AddField("password", "facebook");
        fbform.AddField("secret", "YOUR_SECRET_HERE");
        fbform.AddField("email", email);
        fbform.AddField("deviceid", deviceID);
        WWW www = new WWW(phpaddress, fbform);
        StartCoroutine(DoFBLogRegWWW(www));
    }

    private IEnumerator DoFBLogRegWWW(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW GOOD!: " + www.data);
            JSONNode jsonNode = JSON.Parse(www.data);
            float Status = jsonNode["status"].AsFloat;
            // Unlike password login, the stored name comes from the server reply, not from a
            // label.
            string Username = jsonNode["username"].Value;
            string Color = jsonNode["color"].Value;
            float Money = jsonNode["balance"].AsFloat;
            float PlayTime = jsonNode["playtime"].AsFloat;
            float Trophy = jsonNode["trophy"].AsFloat;
            // On a status other than 1 or on a network error nothing is stored or shown, and
            // LoginSuccess is not called on either path.
            if (Status == 1)
            {
                PlayerPrefs.SetString("MyUserName", Username);
                PlayerPrefs.SetFloat("MyMoney", Money);
                PlayerPrefs.SetString("MyColor", Color);
                PlayerPrefs.SetFloat("PlayTime", PlayTime);
                PlayerPrefs.SetFloat("Trophy", Trophy);
                Debug.Log("User from FB successfully logged in or register");
            }
        }
    }
}
