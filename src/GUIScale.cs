/*
 * Scales the pixel insets of GUITextures in proportion to the screen size. The screen size last
 * used is kept in `baseResolution`. OnGUI compares the current screen with it, and resetScale
 * multiplies every inset by the size ratio and then stores the new size. Each call scales the
 * insets already present, so the scaling builds up from the starting layout. createGUITextures
 * builds centred GUITextures from the given textures.
 */
using UnityEngine;

public class GUIScale : MonoBehaviour
{
    public Texture2D[] pTexs;
    public GUITexture[] guiTexs;
    Vector2 wh;

    Vector2 resolutionRatio = Vector2.zero;
    public Vector2 baseResolution;

    // Use this for initialization
    void Start()
    {
        resetScale();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        wh = new Vector2(Screen.width, Screen.height);
        // Since resetScale stores the current size, this rescale runs once per change in screen
        // size.
        if (wh != baseResolution)
        {
            resetScale();
        }
    }

    public void resetScale()
    {
        // With no textures assigned, every GUITexture in the scene is collected.
        if (guiTexs.Length == 0)
        {
            guiTexs = FindObjectsOfType(typeof(GUITexture)) as GUITexture[];
        }
        // A base of 1024x768 on a 2048x768 screen gives a ratio of (2, 1), so an inset x of 10
        // becomes 20.
        resolutionRatio = new Vector2((float)Screen.width / baseResolution.x, (float)Screen.height / baseResolution.y);

        foreach (GUITexture guiTex in guiTexs)
        {
            if (guiTex == null)
                continue;
            guiTex.pixelInset = new Rect(resolutionRatio.x * guiTex.pixelInset.x,
                resolutionRatio.y * guiTex.pixelInset.y,
                resolutionRatio.x * guiTex.pixelInset.width,
                resolutionRatio.y * guiTex.pixelInset.height);
        }
		Debug.Log(":"+Screen.width+":"+Screen.height);

        baseResolution = new Vector2(Screen.width, Screen.height);
    }

    public void resetScaleWith(Vector2 bResolution)
    {
        if (guiTexs.Length == 0)
        {
            Debug.Log("textures are not set");
            return;
        }
        // Scales from the stored base to the given resolution but does not update
        // `baseResolution`, so the next OnGUI check rescales again.
        resolutionRatio = new Vector2(bResolution.x / baseResolution.x, bResolution.y / baseResolution.y);
        Debug.Log("ratio : " + resolutionRatio);
        foreach (GUITexture guiTex in guiTexs)
        {
            if (guiTex == null)
                continue;
            guiTex.pixelInset = new Rect(resolutionRatio.x * guiTex.pixelInset.x,
                resolutionRatio.y * guiTex.pixelInset.y,
                resolutionRatio.x * guiTex.pixelInset.width,
                resolutionRatio.y * guiTex.pixelInset.height);
        }
    }

    public void createGUITextures()
    {
        foreach (Texture2D pTex in pTexs)
        {
            if (pTex == null)
                continue;

            GameObject go = new GameObject("Gui_" + pTex.name);
            // Centred in the viewport with zero scale, so the pixel inset alone sets the on-screen
            // size.
            go.transform.position = new Vector3(0.5f, 0.5f, 0);
            go.transform.localScale = new Vector3(0, 0, 1);

            GUITexture guit = go.AddComponent(typeof(GUITexture)) as GUITexture;
            guit.texture = pTex;
            // A 200x100 texture gets the inset (-100, -50, 200, 100). Odd sizes use integer
            // division, so a width of 201 starts at -100.
            guit.pixelInset = new Rect(-pTex.width / 2, - pTex.height / 2, pTex.width, pTex.height);

        }

    }

    public void fixGuiTextsByTexture()
    {
    }

    public void scanAll()
    {
        guiTexs = FindObjectsOfType(typeof(GUITexture)) as GUITexture[];

    }



}
