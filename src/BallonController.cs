/*
 * Runs the balloon spelling round: it loads the lesson named in PlayerPrefs, spawns random balloon
 * prefabs at a shrinking interval and raises StaticController.ballonSpeed as the timer counts
 * down. Balloons report through AddScore and setResult, which keep a non-negative score, count
 * answers, play a sound, cut the iGUICountdown on mistakes and flash a fading result text that
 * OnGUI recolours each frame. ButtonClick, reached by SendMessage, toggles the tutorial and pauses
 * or resumes play, and spawning stops while the tutorial is open.
 */
using System;
using iGUI;
using UnityEngine;
using Random = UnityEngine.Random;


public partial class BallonController : MonoBehaviour
{
    public AudioSource BackMusic = null;
    public GameObject ballon1 = null;
    public GameObject ballon2 = null;
    public GameObject ballon3 = null;
    public GameObject ballon4 = null;
    public float ballonTimeGap;

    public int maxBallonCount = 10;
    private int score = 0;
    public TextMesh scoreText = null;
    private GUIText wordText = null;
    private float tutorialBtX = 61;
    private float tutorialBtY = 0;
    private float tutorialBtW = 20;
    private float tutorialBtH = 24;
    private bool tutorialChack = false;
    public GameObject tutorial = null;
    public GUIText resultText;
    private GUIStyle stl = new GUIStyle();
    /// <summary>
    /// Opacity of resultText: setResult sets it to 1 and Update fades it by speed per second, so at
    /// 0.75 a result stays visible for about 1.33 seconds.
    /// </summary>
    private float alfa = 0;
    private float speed = 0.75f;
    public float timer = 0;
    public float backX = 0;
    public float backY = 0;
    public float backWidth = 0;
    public float backHeight = 0;
    public GUIText timerText;
    public AudioClip CorrectSound = null;
    public AudioClip InCorrectSound = null;
    private AudioSource MyAudio = null;
    [HideInInspector]
    public int InCorrectScore = 0;
    [HideInInspector]
    public int CorrectScore = 0;

    void Start()
    {
        Common.ReadXML(PlayerPrefs.GetString("LessonNum", "1"));
        StaticController.ballonSpeed = 2.5f;
        if (Common.Music == "y")
        {
            BackMusic.Play();
        }
        MyAudio = GetComponent<AudioSource>();
        score = 0;
        // Scale from design height to real height, with x then centred; e.g. a 1280-wide screen,
        // scale 2 and a 480-wide design give tutorialBtX = 640 - 480 + 61 * 2 = 282.
        float scale = Screen.height / StaticController.myScreenHeight;

        tutorialBtX = Screen.width / 2f - (StaticController.myScreenWidth * scale) / 2f + tutorialBtX * (scale);
        backX = Screen.width/2f - StaticController.myScreenWidth * scale / 2f + StaticController.backX * scale;
        backY = StaticController.backY * scale;
        backWidth = StaticController.backWidth * scale;
        backHeight = StaticController.backHeight * scale;
        tutorialBtH *= scale;
        tutorialBtW *= scale; 
        UpdateScore();
        CorrectSound = Resources.Load("audios/Hot_right", typeof(AudioClip)) as AudioClip;
        InCorrectSound = Resources.Load("audios/Hot_wrong", typeof(AudioClip)) as AudioClip;
        tutorial.SetActive(false);
        //Show tutorial first time
        if (!PlayerPrefs.HasKey("BalloonTutorial")) {
            PlayerPrefs.SetInt("BalloonTutorial",1);
            ButtonClick("Help");
        }
        resultText.text = string.Empty;
        BalloonTimer = ballonTimeGap;
    }
    public void FinishthisGame() {
        StaticController.LoadScoreScene(true, "Ballon", "Spelling", score, Common.GameName.Balloon);
    }
    float BalloonTimer = 0;
    void Update()
    {
        alfa -= speed * Time.deltaTime;
        if (alfa < 0) { alfa = 0; }
        // Time.timeScale is global and survives the scene change, so it is reset to 1 in case the
        // game was paused.
        if (Input.GetKeyDown(KeyCode.Escape))
        { Time.timeScale = 1.0f; Application.LoadLevel("Menu"); }

        timer -= Time.deltaTime;
        // Raises balloon speed once as the whole-second countdown reaches a multiple of 30;
        // flooring the timer marks that mark as done.
        if ((int)timer % 30 == 0 && timer > (int)timer)
        {
            // Example: at timer 30.4 the whole part is 30, so speed rises by 1.1 and timer becomes
            // 30.0, which fails the test until the next band such as 0 to 1; negative timers never
            // fire because truncation toward zero is never below the value.
            StaticController.ballonSpeed += 1.1f;
            timer = (int)timer;
        }
        if (!tutorialChack)
        {
            BalloonTimer -= Time.deltaTime;
            if (BalloonTimer <= 0)
            {

                // Each spawn shortens the gap by 0.08 s, e.g. 2.0 then 1.92 then 1.84, and the
                // countdown is clamped to at least 1 s even though the gap keeps shrinking.
                ballonTimeGap -= 0.08f;
                BalloonTimer = ballonTimeGap;
                if (BalloonTimer < 1)
                {
                    BalloonTimer = 1;
                }
                InItBalloon();
            }
        }
    }
    void OnGUI()
    { 
        if (resultText.text == "INCORRECT")
        {
            resultText.color = new Color(1, 0, 0, alfa);
        }
        else
        {
            resultText.color = new Color(0, 1, 0, alfa);
        }
    }
    /// <summary>
    /// "Help" toggles the tutorial, relabels the ControlPlay button and recurses: opening goes
    /// through "Play", which freezes time, and closing goes through "Pause", which resumes.
    /// </summary>
    void ButtonClick(string ButtonName)
    {
        if (ButtonName == "Help")
        {
            tutorialChack = !tutorialChack;
            tutorial.SetActive(tutorialChack);
            string buttonID = tutorialChack ? "Play" : "Pause";
            GameObject.Find("ControlPlay").GetComponent<Button>().ID = buttonID;
            GameObject.Find("ControlPlay").SendMessage("SetID");
            ButtonClick(buttonID);
        }
        else if (ButtonName == "Play")
        { 
            // Hides every active TextMesh, the score display included, so no words can be read
            // while frozen.
            TextMesh[] allTextMesh = FindObjectsOfType(typeof(TextMesh)) as TextMesh[];
            foreach (TextMesh tem in allTextMesh)
            {
                tem.GetComponent<MeshRenderer>().enabled = false;
            }
            Time.timeScale = 0.0f;
            iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
            countdown.enabled = false;
        }
        else if (ButtonName == "Pause")
        { 
            TextMesh[] allTextMesh = FindObjectsOfType(typeof(TextMesh)) as TextMesh[];
            foreach (TextMesh tem in allTextMesh)
            {
                tem.GetComponent<MeshRenderer>().enabled = true;
            }
            Time.timeScale = 1.0f;
            iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
            countdown.enabled = true;
            // A "Pause" that arrives while the tutorial is open closes it and clears tutorialChack
            // so spawning restarts; when reached from "Help", the tutorial is already hidden and
            // this step is skipped.
            if (tutorial.activeSelf)
            {
                tutorialChack = !tutorialChack;
                tutorial.SetActive(tutorialChack);
            }
        }
        else if (ButtonName == "MusicOn")
        {
            AudioListener.volume = 0.0f;
        }
        else if (ButtonName == "MusicOff")
        {
            AudioListener.volume = 1.0f;
        }
    }
    void InItBalloon() {
        // World position of the bottom-left screen corner; with the camera centred on x 0, its x
        // is minus the half width, so a half width of 5 and an x scale of 1 give posX from -4 to
        // 4.
        Vector3 halfScreenSizeInWorldUnits = Camera.main.ScreenToWorldPoint(new Vector3(0f,0f,0f));

        float minimunSpawner = halfScreenSizeInWorldUnits.x+transform.localScale.x;
        float maximumSpawner = -halfScreenSizeInWorldUnits.x-transform.localScale.x;
        float posX = Random.Range(minimunSpawner,  maximumSpawner);

        // Float Range can return 4.0, so a rare 4 also falls to the else branch and yields
        // ballon4.
        int ballonType = (int)Random.Range(0.0f, 4.0f);
        if (ballonType == 0)
        {
            Instantiate(ballon1, new Vector3(posX, -3.5f, ballon1.transform.position.z), Quaternion.identity);
        }
        else if (ballonType == 1)
        {
            Instantiate(ballon2, new Vector3(posX, -3.5f, ballon2.transform.position.z), Quaternion.identity);
        }
        else if (ballonType == 2)
        {
            Instantiate(ballon3, new Vector3(posX, -3.5f, ballon3.transform.position.z), Quaternion.identity);
        }
        else
        {
            Instantiate(ballon4, new Vector3(posX, -3.5f, ballon4.transform.position.z), Quaternion.identity);
        }
    }
    public void AddScore(int newScoreValue)
    {
        score += newScoreValue;
        if (score <= 0)
        {
            score = 0;
        }
        UpdateScore();
    }
    public void setResult(string str)
    {
        resultText.text = str;
        alfa = 1;
        if (resultText.text == "INCORRECT")
        {
            InCorrectScore++;
            MyAudio.clip = InCorrectSound;
            if (Common.Sound == "y")
            {
                MyAudio.Play();
            }
            resultText.color = new Color(1, 0, 0, alfa);
            iGUICountdown countdown = FindObjectOfType(typeof(iGUICountdown)) as iGUICountdown;
            // Takes 10 from the countdown, or all that is left when under 10: e.g. 25 becomes 15
            // and 7 becomes 0.
            countdown.value -= (countdown.value < 10) ? countdown.value : 10;
        }
        else
        {
            CorrectScore++;
            MyAudio.clip = CorrectSound;
            if (Common.Sound == "y")
            {
                MyAudio.Play();
            }
            resultText.color = new Color(0, 1, 0, alfa);
        }
    }
    private void UpdateScore()
    {
        scoreText.text = "" + score;
    }
}
