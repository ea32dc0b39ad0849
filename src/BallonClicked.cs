/*
 * Judges one rising balloon by the text of its child TextMesh, with newlines turned into spaces
 * before Common.CheckWord sees it. Clicking a word that check accepts costs negetiveValue and
 * counts as incorrect, while clicking any other word earns positiveValue and counts as correct. A
 * rejected word that floats above y 6.5 unclicked is reported incorrect. Results go to the tagged
 * BallonController through AddScore and setResult, and the balloon is destroyed on click or after
 * lifeTime seconds.
 */
using UnityEngine;
using System.Linq.Expressions;

public class BallonClicked : MonoBehaviour
{
    public int positiveValue;
    public int negetiveValue;
    private BallonController gameController;
    public float lifeTime = 4.0f;
    private bool flag = true;
   

    void Start()
    {
        GameObject gameControllerObject = GameObject.FindWithTag("GameController");
        gameController = gameControllerObject.GetComponent<BallonController>();
        //Destroy the game object which has this script
        Destroy(gameObject, lifeTime);
         
    }
    void Update() {
        if (flag)
        {
            if (transform.position.y > 6.5f)
            {
                TextMesh wordTextMesh = gameObject.transform.GetComponentInChildren<TextMesh>();
                string value = wordTextMesh.text;
                if (!CheckWord(value))
                {
                    
                    Common.IncorrectAns(name);
                    gameController.setResult("INCORRECT");
                }
                // Cleared even when the word passed, so the height check judges each balloon only
                // once.
                flag = false;
                
            }
        }
    }
    void OnMouseDown()
    {
        TextMesh wordTextMesh = gameObject.transform.GetComponentInChildren<TextMesh>();
        string value = wordTextMesh.text;
        if (CheckWord(value))
        {
            
            Common.IncorrectAns(name);
            gameController.AddScore(negetiveValue);
            gameController.setResult("INCORRECT");
        }
        else
        {
            Common.CorrectAns(name);
            gameController.AddScore(positiveValue);
            gameController.setResult("CORRECT");
        }
        Destroy(gameObject);
    }
    private bool CheckWord(string word)
   {
       return Common.CheckWord(word.Replace("\n", " "));
   }
}
