/*
 * Handles a player's login against a web backend and mirrors the server's answers into PlayerPrefs
 * and NGUI labels. Start restores a saved username and logs in silently with it, then checks the
 * app version. A rejected name is answered with status 3, which opens a password panel;
 * DoLoginandPassword and SetPassword then drive the other requests. Each request is a WWW POST
 * that ends in a coroutine, where the JSON or plain-text reply is parsed and written to prefs.
 * Other scripts read the "Authenticated" pref as the login state: 0 means the name is taken by
 * someone else, 1 means a username-only login and 2 means a password login or a password that has
 * been set.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using SimpleJSON;

public class LoginScript : MonoBehaviour
{

    /// <summary>
    /// Its text is read at reply time as the name to store, so the login methods set it before
    /// sending.
    /// </summary>
    public UILabel LogUsername;
    public UILabel LogPassword;
    public UILabel SetPasswordLabel;
    public UILabel SetEmailLabel;

    /// <summary>
    /// Shows wins plus losses; TrophyLabel and ResearchCoins both show the coin count from the
    /// reply.
    /// </summary>
    public UILabel TotalBattles;
    public UILabel TrophyLabel;
    public UILabel ResearchCoins;
    public string DeviceType;

    /// <summary>
    /// Loaded from PlayerPrefs in Start; an empty value means no earlier successful login on this
    /// device.
    /// </summary>
    public string MyUserName;

    public GameObject LogErrorMess;
    public GameObject FacebookAPI;
    public GameObject PasswordLogin;
    public GameObject LoginButton;
    public GameObject LoginWithPassButton;
    public GameObject NewVersionAlert;
    public GameObject ChooseDifferent;
    public UILabel Wins;
    public UILabel Losses;
    public GameObject AvatarImage;

    /// <summary>
    /// Hides the password, version and name-error panels first, so they only appear when a reply
    /// calls for them.
    /// </summary>
    void Start()
    {
        NGUITools.SetActive(PasswordLogin, false);
        NGUITools.SetActive(NewVersionAlert, false);
        NGUITools.SetActive(ChooseDifferent, false);

        MyUserName = PlayerPrefs.GetString("MyUserName");

        if (MyUserName != string.Empty)
        {
            LogUsername.text = MyUserName;
            // A silent re-login: openTab stays false, so a status 1 reply updates prefs and labels
            // but never calls SplashGUI.LoginSuccess.
            DoUsernameLogin(MyUserName);
        }
        else
        {
        }

        // Runs whether or not a saved name exists, alongside any login request started above.
        DoVersionCheck();
    }

    /// <summary>
    /// Validates the typed name before any network call, and only then resets the local stats and
    /// starts a login that opens the logged-in view on success.
    /// </summary>
    public void DoLogin()
    {

        string username = LogUsername.text;
        // Strips every character outside ASCII letters and digits; if anything was removed, the
        // name is rejected below.
        string cleanusername = Regex.Replace(username, "[^a-zA-Z0-9]", string.Empty);

        //if chosenname = "your username or a space" alert another name
        if ((username == string.Empty) || (username == " ") || (username == "Username") || (username.Length < 3) || (username.Length > 12) || (cleanusername != username))
        {
            // Examples of rejected names: "ab" is too short, "bob_1" differs from its cleaned form
            // "bob1", and the placeholder text "Username" is refused outright.
            NGUITools.SetActive(ChooseDifferent, true);
            ChooseDifferent.GetComponent<TweenPosition>().ResetToBeginning();
            ChooseDifferent.GetComponent<TweenPosition>().Play();
            ChooseDifferent.GetComponent<TweenColor>().ResetToBeginning();
            ChooseDifferent.GetComponent<TweenColor>().Play();
        }

        else
        {

            NGUITools.SetActive(ChooseDifferent, false);

            // These defaults are written before the server answers, so they stay in place even
            // when the request fails.
            PlayerPrefs.SetFloat("MyMoney", 0f);
            PlayerPrefs.SetString("MyColor", "000000");
            PlayerPrefs.SetFloat("PlayTime", 0f);
            PlayerPrefs.SetFloat("Trophy", 0f);


            Debug.Log("Logging in with username: " + username);
            PhotonNetwork.playerName = username;
            NGUITools.SetActive(LogErrorMess, false);
            // Disabled until a status 3 reply says the name needs a password.
            LoginWithPassButton.GetComponent<UIButton>().isEnabled = false;
            DoUsernameLogin(username, true);
        }

    }



    //CHECKING FOR AN UPDATE
    #region VersionCheck

    public void DoVersionCheck()
    {
        string url = "http://www.game.example/version.php";
        WWWForm wwwform = new WWWForm();
        // Posts the local version string from SplashGUI, and the reply is compared with that same
        // string.
        wwwform.AddField("version", GetComponent<SplashGUI>().Version);
        WWW www = new WWW(url, wwwform);
        StartCoroutine(DoVersionCheckAjax(www));
    }

    private IEnumerator DoVersionCheckAjax(WWW wwwform)
    {
        yield return wwwform;
        if (wwwform.error == null)
        {
            Debug.Log("WWW version GOOD!: " + wwwform.data);
            string result = wwwform.data;

            // An exact string comparison, so any extra character in the reply, such as a trailing
            // newline, also shows the alert.
            if (result != GetComponent<SplashGUI>().Version)
            {
                //this is an old version
                NGUITools.SetActive(NewVersionAlert, true);
            }
        }
        else
        {
            // A failed request hides the alert instead of leaving it in its earlier state.
            NGUITools.SetActive(NewVersionAlert, false);
        }
    }

    #endregion


    //logs in only with username using device ID; openTab shows the logged-in view once the server accepts the name
    public void DoUsernameLogin(string username, bool openTab = false)
    {

        // The device identifier and the stored UserID go along with the name, and a UserID of 0
        // comes from GetInt when none has been saved.
        string simid = SystemInfo.deviceUniqueIdentifier;
        // Needed because the reply handler stores the name from this label, not from the argument.
        LogUsername.text = username;

        Debug.Log("working register or login - just username");
        string url = "https://www.game.example/login-check.php";
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("username", username);
        wwwform.AddField("device", simid);
        wwwform.AddField("userid", PlayerPrefs.GetInt("UserID"));
        WWW www = new WWW(url, wwwform);
        StartCoroutine(DoUsernameLoginAJAX(www, openTab));
    }

    private IEnumerator DoUsernameLoginAJAX(WWW wwwform, bool openTab)
    {
        yield return wwwform;
        //check for errors
        if (wwwform.error == null)
        {

            Debug.Log("WWW llogin ajax GOOD!: " + wwwform.data);
            string result = wwwform.data;


            //------NEW WAY WITH JSON
            JSONNode node = JSON.Parse(wwwform.data);
            // status decides the branch: 1 means the name is accepted, 3 means the name belongs to
            // an account with a password, and every other value is treated as a new user.
            float status 		= node["status"].AsFloat;
            int userid          = node["userid"].AsInt;
            string coins        = node["coins"].Value;
            string win          = node["win"].Value;
            string lost         = node["lost"].Value;
            int research_building  = node["research_building"].AsInt;
            int research_power     = node["research_power"].AsInt;
            int research_money     = node["research_money"].AsInt;
            int research_accuracy  = node["research_accuracy"].AsInt;

            if (status == 1)
            {
                PlayerPrefs.SetInt("UserID", userid);
                // win, lost and coins pass through int.Parse, so the server must send them as
                // integer text in every branch.
                PlayerPrefs.SetInt("PlayerWins", int.Parse(win));
                PlayerPrefs.SetInt("PlayerLosses", int.Parse(lost));
                PlayerPrefs.SetInt("Coins", int.Parse(coins));

                PlayerPrefs.SetString("MyUserName", LogUsername.text);
                PlayerPrefs.SetFloat("MyMoney", 0f);
                PlayerPrefs.SetString("MyColor", "000000");
                PlayerPrefs.SetFloat("PlayTime", 0f);
                PlayerPrefs.SetFloat("Trophy", 0f);
                PlayerPrefs.SetInt("research_building", research_building);
                PlayerPrefs.SetInt("research_power", research_power);
                PlayerPrefs.SetInt("research_money", research_money);
                PlayerPrefs.SetInt("research_accuracy", research_accuracy);
                // Registered is 1 only for accounts the server accepts by name; the new-user
                // branch sets it to 0.
                PlayerPrefs.SetFloat("Registered", 1);

                Wins.text = win;
                Losses.text = lost;
                // Example: win "7" and lost "3" show 10 total battles.
                TotalBattles.text = "" + (int.Parse(win) + int.Parse(lost));
                int coinsint = PlayerPrefs.GetInt("Coins");
                TrophyLabel.text = "" + coinsint;
                ResearchCoins.text = "" + coinsint;

                PlayerPrefs.SetInt("Authenticated", 1);
                // Status 1 opens the logged-in view only for a manual login; the silent login from
                // Start stays on the current screen.
                if (openTab)
                {
                    GetComponent<SplashGUI>().LoginSuccess();
                }
            }
            else
            {

                if (status == 3)
                {


                    // A device that already logged in with a password (Authenticated 2) keeps its
                    // saved name and state. Any other device forgets the name, so the next Start
                    // does not try this login again.
                    if (PlayerPrefs.GetInt("Authenticated") == 2)
                    {
                    }
                    else
                    {
                        PlayerPrefs.DeleteKey("MyUserName");
                        PlayerPrefs.SetInt("Authenticated", 0);
                    }


                    // UserID is left untouched here, but the account's stats are still shown while
                    // the password panel is open.
                    PlayerPrefs.SetInt("PlayerWins", int.Parse(win));
                    PlayerPrefs.SetInt("PlayerLosses", int.Parse(lost));
                    PlayerPrefs.SetInt("Coins", int.Parse(coins));
                    PlayerPrefs.SetInt("research_building", research_building);
                    PlayerPrefs.SetInt("research_power", research_power);
                    PlayerPrefs.SetInt("research_money", research_money);
                    PlayerPrefs.SetInt("research_accuracy", research_accuracy);

                    Wins.text = win;
                    Losses.text = lost;
                    TotalBattles.text = "" + (int.Parse(win) + int.Parse(lost));
                    int coinsint = PlayerPrefs.GetInt("Coins");
                    TrophyLabel.text = "" + coinsint;
                    ResearchCoins.text = "" + coinsint;

                    //someone already has this username!!! - so ask for password below
                    NGUITools.SetActive(PasswordLogin, true);
                    Debug.Log("User has an account with a password - show password area");
                    LoginWithPassButton.GetComponent<UIButton>().isEnabled = true;

                }
                else
                {
                    //this is a new user! - we logged them in with no id so PHP inserted new user who will use new UID
                    PlayerPrefs.SetInt("UserID", userid);
                    PlayerPrefs.SetInt("PlayerWins", int.Parse(win));
                    PlayerPrefs.SetInt("PlayerLosses", int.Parse(lost));
                    PlayerPrefs.SetInt("Coins", int.Parse(coins));

                    PlayerPrefs.SetString("MyUserName", LogUsername.text);
                    PlayerPrefs.SetFloat("MyMoney", 0f);
                    PlayerPrefs.SetString("MyColor", "000000");
                    PlayerPrefs.SetFloat("PlayTime", 0f);
                    PlayerPrefs.SetFloat("Trophy", 0f);
                    PlayerPrefs.SetInt("research_building", research_building);
                    PlayerPrefs.SetInt("research_power", research_power);
                    PlayerPrefs.SetInt("research_money", research_money);
                    PlayerPrefs.SetInt("research_accuracy", research_accuracy);

                    Wins.text = win;
                    Losses.text = lost;
                    TotalBattles.text = "" + (int.Parse(win) + int.Parse(lost));
                    int coinsint = PlayerPrefs.GetInt("Coins");
                    TrophyLabel.text = "" + coinsint;
                    ResearchCoins.text = "" + coinsint;

                    PlayerPrefs.SetFloat("Registered", 0);
                    LoginWithPassButton.GetComponent<UIButton>().isEnabled = false;
                    gameObject.GetComponent<SplashGUI>().LoginSuccess();
                    PlayerPrefs.SetInt("Authenticated", 1);
                }
            }




            // Runs after every accepted reply, once all three branches have written the research
            // levels.
            GetComponent<Researcher>().RefreshAll();

            // Random.Range with ints excludes the upper bound, so the value is 1 to 999998.
            int randomRefresh = UnityEngine.Random.Range(1, 999999);

            // Example: UserID 42 and random 1234 give "42.jpg?v=1234", so each login requests a
            // different avatar URL.
            AvatarImage.GetComponent<DownloadTexture>().url = PlayerPrefs.GetInt("UserID") + ".jpg?v=" + randomRefresh;

        }
        else
        {
            // Only a transport error reaches here; a bad status never shows this message.
            NGUITools.SetActive(LogErrorMess, true);
        }

    }

    //-------LOGGING IN WITH USERNAME AND PASSWORD
    public void DoLoginandPassword()
    {
        string username = LogUsername.text;
        // The password is read from the UIInput on the label's parent object, not from the label
        // text.
        string password = LogPassword.transform.parent.GetComponent<UIInput>().value;

        PlayerPrefs.SetString("MyUserName", username);
        PlayerPrefs.SetFloat("MyMoney", 0f);
        PlayerPrefs.SetString("MyColor", "000000");
        PlayerPrefs.SetFloat("PlayTime", 0f);
        PlayerPrefs.SetFloat("Trophy", 0f);

        Debug.Log("Logging in with username: " + username);
        PhotonNetwork.playerName = username;

        DoPasswordUsernameLogin(username, password);
    }

    public void DoPasswordUsernameLogin(string username, string password)
    {

        string simid = SystemInfo.deviceUniqueIdentifier;

        Debug.Log("NEW-LOGIN working register or login " + username);
        string url = "https://www.game.example/NEW-LOGIN.php";
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("username", username);
        wwwform.AddField("password", password);
        wwwform.AddField("device", simid);

        WWW www = new WWW(url, wwwform);
        StartCoroutine(DoPasswordUsernameLoginAJAX(www));
    }

    private IEnumerator DoPasswordUsernameLoginAJAX(WWW wwwform)
    {
        yield return wwwform;
        //check for errors
        if (wwwform.error == null)
        {

            Debug.Log("WWW ajax GOOD!: " + wwwform.data);
            string result = wwwform.data;

            JSONNode node = JSON.Parse(wwwform.data);
            // This reply carries more fields than the username login, but only status, userid,
            // coins, win, lost, trophy and the research levels are stored below.
            float status 		= node["status"].AsFloat;
            string un           = node["username"].Value;
            float player_id     = node["multiplayer"].AsFloat;
            string serial       = node["serial"].Value;
            int userid          = node["userid"].AsInt;
            string color        = node["color"].Value;
            float money         = node["balance"].AsFloat;
            float totalplaytime = node["playtime"].AsFloat;
            float trophy        = node["trophy"].AsFloat;
            string coins        = node["coins"].Value;
            string win          = node["win"].Value;
            string lost         = node["lost"].Value;
            int research_building  = node["research_building"].AsInt;
            int research_power     = node["research_power"].AsInt;
            int research_money     = node["research_money"].AsInt;
            int research_accuracy  = node["research_accuracy"].AsInt;

            if (status == 1)
            {

                PlayerPrefs.SetInt("UserID", userid);
                PlayerPrefs.SetInt("PlayerWins", int.Parse(win));
                PlayerPrefs.SetInt("PlayerLosses", int.Parse(lost));
                PlayerPrefs.SetInt("Coins", int.Parse(coins));


                PlayerPrefs.SetString("MyUserName", LogUsername.text);
                PlayerPrefs.SetFloat("MyMoney", 0f);
                PlayerPrefs.SetString("MyColor", "000000");
                PlayerPrefs.SetFloat("PlayTime", 0f);
                // Unlike the username login, Trophy comes from the server here instead of being
                // reset to 0.
                PlayerPrefs.SetFloat("Trophy", trophy);
                PlayerPrefs.SetInt("research_building", research_building);
                PlayerPrefs.SetInt("research_power", research_power);
                PlayerPrefs.SetInt("research_money", research_money);
                PlayerPrefs.SetInt("research_accuracy", research_accuracy);

                Wins.text = win;
                Losses.text = lost;
                TotalBattles.text = "" + (int.Parse(win) + int.Parse(lost));
                int coinsint = PlayerPrefs.GetInt("Coins");
                TrophyLabel.text = "" + coinsint;
                ResearchCoins.text = "" + coinsint;

                Debug.Log("user logged in with password!!!");
                NGUITools.SetActive(LogErrorMess, false);
                PlayerPrefs.SetFloat("Registered", 1);
                // The view opens before Researcher refreshes, and Authenticated becomes 2 only
                // after both calls return.
                GetComponent<SplashGUI>().LoginSuccess();
                GetComponent<Researcher>().RefreshAll();

                PlayerPrefs.SetInt("Authenticated", 2);
            }
            else
            {
                // Any status other than 1, including a wrong password, shows the same error as a
                // network failure.
                NGUITools.SetActive(LogErrorMess, true);
            }


        }
        else
        {
            NGUITools.SetActive(LogErrorMess, true);
        }

    }

    /// <summary>
    /// Sets a password for the name saved in PlayerPrefs, not the name currently in the login
    /// label.
    /// </summary>
    public void SetPassword()
    {
        string setPassword = SetPasswordLabel.transform.parent.GetComponent<UIInput>().value;
        // The email comes from the label text, while the password comes from its parent UIInput.
        string email = SetEmailLabel.text;

        string username = PlayerPrefs.GetString("MyUserName");

        // An empty password or a single space does nothing at all, with no message shown.
        if ((setPassword == string.Empty) || (setPassword == " "))
        {

        }
        else
        {

            Debug.Log("SETTING PASSWORD username: " + username);
            DoSetPassword(username, setPassword, email);

        }
    }

    public void DoSetPassword(string username, string password, string email)
    {

        string simid = SystemInfo.deviceUniqueIdentifier;

        Debug.Log("working setting new password");
        string url = "https://www.game.example/NEW-SET-PASSWORD.php";
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("username", username);
        wwwform.AddField("password", password);
        wwwform.AddField("email", email);
        wwwform.AddField("device", simid);

        WWW www = new WWW(url, wwwform);
        StartCoroutine(DoSetPasswordAJAX(www));
    }

    private IEnumerator DoSetPasswordAJAX(WWW wwwform)
    {
        yield return wwwform;
        //check for errors
        if (wwwform.error == null)
        {

            Debug.Log("WWWpass GOOD!: " + wwwform.data);
            string result = wwwform.data;

            // This endpoint answers in plain text, and only the exact string "1" counts as
            // success.
            if (result == "1")
            {
                Debug.Log("user set a password!!!");
                NGUITools.SetActive(LogErrorMess, false);
                PlayerPrefs.SetFloat("Registered", 1);
                // Setting a password upgrades this device to the password-login state, so a later
                // status 3 reply keeps the saved name.
                PlayerPrefs.SetInt("Authenticated", 2);
                gameObject.GetComponent<SplashGUI>().HideSetPasswordArea();
            }
            else
            {
                // A refused password also marks the account as not registered on this device.
                PlayerPrefs.SetFloat("Registered", 0);
                NGUITools.SetActive(LogErrorMess, true);
            }

        }
        else
        {
            NGUITools.SetActive(LogErrorMess, true);
        }

    }

    //REGISTER USE FACEBOOK
    public void DoFacebookRegLogin(string username, string email)
    {

        string simid = SystemInfo.deviceUniqueIdentifier;

        Debug.Log("working FACEBOOK register or login");
        string url = "https://www.game.example/FACEBOOK-LOG-REG.php";
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("username", username);
        wwwform.AddField("password", "facebook");
        wwwform.AddField("secret", "YOUR_SECRET_HERE");
        wwwform.AddField("email", email);
        wwwform.AddField("device", simid);

        WWW www = new WWW(url, wwwform);
        StartCoroutine(DoFBLogRegWWW(www));
    }

    private IEnumerator DoFBLogRegWWW(WWW wwwfbform)
    {

        yield return wwwfbform;
        //check for errors
        if (wwwfbform.error == null)
        {

            Debug.Log("WWW GOOD!: " + wwwfbform.data);

            //----NEW WAY WITH JSON
            JSONNode node = JSON.Parse(wwwfbform.data);
            float status 		= node["status"].AsFloat;
            string un           = node["username"].Value;
            float player_id     = node["multiplayer"].AsFloat;
            string serial       = node["serial"].Value;
            string color        = node["color"].Value;
            float money         = node["balance"].AsFloat;
            float totalplaytime = node["playtime"].AsFloat;
            float trophy        = node["trophy"].AsFloat;


            if (status == 1)
            {
                // Saves the username the server returns, which may differ from the one sent.
                // UserID, Authenticated and the labels are not updated on this path.
                PlayerPrefs.SetString("MyUserName", un);
                PlayerPrefs.SetFloat("MyMoney", 0f);
                PlayerPrefs.SetString("MyColor", "000000");
                PlayerPrefs.SetFloat("PlayTime", 0f);
                PlayerPrefs.SetFloat("Trophy", trophy);


                Debug.Log("User from FB successfully logged in or register");

                //PLAYER IS READY TO GO!

            }
            else
            {
                // A status other than 1 and a network error both show the same error message.
                NGUITools.SetActive(LogErrorMess, true);
            }

        }
        else
        {
            NGUITools.SetActive(LogErrorMess, true);
        }

    }

}
