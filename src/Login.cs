/*
 * Drives the first scene: a splash, then sliding sign-up, registration and login panels drawn with
 * immediate-mode GUI, plus Facebook and guest sign-in. Start picks the colour theme, loads
 * textures, fonts and text, and initialises Facebook. Once that is ready, Counter either logs in
 * with credentials saved in PlayerPrefs or shows the sign-up panel. Each sign-in path ends in a
 * web request whose reply fills Common. CopyFiles then seeds lesson assets into persistent
 * storage, and together with a one-second timer it calls LoadGame, which opens the Game scene only
 * on its second call. Shared flags such as IsGUI, IsDownLoading and l_strRegErrorText let the
 * coroutines and OnGUI agree on what is shown and clickable.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// Unity calls Start, Update and OnGUI on this component, while every network step and panel slide
/// runs as a coroutine started from here.
/// </summary>
public class Login : MonoBehaviour
{

    /// <summary>
    /// Scroll position used both by touch panning in Update and by the terms and privacy scroll
    /// views, so dragging a finger moves whichever of those windows is open.
    /// </summary>
    private Vector2 scrollViewVector = Vector2.zero;
    /// <summary>
    /// Only its y value, 100 pixels, is used: TouchToRowIndex treats it as the row height.
    /// </summary>
    private Vector2 rowSize = new Vector2(100, 100);
    /// <summary>
    /// Lesson list that NewUser passes to Common.Downloader; nothing in this class adds to it.
    /// </summary>
    public List<string> Lessons = new List<string>();

    public GUIStyle LoginButton;
    public GUIStyle TextField;
    public GUIStyle ErrorText;
    public GUIStyle DownloadingLesson;
    public GUIStyle WindowPopup;

    public Texture Back;
    public Texture Logo;
    public Texture NewLogo;

    public Texture SignUpTex;
    public Texture RegisTex;
    public Texture LoginTex;

    public Texture CloseButton;
    public Texture LoginScreen;

    /// <summary>
    /// Horizontal offsets of the sign-up, registration and login groups, passed to Common.Rectangle
    /// as each group's x. The Open coroutines animate them between -1, 0 and 1 to slide panels in
    /// and out.
    /// </summary>
    private float l_fSignUp;
    private float l_fRegistration;
    private float l_fLogin;

    /// <summary>
    /// Whether OnGUI draws each panel. The code only ever sets these three to true, so a panel that
    /// has slid away is still drawn at its off-screen offset.
    /// </summary>
    private bool l_boolSignUp = false;
    private bool l_boolRegistration = false;
    private bool l_boolLogin = false;
    /// <summary>
    /// True while the splash shows; Start sets it, and Counter or Wait clear it when the sign-up
    /// panel takes over.
    /// </summary>
    private bool l_booSplash;

    /// <summary>
    /// Raw text of the Graph API profile reply, stored by Callback and read by ParsingAPI.
    /// </summary>
    string l_strFBReturn;

    private string l_strName = string.Empty;
    private string l_strUserName = string.Empty;
    private string l_strEmail = string.Empty;
    private string l_strPassword = string.Empty;
    /// <summary>
    /// Message shown by whichever panel is visible; WaitForError or Wait clears it five seconds
    /// later.
    /// </summary>
    private string l_strRegErrorText;
	
	public string termtext;
	public string privacytext;
    /// <summary>
    /// Copied into GUI.enabled at the start of OnGUI, so setting it false greys out every control
    /// while a request or download is running.
    /// </summary>
    private bool IsGUI = false;
    private bool showterms;
    private bool showprivacy;

    Rect windowRect;

    /// <summary>
    /// Row under the current touch, or -1 when none; a move or cancel resets it so that a drag is
    /// not read as a tap.
    /// </summary>
    private int selected = -1;
    /// <summary>
    /// Upper bound for the row index that TouchToRowIndex returns.
    /// </summary>
    private int numRows = 1;

    /// <summary>
    /// Seconds over which a fling's velocity decays to zero in Update.
    /// </summary>
    private const float inertiaDuration = 0.75f;
    private float scrollVelocity = 0.0f;
    private float timeTouchPhaseEnded;

    /// <summary>
    /// When true, OnGUI shows the signing-in label at the bottom of the screen, drawn after
    /// GUI.enabled is restored.
    /// </summary>
    private bool IsDownLoading;
    /// <summary>
    /// Counter acts only when this reaches 1, so a second call from Start or OnInitComplete does
    /// nothing.
    /// </summary>
    private int Count = 0;
    /// <summary>
    /// Call count for LoadGame. The scene change waits for the second call, which comes from
    /// whichever of CopyFiles and WaitFor2Sec finishes last.
    /// </summary>
    private int NewCounter = 0;

    #region Facebook Login

    /// <summary>
    /// Starts Facebook SDK setup. OnInitComplete then runs Counter; this is the path Start takes
    /// when the SDK is not yet initialised.
    /// </summary>
    private void CallFBInit()
    {
        FB.Init(OnInitComplete, OnHideUnity, null);
    }

    /// <summary>
    /// Continues startup once the SDK is ready by running the saved-login check.
    /// </summary>
    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        Counter();
    }

    /// <summary>
    /// Visibility callback required by FB.Init; it only logs.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    private void CallFBLogin()
    {
        Debug.Log("FB Login Call");
        // Asks for the email and publish_actions permissions; LoginCallback receives the outcome.
        FB.Login("email,publish_actions", LoginCallback);
        Debug.Log("FB Login Call Out");
    }

    /// <summary>
    /// Handles three outcomes: an SDK error, a finished dialog that left the user logged out, or
    /// success. Success disables the GUI and asks the Graph API for name and email, with Callback
    /// as the handler. The first two only log and leave the panels as they were.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("FB Login Error: " + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("FB Login Is LoggedIn:" + FB.IsLoggedIn.ToString());
        }
        else
        {
            IsGUI = false;
            Debug.Log("FB Login Successful");
            FB.API("/me?fields=first_name,email,last_name", Facebook.HttpMethod.GET, Callback);
        }
    }

    /// <summary>
    /// Handles the profile reply from every Facebook path. On error it re-enables the GUI that
    /// LoginCallback disabled; otherwise it stores the text and parses it.
    /// </summary>
    void Callback(FBResult result)
    {
        Debug.Log("FB API Out");
        if (!string.IsNullOrEmpty(result.Error))
        {
            IsGUI = true;
            Debug.Log("FB API Error: " + result.Error);
        }
        else
        {
            Debug.Log("FB API Result: " + result.Text);
            l_strFBReturn = result.Text;
            ParsingAPI();
        }
    }

    /// <summary>
    /// Pulls fields from the profile JSON by splitting on double quotes instead of using a parser.
    /// For {"id":"12","email":"x"} the pieces are {, id, :, 12, ",", email, :, x, }, so each value
    /// sits two places after its key. Only the first match of each key is kept.
    /// </summary>
    void ParsingAPI()
    {
        string l_strfbid = string.Empty;
        string tempemail = string.Empty;
        string l_strfirstname = string.Empty;
        string l_strfbusername = string.Empty;
        string[] strData = l_strFBReturn.Split('\"');

        for (int i = 0; i < strData.Length; i++)
        {
            if (strData[i] == "id" && l_strfbid == string.Empty)
            {
                l_strfbid = strData[i + 2];
            }
            else if (strData[i] == "email" && tempemail == string.Empty)
            {
                tempemail = strData[i + 2];
            }
            else if (strData[i] == "first_name" && l_strfirstname == string.Empty)
            {
                l_strfirstname = strData[i + 2];
            }
            else if (strData[i] == "last_name" && l_strfbusername == string.Empty)
            {
                // Keeps the text after the last slash, then joins the lowercased last name and
                // first name, so Doe and Jane give doejane. The first name is only included if
                // first_name came before last_name in the reply, because the loop reads keys in
                // text order.
                string[] strnames = strData[i + 2].Split('/');
                string name = strnames[strnames.Length - 1];
                l_strfbusername = name.ToLower()+l_strfirstname.ToLower();
            }
        }

        // Without an email in the reply, an address is built from that joined name so registration
        // still receives one.
        if(tempemail == string.Empty)
        {
            tempemail = l_strfbusername+"@facebook.com";
        }
        else if (tempemail.Contains("u0040"))
        {
            tempemail = Regex.Replace(tempemail, @"\\u([\dA-Fa-f]{4})", v => ((char)Convert.ToInt32(v.Groups[1].Value, 16)).ToString());
            print(tempemail);
        }

        Debug.Log("FB API Data : " + l_strfbid);
        Debug.Log("FB API Data : " + tempemail);
        Debug.Log("FB API Data : " + l_strfirstname);
        Debug.Log("FB API Data : " + l_strfbusername);
        // Registers as a Facebook user (flags y and n), using the Facebook id passed through
        // Common.GetEncryped as the password. The server reply decides whether this becomes a new
        // or an existing account.
        StartCoroutine(CallRegister(l_strfbusername, tempemail, l_strfirstname, Common.GetEncryped(l_strfbid), "y", "n"));
    }

    #endregion

    #region Login Registration

    /// <summary>
    /// Logs in with an email and password, sending them with the current language name as query
    /// parameters. The GUI is disabled only while the request is pending.
    /// </summary>
    IEnumerator CallLogin(string Email, string Password)
    {
        string URL = "http://www.api-host.example:8080/Brutal/resources/langlogin?email=" + WWW.EscapeURL(Email) + "&password=" + WWW.EscapeURL(Password) + "&language=" + Common.LangName;
        WWW LoginUser = new WWW(URL);
        IsGUI = false;
        yield return LoginUser;
        IsGUI = true;
        print(LoginUser.text);

        // A network failure during the splash, which is the automatic login started by Counter,
        // falls back to the sign-up panel after five seconds via Wait. From the login panel it
        // only clears the message after five seconds.
        if (!string.IsNullOrEmpty(LoginUser.error))
        {
            print("Error downloading: " + LoginUser.error);
            l_strRegErrorText = "Error connecting server";
            if (l_booSplash)
            {
                StartCoroutine(Wait());
            }
            else
            {
                StartCoroutine(WaitForError());
            }
        }
        else
        {
            // The server reports bad credentials with this exact result text; any other reply is
            // treated as the user's data.
            if (LoginUser.text.Contains("\"result\":\"login details invalid\""))
            {
                l_strRegErrorText = "Login details are invalid";
                print(l_booSplash);
                if (l_booSplash)
                {
                    StartCoroutine(Wait());
                }
                else
                {
                    StartCoroutine(WaitForError());
                }
            }
            else
            {
                Common.ParseAPI(LoginUser.text);
                // Saving the credentials lets Counter log in automatically on the next launch,
                // provided PlayerUserID was also stored by a registration.
                PlayerPrefs.SetString("Email", Email);
                PlayerPrefs.SetString("Password", Password);

                    Common.IsFBLogin = false;
                    // Both coroutines end by calling LoadGame, so the Game scene opens only after
                    // the files are copied and at least one second has passed.
                    IsDownLoading = true;
                    IsGUI = false;
                    StartCoroutine(CopyFiles());
                    StartCoroutine(WaitFor2Sec());
                
            }
        }
    }

    /// <summary>
    /// Creates a guest account. The ticks since 1970 divided by 1000 (units of 100 microseconds)
    /// give a timestamp for the email, and its last four digits give the username, so 123456789
    /// gives user6789. Ten random bytes written as hex, twenty characters, give the password.
    /// </summary>
    void Guest()
    {
        string l_strGuestUserName, l_strMail;
        long Currentms = DateTime.UtcNow.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks;
        Currentms = Currentms / 1000;
        string TimeStamp = Currentms.ToString();
        l_strMail = TimeStamp + "@guest-mail.example";
        l_strGuestUserName = "user" + TimeStamp.Substring(TimeStamp.Length - 4);
        byte[] Pass = new byte[10];
        System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(Pass);
        // Flags n and y mark this as a non-Facebook guest registration.
        StartCoroutine(CallRegister(l_strGuestUserName, l_strMail, "Guest", BitConverter.ToString(Pass).Replace("-", string.Empty), "n", "y"));
    }

    /// <summary>
    /// Registers an account and sorts the reply three ways. A username or email clash shows an
    /// error. A reply without the word username is a new account. Any other reply is parsed as the
    /// account's data.
    /// </summary>
    IEnumerator CallRegister(string UserName, string Email, string Name, string Password, string IsFacebook, string IsGuest = "n")
    {
        Debug.Log("Register Call");
        // Device details from SystemInfo are sent along with the account fields; IsFacebook and
        // IsGuest go as y or n.
        string URL = "http://www.api-host.example:8080/Brutal/resources/langreg2?username=" + WWW.EscapeURL(UserName) + "&email=" + WWW.EscapeURL(Email) + "&name=" + WWW.EscapeURL(Name) + "&password=" + WWW.EscapeURL(Password) + "&operatingSystem=" + WWW.EscapeURL(SystemInfo.operatingSystem) + "&processorType=" + WWW.EscapeURL(SystemInfo.processorType) + "&deviceType=" + WWW.EscapeURL(SystemInfo.deviceType.ToString()) + "&deviceName=" + WWW.EscapeURL(SystemInfo.deviceName) + "&deviceModel=" + WWW.EscapeURL(SystemInfo.deviceModel) + "&isFacebook=" + IsFacebook + "&isGuest=" + IsGuest + "&language=" + Common.LangName;
        WWW RegisterUser = new WWW(URL);
        IsGUI = false;
        yield return RegisterUser;
        print(RegisterUser.text);
        IsGUI = true;
        if (!string.IsNullOrEmpty(RegisterUser.error))
        {
            StartCoroutine(WaitForError());
            print("Error downloading: " + RegisterUser.error);
        }
        else
        {
            Debug.Log(RegisterUser.text);

            // The server names the clashing field; username is checked first, so a reply naming it
            // wins.
            if (RegisterUser.text.Contains("\"result\":\"username\""))
            {
                l_strRegErrorText = "User Name Already Exist";
                StartCoroutine(WaitForError());
            }
            else if (RegisterUser.text.Contains("\"result\":\"email\""))
            {
                l_strRegErrorText = "Email Already Exist";
                StartCoroutine(WaitForError());
            }
            else
            {
                // Credentials are saved before the reply is parsed, so even a guest's random
                // password is kept for the next launch.
                PlayerPrefs.SetString("Email", Email);
                PlayerPrefs.SetString("Password", Password);
                Common.IsFBLogin = string.Equals(IsFacebook, "y");
                // A new-account reply carries only an id. Splitting a reply such as
                // {"result":"42"} on quotes gives {, result, :, 42, }, so index 3 is 42. That
                // value is stored as PlayerUserID so Counter can log in next time; int.Parse
                // throws if that piece is not a number.
                if (!RegisterUser.text.Contains("username"))
                {
                    IsGUI = false;
                    string[] ID = RegisterUser.text.Split('\"');
                    PlayerPrefs.SetInt("PlayerUserID", int.Parse(ID[3]));
                    print(int.Parse(ID[3]));
                    Common.Username = UserName;
                    Common.Email = Email;
                    Common.Name = Name;
                    // A new account starts from the default data in Constants.NewUserData plus the
                    // names just sent.
                    Common.ParseAPI(Constants.NewUserData);
                    IsDownLoading = true;
                    IsGUI = false;
                    StartCoroutine(CopyFiles());
                    StartCoroutine(WaitFor2Sec());
                }
                else
                {
                    // Otherwise the reply itself holds the account's data.
                    Common.ParseAPI(RegisterUser.text);
                    IsDownLoading = true;
                    IsGUI = false;
                    StartCoroutine(CopyFiles());
                    StartCoroutine(WaitFor2Sec());
                }
            }
        }
    }

    /// <summary>
    /// Clears the shown error five seconds after it is set.
    /// </summary>
    IEnumerator WaitForError()
    {
        yield return new WaitForSeconds(5f);
        l_strRegErrorText = string.Empty;
    }

    /// <summary>
    /// Used when the automatic login fails: after five seconds it swaps the splash for the sign-up
    /// panel and clears the message.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(5f);
        l_boolSignUp = true;
        l_booSplash = false;
        l_strRegErrorText = string.Empty;
    }
	
    /// <summary>
    /// Resets scores and settings in Common for a fresh profile, zeroes the first three entries of
    /// each of the eight game arrays, then downloads Lessons. The name Receiver1 is handed to
    /// Common.Downloader; Receiver1 in turn starts Common.DownloadImages with Receiver2, which
    /// re-enables the GUI.
    /// </summary>
    void NewUser()
    {
        Common.Memory = 0;
        Common.Spelling = 0;
        Common.Verbal = 0;
        Common.Image = 0;
        Common.LPI = 0;

        Common.Music = "y";
        Common.Sound = "y";
        for (int x = 1; x <= 8; x++)
        {
            InitArray(x, 3);
        }
        print(Common.Game1.Length + "\t" + Common.Game2.Length + "\t" + Common.Game3.Length + "\t" + Common.Game4.Length + "\t" + Common.Game5.Length + "\t" + Common.Game6.Length + "\t" + Common.Game7.Length + "\t" + Common.Game8.Length + "\t");

        Common.MastWord = new List<WordClass>();
        Common.MastLesson = new List<int>();

        IsDownLoading = true;
        IsGUI = false;
        StartCoroutine(Common.Downloader(Lessons, "Receiver1"));
    }

    /// <summary>
    /// Maps 1 to 7 to Common.Game1 to Game7 and any other value to Game8, then zeroes entries 0 to
    /// NumOfElement-1 in place. The array must hold at least that many entries.
    /// </summary>
    void InitArray(int Ref, int NumOfElement)
    {
        int[] x;
        if (Ref == 1)
            x = Common.Game1;
        else if (Ref == 2)
            x = Common.Game2;
        else if (Ref == 3)
            x = Common.Game3;
        else if (Ref == 4)
            x = Common.Game4;
        else if (Ref == 5)
            x = Common.Game5;
        else if (Ref == 6)
            x = Common.Game6;
        else if (Ref == 7)
            x = Common.Game7;
        else
            x = Common.Game8;
        for (int i = 0; i < NumOfElement; i++)
        {
            x[i] = 0;
        }
    }

    /// <summary>
    /// Returns the first failing check in this order: 1 empty name, 7 empty username, 8 a username
    /// character that is neither letter nor digit, 2 empty email, 3 email not matching the pattern,
    /// 4 empty password, 5 password under four characters, otherwise 0. Callers map each code to a
    /// message.
    /// </summary>
    int Validation(string UserName, string Name, string Mail, string Password)
    {
        if (Name.Length == 0)
        {
            return 1;
        }
        else if (UserName.Length == 0)
        {
            return 7;
        }
        for (int x = 0; x < UserName.Length; x++)
        {            
            if (!char.IsLetter(UserName[x]) && !char.IsNumber(UserName[x]))
            {
                return 8;
            }
        }
        if (Mail.Length == 0)
        {
            return 2;
        }
        else
        {
            // The pattern needs a local part and domain labels that start and end with a letter or
            // digit, at least one dot after the at sign, and a final part of 2 to 9 letters, so a
            // one-letter ending fails.
            bool isValid = Regex.IsMatch(Mail, @"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z]([-\w]*[0-9a-zA-Z])?\.)+[a-zA-Z]{2,9})$");
            if (!isValid)
            {
                return 3;
            }
        }
        if (Password.Length == 0)
        {
            return 4;
        }
        else if (Password.Length < 4)
        {
            return 5;
        }
        return 0;
    }

    /// <summary>
    /// Acts only on its first call. A stored PlayerUserID (the default -1 means none) starts an
    /// automatic login with the saved email and password while the splash stays up; otherwise the
    /// sign-up panel replaces the splash at once.
    /// </summary>
    void Counter()
    {
        Count++;
        if (Count == 1)
        {
            print(PlayerPrefs.GetInt("PlayerUserID"));
            if (PlayerPrefs.GetInt("PlayerUserID", -1) != -1)
            {
                StartCoroutine(CallLogin(PlayerPrefs.GetString("Email", string.Empty), PlayerPrefs.GetString("Password", string.Empty)));
            }
            else
            {
                l_boolSignUp = true;
                l_booSplash = false;
            }
        }
    }

    #endregion
    
    // Use this for initialization
    void Start()
    {
        // Sets up theme, assets and services before the first OnGUI. The value from
        // Common.GetStringValue(11) picks the theme: 1 to 4 give Blue, Brown, Green or Red, and
        // anything else falls back to Blue.
        Resources.UnloadUnusedAssets();
        string CurrentColor = Common.GetStringValue(11);
        if (CurrentColor.Equals("1"))
        {
            Common.MyColor = Common.GameColor.Blue;
        }
        else if (CurrentColor.Equals("2"))
        {
            Common.MyColor = Common.GameColor.Brown;
        }
        else if (CurrentColor.Equals("3"))
        {
            Common.MyColor = Common.GameColor.Green;
        }
        else if (CurrentColor.Equals("4"))
        {
            Common.MyColor = Common.GameColor.Red;
        }
        else
        {
            Common.MyColor = Common.GameColor.Blue;
        }

        // ColorName becomes a folder name under Textures, so the panel textures must exist for
        // every colour. The language is fixed to French here, and its name selects the logo, terms
        // and achievements files.
        Common.ColorName = Common.MyColor.ToString();
        Common.CurrentLang = Common.GameLang.French;
        Common.LangName = Common.GetLanguageName();
        IsGUI = true;
        l_booSplash = true;
        Back = Resources.Load("Textures/" + Common.ColorName + "/DarkScreen", typeof(Texture)) as Texture;
        RegisTex = Resources.Load("Textures/" + Common.ColorName + "/RegistrationPad", typeof(Texture)) as Texture;
        LoginTex = Resources.Load("Textures/" + Common.ColorName + "/LoginPad", typeof(Texture)) as Texture;
        Logo = Resources.Load("Textures/" + Common.LangName + "/Logo", typeof(Texture)) as Texture;
        // The UPCLB font is used for buttons, labels, popups and errors; UPCLL is used for text
        // fields.
        Font Main = (Font)Resources.Load("UPCLB", typeof(Font));
        WindowPopup.font = ErrorText.font = DownloadingLesson.font = LoginButton.font = Main;
        Main = (Font)Resources.Load("UPCLL", typeof(Font));
        TextField.font = Main;
        // Terms text for OpenTerms is read once here.
        TextAsset txt = Resources.Load("Textures/" + Common.LangName + "/Terms", typeof(TextAsset)) as TextAsset;
        termtext = txt.text;
        
        // Each theme sets one accent colour for buttons and the downloading label and a darker
        // colour for text field input; the values are RGB bytes scaled to the 0 to 1 range.
        Color setColor;
        if (Common.MyColor == Common.GameColor.Blue)
        {
            setColor = new Color(48 / 255f, 127 / 255f, 158 / 255f);
            LoginButton.normal.textColor = DownloadingLesson.normal.textColor = setColor;
            TextField.normal.textColor = new Color(5 / 255f, 60 / 255f, 81 / 255f);
        }
        else if (Common.MyColor == Common.GameColor.Brown)
        {
            setColor = new Color(157 / 255f, 127 / 255f, 58 / 255f);
            LoginButton.normal.textColor = DownloadingLesson.normal.textColor = setColor;
            TextField.normal.textColor = new Color(61 / 255f, 43 / 255f, 6 / 255f);
        }
        else if (Common.MyColor == Common.GameColor.Green)
        {
            setColor = new Color(84 / 255f, 151 / 255f, 64 / 255f);
            LoginButton.normal.textColor = DownloadingLesson.normal.textColor = setColor;
            TextField.normal.textColor = new Color(24 / 255f, 59 / 255f, 8 / 255f);
        }
        else if (Common.MyColor == Common.GameColor.Red)
        {
            setColor = new Color(149 / 255f, 60 / 255f, 52 / 255f);
            LoginButton.normal.textColor = DownloadingLesson.normal.textColor = setColor;
            TextField.normal.textColor = new Color(58 / 255f, 8 / 255f, 4 / 255f);
        }
        // If the SDK is already initialised, Counter runs now; otherwise it runs from
        // OnInitComplete.
        if (FB.IsInitialized)
        {
            Counter();
        }
        else
        {
            CallFBInit();
        }
        TextAsset Content = Resources.Load("alllessons", typeof(TextAsset)) as TextAsset;
        // alllessons is one comma-separated list; every piece, including empty ones from doubled
        // commas, becomes an entry.
        Common.LessonName = Content.text.Split(',');
        // Font sizes follow the screen width, so text scales with the device.
        DownloadingLesson.fontSize = Screen.width / 15;
        WindowPopup.fontSize = Screen.width / 35;

        string UnlockProductIds = string.Empty;
        UnlockProductIds = Common.GetStringValue(13);
        // In-app purchase setup: product ids come from Common.GetStringValue(13), then product
        // data is requested for the two entries from Common.GetInApp. The callback only logs.
        IAP.init(UnlockProductIds);
        string[] AllProducts = {Common.GetInApp(1), Common.GetInApp(3)};
        string[] AllProductsID = {Common.GetInApp(1), Common.GetInApp(3)};
        IAP.requestProductData(AllProductsID, AllProducts, productList =>
        {

            Debug.Log("Product list received");
        });
        
        TextAsset Achievements = Resources.Load("Achievements" + Common.LangName, typeof(TextAsset)) as TextAsset;
        // Split treats each character of Environment.NewLine as a separator, so with a
        // two-character newline an empty entry appears between each pair.
        Common.LevelAchieve = Achievements.text.Split(Environment.NewLine.ToCharArray());
    }

    /// <summary>
    /// Seeds lesson 1 into persistent storage from Resources. It creates the lesson, images and
    /// audio folders, writes images 4 to 24 as PNG files and writes the lesson XML for the current
    /// language, skipping any file that already exists.
    /// </summary>
    IEnumerator CopyFiles()
    {
        yield return new WaitForEndOfFrame();

        print("Application.persistentDataPath is " + Application.persistentDataPath);
        if (!System.IO.Directory.Exists(Application.persistentDataPath))
        {
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        }
        for (int LessonNumber = 1; LessonNumber <= 1; LessonNumber++)
        {
            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/lesson" + LessonNumber))
            {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/lesson" + LessonNumber);
            }
            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/lesson" + LessonNumber + "/images"))
            {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/lesson" + LessonNumber + "/images");
            }

            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/lesson" + LessonNumber + "/audio"))
            {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/lesson" + LessonNumber + "/audio");
            }

            // Image range per lesson: 4 to 24 for lesson 1, 4 to 25 for lesson 2, and 3 to 20
            // otherwise. SentenceStart uses the same first number.
            int imagenumber = LessonNumber == 1 ? 4 : LessonNumber == 2 ? 4 : 3;
            int SentenceStart = LessonNumber == 1 ? 4 : LessonNumber == 2 ? 4 : 3;
            int LastImageNumber = LessonNumber == 1 ? 24 : LessonNumber == 2 ? 25 : 20;
            while (imagenumber <= LastImageNumber)
            {
                if (!System.IO.File.Exists(Application.persistentDataPath + "/lesson" + LessonNumber + "/images/" + imagenumber + ".png"))
                {
                    Texture2D NewTex = Resources.Load("Directory/lesson" + LessonNumber + "/images/" + imagenumber, typeof(Texture2D)) as Texture2D;
                    // EncodeToPNG requires the texture to be readable.
                    System.IO.File.WriteAllBytes(Application.persistentDataPath + "/lesson" + LessonNumber + "/images/" + imagenumber + ".png", NewTex.EncodeToPNG());
                }
                imagenumber++;
            }

            if (!System.IO.File.Exists(Application.persistentDataPath + "/lesson" + LessonNumber + "/lesson" + LessonNumber + ".xml"))
            {
                TextAsset XMLFile = Resources.Load("Directory/lesson" + LessonNumber + "/" + Common.LangName + "/lesson" + LessonNumber, typeof(TextAsset)) as TextAsset;
                System.IO.File.WriteAllBytes(Application.persistentDataPath + "/lesson" + LessonNumber + "/lesson" + LessonNumber + ".xml", System.Text.Encoding.UTF8.GetBytes(XMLFile.ToString()));
            }

            // If Common has no progress array for this lesson yet, one is made with one slot per
            // image: for lesson 1 that is 24 - 4 + 1 = 21.
            if (Common.GetLesson(LessonNumber).Length == 0)
            {
                Common.InItLessonArray(LessonNumber, LastImageNumber - SentenceStart + 1);
            }
        }
        // The first of the two LoadGame calls needed to leave the scene.
        LoadGame();
    }

    /// <summary>
    /// Counts calls, acts on the second and then resets the counter. It builds
    /// Constants.UnlockedLesson from lesson 2 upward. For a free user it adds every lesson up to
    /// Common.CountLevel, so 5 gives 2, 3, 4 and 5. For a paid user it goes up to 50 but adds only
    /// lessons whose folder does not yet exist in persistent storage. It then loads Game.
    /// </summary>
    void LoadGame()
    {
        NewCounter++;
        if (NewCounter == 2)
        {
            NewCounter = 0;
            Constants.UnlockedLesson = new List<int>();
            int CurrentCount = Common.CountLevel();
            CurrentCount = Common.IsPaid ? 50 : CurrentCount;
            print(CurrentCount);
            for(int x =2;x<=CurrentCount;x++)
            {
                if(Common.IsPaid)
                {
                    if(!System.IO.Directory.Exists(Application.persistentDataPath + "/lesson" + x))
                    {
                        Constants.UnlockedLesson.Add(x);
                    }
                }
                else
                {
                    Constants.UnlockedLesson.Add(x);
                }
            }
            Application.LoadLevel("Game");
        }
    }

    /// <summary>
    /// Waits one second before its LoadGame call, so the signing-in label stays up at least that
    /// long.
    /// </summary>
    IEnumerator WaitFor2Sec()
    {
        yield return new WaitForSeconds(1.00f);
        LoadGame();
    }

    /// <summary>
    /// Touch scrolling with inertia for scrollViewVector. A single touch selects a row on a tap or
    /// pans on a drag. After a flick, once no single touch is held, the velocity fades out over
    /// inertiaDuration.
    /// </summary>
    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.touches[0];
            TouchPhase phase = touch.phase;
            if (phase == TouchPhase.Began)
            {
                selected = TouchToRowIndex(touch.position);
                scrollVelocity = 0f;
            }
            else if (phase == TouchPhase.Canceled)
            {

                // Deselect the tapped object
                selected = -1;
            }
            else if (phase == TouchPhase.Moved)
            {
                // Pan the ScrollView
                selected = -1;
                scrollViewVector += touch.deltaPosition;
            }
            else if (phase == TouchPhase.Ended)
            {
                // A touch that never moved keeps its row and only logs the selection.
                if (selected > -1)
                {
                    // ROW SELECTED!
                    Debug.Log("Player selected row " + selected);
                }
                else
                {
                    // Set velocity for inertia effect
                    if (Mathf.Abs(touch.deltaPosition.y) >= 10.0f)
                        scrollVelocity = (int)(touch.deltaPosition.y / touch.deltaTime);
                    // Velocity is the last frame's movement divided by that frame's duration,
                    // truncated to an integer: 30 pixels in 0.02 s gives 1500. When both axes
                    // moved 10 pixels or more, x is checked second and overrides y.
                    if (Mathf.Abs(touch.deltaPosition.x) >= 10.0f)
                        scrollVelocity = (int)(touch.deltaPosition.x / touch.deltaTime);

                    // Start time for the decay in the no-touch branch.
                    timeTouchPhaseEnded = Time.time;
                }
            }
        }
        else
        {
            // Deselect tapped object

            selected = -1;

            // Apply inertia on ScrollView

            if (scrollVelocity != 0.0f)
            {
                // Slow down over time
                float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
                // Lerp clamps t at 1, so the velocity falls linearly from the flick speed to zero
                // over 0.75 s; the same value moves both axes.
                float frameVelocity = Mathf.Lerp(scrollVelocity, 0.0f, t);
                scrollViewVector.y += frameVelocity * Time.deltaTime;
                scrollViewVector.x += frameVelocity * Time.deltaTime;

                if (t >= 1.0f)
                    scrollVelocity = 0.0f;
            }
        }
    }

    /// <summary>
    /// Converts a touch to a row. Touch y counts from the bottom, so Screen.height - y gives the
    /// distance from the top; the scroll offset is added and the sum is divided by the 100-pixel
    /// row height, capped at numRows. With an 800-pixel screen, a touch at y 650 and no scroll
    /// gives 150 / 100 = row 1.
    /// </summary>
    int TouchToRowIndex(Vector2 touchPos)
    {
        float row = Screen.height - touchPos.y;
        row += scrollViewVector.y;

        int index = (int)(row / rowSize.y);
        index = Mathf.Min(index, numRows);

        return index;
    }

    /// <summary>
    /// Draws in a fixed order: splash, sign-up, registration, login. A later panel paints over an
    /// earlier one while both are on screen during a slide. GUI.enabled is reset before the
    /// signing-in label, so the label always draws at full strength.
    /// </summary>
    void OnGUI()
    {
        GUI.enabled = IsGUI;
        if (l_booSplash)
            Splash();
        if (l_boolSignUp)
            SignUp();
        if (l_boolRegistration)
            Registration();
        if (l_boolLogin)
            UserLogin();
        GUI.enabled = true;
        if (IsDownLoading)
            GUI.Label(Common.Rectangle(0, 0.9f, 1, 0.1f), "Signing In...\nPlease Wait", DownloadingLesson);
    }

    /// <summary>
    /// Window body for the terms popup. An X button at the top right closes it by clearing
    /// showterms, and the text sits in a scroll view that uses the shared scrollViewVector. The
    /// GUI.skin box and font settings it changes stay in effect for later drawing.
    /// </summary>
    void OpenTerms(int windowID)
    {
        GUI.backgroundColor = Color.white;
        // Square button: the height comes from the 0.08 fraction, the width is set equal to it,
        // and x places its right edge at 98% of the screen width.
        Rect SectionPos = Common.Rectangle(0, 0, 0, 0.08f);
        SectionPos.width = SectionPos.height;
        SectionPos.x = Screen.width * 0.98f - SectionPos.width;
        if (GUI.Button(SectionPos, "X"))
        {
            showterms = false;
        }
        SectionPos = Common.Rectangle(0.01f, 0.07f, 0.98f, 0.9f);
        GUILayout.BeginArea(SectionPos);
        scrollViewVector = GUILayout.BeginScrollView(scrollViewVector, GUILayout.Width(SectionPos.width - 10), GUILayout.Height(SectionPos.height));
        GUI.skin.box.wordWrap = true;
        GUI.skin.box.alignment = TextAnchor.MiddleLeft;
        GUI.skin.font = WindowPopup.font;
        GUI.skin.box.fontSize = Screen.width/22;
        GUILayout.Box(termtext);
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Same layout as OpenTerms, but it shows privacytext and clears showprivacy.
    /// </summary>
    void OpenPrivacy(int windowID)
    {
        GUI.backgroundColor = Color.white;
        Rect SectionPos = Common.Rectangle(0, 0, 0, 0.08f);
        SectionPos.width = SectionPos.height;
        SectionPos.x = Screen.width * 0.98f - SectionPos.width;
        if (GUI.Button(SectionPos, "X"))
        {
            showprivacy = false;
        }
        SectionPos = Common.Rectangle(0.01f, 0.07f, 0.98f, 0.9f);
        GUILayout.BeginArea(SectionPos);
        scrollViewVector = GUILayout.BeginScrollView(scrollViewVector, GUILayout.Width(SectionPos.width - 10), GUILayout.Height(SectionPos.height));
        GUI.skin.box.wordWrap = true;
        GUI.skin.box.alignment = TextAnchor.MiddleLeft;
        GUI.skin.font = WindowPopup.font;
        GUI.skin.box.fontSize = Screen.width / 22;
        GUILayout.Box(privacytext);
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Splash: the background, a square logo centred with its side taken from the 0.4 height
    /// fraction, and any login error near the bottom.
    /// </summary>
    void Splash()
    {
        GUI.BeginGroup(Common.Rectangle(0, 0, 1, 1));

        // Draw the background image
        GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);

        Rect imgLogo = Common.Rectangle(0, 0, 0, 0.4f);
        imgLogo.width = imgLogo.height;
        imgLogo.x = Screen.width / 2 - imgLogo.width / 2;
        imgLogo.y = Screen.height / 2 - imgLogo.height / 2;
        GUI.DrawTexture(imgLogo, Logo);

        ErrorText.fontSize = Screen.width / 17;
        GUI.Label(Common.Rectangle(0, 0.95f, 1, 0), l_strRegErrorText, ErrorText);

        GUI.EndGroup();
    }

    /// <summary>
    /// Login panel, shifted horizontally by l_fLogin. Its buttons have empty labels and lie over
    /// areas of the LoginTex artwork, so their meaning comes from the texture. Sizes and positions
    /// are fractions of the pad rectangle, whose width is 0.68 of its height.
    /// </summary>
    void UserLogin()
    {
        GUI.BeginGroup(Common.Rectangle(l_fLogin, 0, 1, 1));
        // Draw the background image
        GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);

        Rect NewLogoPos = Common.Rectangle(0.02f, 0, 0.17f, 0);
        NewLogoPos.y = NewLogoPos.x;
        NewLogoPos.height = NewLogoPos.width *1.1f;
        GUI.DrawTexture(NewLogoPos, NewLogo);


        Rect rectLogin = Common.Rectangle(0, 0, 0, 0.7f);
        rectLogin.width = rectLogin.height * 0.68f;
        rectLogin.x = Screen.width / 2 - rectLogin.width / 2;
        rectLogin.y = Screen.height / 2 - rectLogin.height / 2;
        GUI.DrawTexture(rectLogin, LoginTex);

        // The close button straddles the pad's top-right corner and slides the sign-up panel back
        // in.
        Rect CloseBtn = rectLogin;
        CloseBtn.height = rectLogin.height / 7f;
        CloseBtn.width = CloseBtn.height;
        CloseBtn.x = rectLogin.x + rectLogin.width * 0.88f;
        CloseBtn.y = rectLogin.y + rectLogin.height * -0.05f; ;
        GUI.DrawTexture(CloseBtn, CloseButton);
        ErrorText.fontSize = Screen.width / 17;
        GUI.Label(Common.Rectangle(0, 0.49f, 1, 0), l_strRegErrorText, ErrorText);

        if (GUI.Button(CloseBtn, string.Empty, LoginButton))
        {
            StartCoroutine(OpenSignUp(1));
        }

        Rect Rect = new Rect();
        Rect.width = rectLogin.width / 1.4f;
        Rect.height = rectLogin.height / 19f;
        Rect.x = Screen.width / 2 - Rect.width / 2;
        Rect.y = rectLogin.y + rectLogin.height * 0.235f;
        TextField.fontSize = Screen.width / 20;
        

        Rect.y = rectLogin.y + rectLogin.height * 0.25f;
        GUI.SetNextControlName("LoginEmail");
        l_strEmail = GUI.TextField(Rect, l_strEmail, 30, TextField);

        TextField.fontSize = Screen.width / 13;
        Rect.y = rectLogin.y + rectLogin.height * 0.365f;
        GUI.SetNextControlName("LoginPassword");
        l_strPassword = GUI.PasswordField(Rect, l_strPassword, '*', 25, TextField);

        Rect btnLogin = new Rect();
        btnLogin.width = rectLogin.width / 1.7f;
        btnLogin.height = rectLogin.height / 6f;
        btnLogin.x = Screen.width / 2 - btnLogin.width / 2;
        btnLogin.y = rectLogin.y + rectLogin.height * 0.54f;
        LoginButton.fontSize = Screen.width / 20;
        if (GUI.Button(btnLogin, string.Empty, LoginButton))
        {
            // Only email and password matter here. The placeholder name and username pass checks
            // 1, 7 and 8, and code 5 (a password under four characters) still logs in, so the
            // length rule applies only to registration.
            int validation = Validation("abcdefg", "abcdefg", l_strEmail, l_strPassword);
            switch (validation)
            {
                
                case 2:
                    GUI.FocusControl("LoginEmail");
                    l_strRegErrorText = "Please Enter E-Mail Address";
                    StartCoroutine(WaitForError());
                    break;
                case 3:
                    GUI.FocusControl("LoginEmail");
                    l_strRegErrorText = "E-Mail address is not Valid";
                    StartCoroutine(WaitForError());
                    break;
                case 4:
                    GUI.FocusControl("LoginPassword");
                    l_strRegErrorText = "Please Enter Password";
                    StartCoroutine(WaitForError());
                    break;
                case 0:
                case 5:
                    StartCoroutine(CallLogin(l_strEmail, l_strPassword));
                    break;
            }
        }

        // Facebook button at half the login button's height. An existing Facebook session skips
        // the dialog and goes straight to the profile request.
        btnLogin.height /= 2;
        btnLogin.y = rectLogin.y + rectLogin.height * 0.77f;
        if (GUI.Button(btnLogin, string.Empty, LoginButton))
        {
            if (!FB.IsLoggedIn)
            {
                CallFBLogin();
            }
            else
            {
                FB.API("/me?fields=first_name,email,last_name", Facebook.HttpMethod.GET, Callback);
            }
        }

		//Open Terms
		
		if (showterms) 
		{
			// A popup is drawn every frame its flag is set; its own X button clears the flag.
			windowRect = GUI.Window (0, Common.Rectangle (0.01f, 0.01f, 0.98f, 0.98f), OpenTerms, string.Empty);
		}
		
		if(showprivacy)
		{
			windowRect = GUI.Window (0, Common.Rectangle (0.01f, 0.01f, 0.98f, 0.98f), OpenPrivacy, string.Empty);
		}

		// The terms and privacy buttons sit side by side under the pad: the first ends at the
		// screen centre and the second starts 20 pixels right of it.
		btnLogin.height /= 1.2f;
		btnLogin.width *= 0.8f;
		btnLogin.y = rectLogin.y + rectLogin.height * 0.91f;
		btnLogin.x =Screen.width / 2 - btnLogin.width;
		if (GUI.Button(btnLogin, string.Empty, LoginButton))
		{
			showterms = true;
		}
		
		btnLogin.x = (Screen.width / 2) + 20;
		if (GUI.Button(btnLogin, string.Empty, LoginButton))
		{
			showprivacy = true;
		}

        // Full-width button below the pad that slides the registration panel in.
        btnLogin.width = rectLogin.width;
        btnLogin.height = rectLogin.height * 0.1f;
        btnLogin.x = Screen.width / 2 - btnLogin.width / 2;
        btnLogin.y = rectLogin.y + rectLogin.height * 1f;
        LoginButton.fontSize = Screen.width / 13;
        if (GUI.Button(btnLogin, "Not A Member?", LoginButton))
        {
            StartCoroutine(OpenReg(1));
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Registration panel, shifted by l_fRegistration. The pad is 0.65 of the screen height tall
    /// and 0.7 times as wide, and its close button returns to sign-up.
    /// </summary>
    void Registration()
    {
        GUI.BeginGroup(Common.Rectangle(l_fRegistration, 0, 1, 1));
        // Draw the background image
        GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);

        Rect NewLogoPos = Common.Rectangle(0.02f, 0, 0.17f, 0);
        NewLogoPos.y = NewLogoPos.x;
        NewLogoPos.height = NewLogoPos.width * 1.1f;
        GUI.DrawTexture(NewLogoPos, NewLogo);

        Rect rectRegi = Common.Rectangle(0, 0, 0, 0.65f);
        rectRegi.width = rectRegi.height * 0.7f;
        rectRegi.x = Screen.width / 2 - rectRegi.width / 2;
        rectRegi.y = Screen.height / 2 - rectRegi.height / 2;
        GUI.DrawTexture(rectRegi, RegisTex);

        Rect CloseBtn = rectRegi;
        CloseBtn.height = rectRegi.height / 7f;
        CloseBtn.width = CloseBtn.height;
        CloseBtn.x = rectRegi.x + rectRegi.width * 0.87f;
        CloseBtn.y = rectRegi.y + rectRegi.height * -0.05f; ;
        GUI.DrawTexture(CloseBtn, CloseButton);
        if (GUI.Button(CloseBtn, string.Empty, LoginButton))
        {
            StartCoroutine(OpenSignUp(2));
        }

        Rect Rect = new Rect();
        Rect.width = rectRegi.width / 1.4f;
        Rect.height = rectRegi.height / 19f;
        Rect.x = Screen.width / 2 - Rect.width / 2;
        Rect.y = rectRegi.y + rectRegi.height * 0.212f;
        TextField.fontSize = Screen.width / 20;
        GUI.SetNextControlName("RegistrationName");
        l_strName = GUI.TextField(Rect, l_strName, 25, TextField);

        Rect.y = rectRegi.y + rectRegi.height * 0.315f;
        GUI.SetNextControlName("RegistrationUserName");
        l_strUserName = GUI.TextField(Rect, l_strUserName, 25 , TextField);
        
        Rect.y = rectRegi.y + rectRegi.height * 0.418f;
        GUI.SetNextControlName("RegistrationEMail");
        // The email and password variables are shared with the login panel, so text typed in one
        // appears in the other.
        l_strEmail = GUI.TextField(Rect, l_strEmail, 25, TextField);

        TextField.fontSize = Screen.width / 15;
        Rect.y = rectRegi.y + rectRegi.height * 0.52f;
        GUI.SetNextControlName("RegistrationPassword");
        l_strPassword = GUI.PasswordField(Rect, l_strPassword, '*', 25 , TextField);

        ErrorText.fontSize = Screen.width / 17;
        GUI.Label(Common.Rectangle(0, 0.585f, 1, 0), l_strRegErrorText, ErrorText);

        Rect btnRegis = new Rect();
        btnRegis.width = rectRegi.width / 1.7f;
        btnRegis.height = rectRegi.height / 6f;
        btnRegis.x = Screen.width / 2 - btnRegis.width / 2;
        btnRegis.y = rectRegi.y + rectRegi.height * 0.69f;
        LoginButton.fontSize = Screen.width / 20;
        if (GUI.Button(btnRegis, string.Empty, LoginButton))
        {
            // Every code from Validation maps to a focused field and a message; only 0 sends the
            // registration, with the Facebook and guest flags both n.
            int validation = Validation(l_strUserName, l_strName, l_strEmail, l_strPassword);
            switch (validation)
            {
                case 1:
                    GUI.FocusControl("RegistrationName");
                    l_strRegErrorText = "Enter First Name";
                    StartCoroutine(WaitForError());
                    break;
                case 2:
                    GUI.FocusControl("RegistrationEMail");
                    l_strRegErrorText = "Enter E-Mail Address";
                    StartCoroutine(WaitForError());
                    break;
                case 3:
                    GUI.FocusControl("RegistrationEMail");
                    l_strRegErrorText = "Enter Valid E-Mail";
                    StartCoroutine(WaitForError());
                    break;
                case 4:
                    GUI.FocusControl("RegistrationPassword");
                    l_strRegErrorText = "Enter Password";
                    StartCoroutine(WaitForError());
                    break;
                case 5:
                    GUI.FocusControl("RegistrationPassword");
                    l_strRegErrorText = "Password is too small";
                    StartCoroutine(WaitForError());
                    break;
                case 7:
                    GUI.FocusControl("RegistrationUserName");
                    l_strRegErrorText = "Enter Username";
                    StartCoroutine(WaitForError());
                    break;
                case 8:
                    GUI.FocusControl("RegistrationUserName");
                    l_strRegErrorText = "Enter valid Username";
                    StartCoroutine(WaitForError());
                    break;
                case 0:
                    StartCoroutine(CallRegister(l_strUserName, l_strEmail, l_strName, l_strPassword, "n", "n"));
                    break;
                default: break;
            }
        }

        //Open Terms
		
		if (showterms) 
		{
			windowRect = GUI.Window (0, Common.Rectangle (0.01f, 0.01f, 0.98f, 0.98f), OpenTerms, string.Empty);
		}
		
		if(showprivacy)
		{
			windowRect = GUI.Window (0, Common.Rectangle (0.01f, 0.01f, 0.98f, 0.98f), OpenPrivacy, string.Empty);
		}


        btnRegis.height /= 2;
        btnRegis.width *= 0.8f;
        btnRegis.y = rectRegi.y + rectRegi.height * 0.9f;
        btnRegis.x =Screen.width / 2 - btnRegis.width;
        if (GUI.Button(btnRegis, string.Empty, LoginButton))
        {
            showterms =true;
        }
        btnRegis.x = (Screen.width / 2) + 20;
        if (GUI.Button(btnRegis, string.Empty, LoginButton))
        {
            showprivacy = true;
        }

        btnRegis.width = rectRegi.width;
        btnRegis.height = rectRegi.height * 0.1f;
        btnRegis.x = Screen.width / 2 - btnRegis.width / 2;
        btnRegis.y = rectRegi.y + rectRegi.height * 1f;
        LoginButton.fontSize = Screen.width / 13;
        if (GUI.Button(btnRegis, "Already a Member?", LoginButton))
        {
            StartCoroutine(OpenLogin(2));
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Sign-up panel, shifted by l_fSignUp. Three stacked empty-label buttons over the SignUpTex
    /// art start Facebook sign-in, slide in registration, or create a guest account. Below them sit
    /// the terms and privacy buttons and a link that opens login.
    /// </summary>
    void SignUp()
    {
        GUI.BeginGroup(Common.Rectangle(l_fSignUp, 0, 1, 1));
        // Draw the background image
        GUI.DrawTexture(Common.Rectangle(0, 0, 1, 1), Back);

        Rect NewLogoPos = Common.Rectangle(0.02f, 0, 0.17f, 0);
        NewLogoPos.y = NewLogoPos.x;
        NewLogoPos.height = NewLogoPos.width * 1.1f;
        GUI.DrawTexture(NewLogoPos, NewLogo);

        Rect rectSignup = Common.Rectangle(0, 0, 0, 0.6f);
        rectSignup.width = rectSignup.height * 0.8f;
        rectSignup.x = Screen.width / 2 - rectSignup.width / 2;
        rectSignup.y = Screen.height / 2 - rectSignup.height / 2;
        GUI.DrawTexture(rectSignup, SignUpTex);

        Rect btnSignup;
        btnSignup = new Rect();
        btnSignup.width = rectSignup.width / 2;
        btnSignup.height = rectSignup.height / 6f;
        btnSignup.x = Screen.width / 2 - btnSignup.width / 2;
        btnSignup.y = rectSignup.y + rectSignup.height * 0.2f;
        LoginButton.fontSize = Screen.width / 20;
        if (GUI.Button(btnSignup, string.Empty, LoginButton))
        {
            if (!FB.IsLoggedIn)
            {
                CallFBLogin();
            }
            else
            {
                FB.API("/me?fields=first_name,email,last_name", Facebook.HttpMethod.GET, Callback);
            }
        }
        btnSignup.y = rectSignup.y + rectSignup.height * 0.4f;
        if (GUI.Button(btnSignup, string.Empty, LoginButton))
        {
            StartCoroutine(OpenReg(2));
        }

        btnSignup.y = rectSignup.y + rectSignup.height * 0.6f;
        if (GUI.Button(btnSignup, string.Empty, LoginButton))
        {
            Guest();
        }

        // The terms and privacy buttons are half the height and 80% of the width of the main
        // buttons, placed at 0.88 of the pad height.
        btnSignup.height /= 2;
        btnSignup.width *= 0.8f;
        btnSignup.y = rectSignup.y + rectSignup.height * 0.88f;
        btnSignup.x =Screen.width / 2 - btnSignup.width;

        //Open Terms
		
		if (showterms) 
		{
			windowRect = GUI.Window (0, Common.Rectangle (0.01f, 0.01f, 0.98f, 0.98f), OpenTerms, string.Empty);
		}
		
		if(showprivacy)
		{
			windowRect = GUI.Window (0, Common.Rectangle (0.01f, 0.01f, 0.98f, 0.98f), OpenPrivacy, string.Empty);
		}
		if (GUI.Button(btnSignup, string.Empty, LoginButton))
        {
            showterms = true;
        }
        // Here the privacy button starts 10 pixels right of centre.
        btnSignup.x = (Screen.width / 2) + 10;
        if (GUI.Button(btnSignup, string.Empty, LoginButton))
        {
            showprivacy = true;
        }

        btnSignup.width = rectSignup.width;
        btnSignup.x = Screen.width / 2 - btnSignup.width / 2;
        btnSignup.y = rectSignup.y + rectSignup.height * 1.1f;
        if (GUI.Button(btnSignup, "Already a Member?", LoginButton))
        {
            StartCoroutine(OpenLogin(1));
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Callbacks for the download chain: Receiver1 starts the image download once lessons arrive,
    /// and Receiver2 ends the chain by hiding the signing-in label and re-enabling the GUI.
    /// </summary>
    void Receiver1()
    {
        StartCoroutine(Common.DownloadImages("Receiver2"));
    }

    void Receiver2()
    {
        IsDownLoading = false;
        IsGUI = true;
    }

    /// <summary>
    /// Slides registration in from the right. Its offset runs from 1 to 0 in steps of 0.05 every
    /// 0.015 s, about 20 steps, while the panel being left (1 login or 2 sign-up) moves from 0 to
    /// -1 with it. The final assignment snaps to exactly 0, removing float drift from the repeated
    /// subtraction.
    /// </summary>
    IEnumerator OpenReg(int CurrentScreen)
    {
        l_boolRegistration = true;
        l_fRegistration = 1f;
        switch (CurrentScreen)
        {
            case 1:
                l_fLogin = 0f;
                break;
            case 2:
                l_fSignUp = 0f;
                break;
        }

        while (l_fRegistration > 0)
        {
            // Any other CurrentScreen value moves only the incoming panel.
            yield return new WaitForSeconds(0.015f);
            switch (CurrentScreen)
            {
                case 1:
                    l_fLogin -= 0.05f;
                    break;
                case 2:
                    l_fSignUp -= 0.05f;
                    break;
            }
            l_fRegistration -= 0.05f;
        }
        l_fRegistration = 0f;
    }

    /// <summary>
    /// Mirror of OpenReg: sign-up enters from the left, going from -1 to 0, while login (1) or
    /// registration (2) moves from 0 to 1 and off to the right.
    /// </summary>
    IEnumerator OpenSignUp(int CurrentScreen)
    {
        l_boolSignUp = true;
        l_fSignUp = -1;

        switch (CurrentScreen)
        {
            case 1:
                l_fLogin = 0f;
                break;
            case 2:
                l_fRegistration = 0f;
                break;
        }

        while (l_fSignUp < 0)
        {
            yield return new WaitForSeconds(0.015f);
            switch (CurrentScreen)
            {
                case 1:
                    l_fLogin += 0.05f;
                    break;
                case 2:
                    l_fRegistration += 0.05f;
                    break;
            }
            l_fSignUp += 0.05f;
        }
        l_fSignUp = 0f;
    }

    /// <summary>
    /// Same slide as OpenReg, but for the login panel, pushing sign-up (1) or registration (2) out
    /// to the left.
    /// </summary>
    IEnumerator OpenLogin(int CurrentScreen)
    {
        l_boolLogin = true;
        l_fLogin = 1f;

        switch (CurrentScreen)
        {
            case 1:
                l_fSignUp = 0f;
                break;
            case 2:
                l_fRegistration = 0f;
                break;
        }

        while (l_fLogin > 0)
        {
            yield return new WaitForSeconds(0.015f);
            switch (CurrentScreen)
            {
                case 1:
                    l_fSignUp -= 0.05f;
                    break;
                case 2:
                    l_fRegistration -= 0.05f;
                    break;
            }
            l_fLogin -= 0.05f;
        }
        l_fLogin = 0f;
    }
}
