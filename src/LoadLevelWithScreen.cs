/*
 * Shows a loading screen for waitTime seconds, then loads the scene named levelToLoad. OnGUI picks
 * one of five square tiers that fits the screen, centres a square of that size, and draws that
 * tier's background and a progress bar filled by Time.timeSinceLevelLoad over waitTime. Update
 * starts the LoadLevel coroutine that waits and loads. The texture arrays and progressBar share
 * the tier index, so each needs an entry for every tier the screen can reach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LoadLevelWithScreen : MonoBehaviour
{
    public bool loadsHorizontally = true;

    public Texture2D[] loadingScreen;

    public Texture2D[] loadingEmpty;

    public Texture2D[] loadingFull;

    /// <summary>
    /// There is one rect per tier, indexed 0 to 4 for squares of 240, 320, 400, 600 and 768; x and
    /// y are relative to the centred square group.
    /// </summary>
    public Rect[] progressBar =
        new Rect[]
            {
                new Rect(0, 200, 240, 40), new Rect(0, 270, 320, 50), new Rect(0, 340, 400, 60),
                new Rect(0, 530, 600, 70), new Rect(0, 680, 768, 88)
            };

    public string levelToLoad = "Next Level";

    public float waitTime;

    public GUISkin guiSkin;

    /// <summary>
    /// Starts at 1, so on a screen below 240 in either dimension OnGUI keeps this tier and draws
    /// the 320 layout.
    /// </summary>
    private int resolutionIndex = 1;

    public virtual void Awake()
    {
        loaded = false;
    }

    /// <summary>
    /// Picks the largest tier whose side fits both width and height: a 1024x600 screen gets tier 3,
    /// a 600 square placed at x 212, y 0.
    /// </summary>
    public virtual void OnGUI()
    {
        //determin index of resolution
        if (Screen.width >= 768 && Screen.height >= 768)
            resolutionIndex = 4; //Reg iPhone 4
        else if (Screen.width >= 600 && Screen.height >= 600)
            resolutionIndex = 3; //Samsung Galaxy Tab 10.1
        else if (Screen.width >= 400 && Screen.height >= 400)
            resolutionIndex = 2; //iPod/iPhone 3GS
        else if (Screen.width >= 320 && Screen.height >= 320)
            resolutionIndex = 1;
        else if (Screen.width >= 240 && Screen.height >= 240)
            resolutionIndex = 0;
        //DEF: look for 240x240
        var resolution = 0;
        //STANDARD: draw screen
        if (resolutionIndex == 4)
        {
            resolution = 768;
            GUI.BeginGroup(new Rect((Screen.width - 768)/2, (Screen.height - 768)/2, 768, 768));
        }
        else if (resolutionIndex == 3)
        {
            resolution = 600;
            GUI.BeginGroup(new Rect((Screen.width - 600)/2, (Screen.height - 600)/2, 600, 600));
        }
        else if (resolutionIndex == 2)
        {
            resolution = 400;
            GUI.BeginGroup(new Rect((Screen.width - 400)/2, (Screen.height - 400)/2, 400, 400));
        }
        else if (resolutionIndex == 1)
        {
            resolution = 320;
            GUI.BeginGroup(new Rect((Screen.width - 320)/2, (Screen.height - 320)/2, 320, 320));
        }
        else if (resolutionIndex == 0)
        {
            resolution = 240;
            GUI.BeginGroup(new Rect((Screen.width - 240)/2, (Screen.height - 240)/2, 240, 240));
        }
        //show background
        GUI.DrawTexture(new Rect(0, 0, resolution, resolution), loadingScreen[resolutionIndex]);
        //show widget
        float scaleX = 1;
        float scaleY = 1;
        if (loadsHorizontally)
        {
            //determin how much percent is complete
            scaleX = Time.timeSinceLevelLoad/waitTime;
            GUI.Box(new Rect(progressBar[resolutionIndex].x, progressBar[resolutionIndex].y, progressBar[resolutionIndex].width, progressBar[resolutionIndex].height), loadingEmpty[resolutionIndex], guiSkin.box);
            // Clip width grows with the time since this level loaded over waitTime: with waitTime 4
            // at 1 s, a 240-wide bar shows 60 px of the full texture.
            GUI.BeginGroup(new Rect(progressBar[resolutionIndex].x, progressBar[resolutionIndex].y, progressBar[resolutionIndex].width*scaleX, progressBar[resolutionIndex].height));
            // The full texture is drawn at the whole bar width inside the clipped group, so only
            // its left part shows; once scaleX passes 1 the group is wider than the box and the
            // bar stays full.
            GUI.Box(new Rect(0, 0, progressBar[resolutionIndex].width, progressBar[resolutionIndex].height), loadingFull[resolutionIndex], guiSkin.box);
            GUI.EndGroup();
        }
        else
        {
            //determin how much percent is complete
            scaleY = 1.0f - Time.timeSinceLevelLoad/waitTime;
            // Vertical mode draws the full texture first and covers it with the empty one, clipped
            // to a height that shrinks over waitTime. With waitTime 4 at 1 s, a 60-high bar keeps
            // 45 px of empty texture on top.
            GUI.Box(new Rect(progressBar[resolutionIndex].x, progressBar[resolutionIndex].y, progressBar[resolutionIndex].width, progressBar[resolutionIndex].height), loadingFull[resolutionIndex], guiSkin.box);
            GUI.BeginGroup(new Rect(progressBar[resolutionIndex].x, progressBar[resolutionIndex].y, progressBar[resolutionIndex].width, progressBar[resolutionIndex].height*scaleY));
            GUI.Box(new Rect(0, 0, progressBar[resolutionIndex].width, progressBar[resolutionIndex].height), loadingEmpty[resolutionIndex], guiSkin.box);
            GUI.EndGroup();            
        }
        GUI.EndGroup();
    }

    public virtual void Update()
    {
        // LoadLevel sets loaded before its first yield, so the coroutine starts only on the first
        // frame.
        if (!loaded)
            StartCoroutine(LoadLevel());
    }

    public virtual IEnumerator LoadLevel()
    {
        loaded = true;
        yield return new WaitForSeconds(waitTime);
        Application.LoadLevel(levelToLoad);
    }

    private bool loaded;

    private AsyncOperation async;

    private float progress;

    public virtual void Main()
    {
    }
}
