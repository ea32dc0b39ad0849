/*
 * Stretches this object to cover the orthographic main camera's view: height is twice
 * orthographicSize and width is that height times the screen aspect. When Bool is set, it copies
 * the size to a named object, and if the object is named "Tutorial" a click sends "Help" to the
 * game controller.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public bool Bool = false;
    public string GameObjectName;
    public string GameControllerName;
    void Start()
    {
        float tempHeight = Camera.main.orthographicSize * 2.0F;
        float tempWidth = tempHeight * (Screen.width / (float)Screen.height);
        transform.localScale = new Vector3(tempWidth, tempHeight, 0.1f);
        if (Bool)
        {
            GameObject.Find(GameObjectName).transform.localScale = transform.localScale;
        }
    }
    void OnMouseUpAsButton()
    {
        if (name == "Tutorial")
        {
            GameObject.Find(GameControllerName).SendMessage("ButtonClick", "Help");
        }
    }
}
