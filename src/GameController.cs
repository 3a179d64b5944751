using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Fans each state change out to the listed receivers and gates input on the listed objects after
/// every change.
/// </summary>
[System.Serializable]
public class GameController : MonoBehaviour
{
    public string version = "XX.XX.XX";

    [HideInInspector]
    public static bool isOnKongregate = false;

    public GameObject[] objectsThatUseInput;

    public GameObject[] objectsReceiveGameStates;

    public GameObject[] objectsThatReset;

    private static string productName = "BeerPongClassic";

    /// <summary>
    /// Disabled at once so Update stays idle until SetGameState("Playing") turns the component on.
    /// </summary>
    public virtual void Awake()
    {
        //disable first
        enabled = false;

        isOnKongregate = false;

        // The static name gets the version without its dots, so "1.2.3" gives
        // "BeerPongClassic123".
        productName = productName + version.Replace(".", string.Empty);

        //NEW: Kongregate Integration
        if (Application.absoluteURL != null && Application.absoluteURL.Contains("kongregate.com"))
        {
            isOnKongregate = true;
            Debug.Log("isOnKongregate = true");
        }
        didSetInput = false;

        // SetGameState below overwrites this with 0.75 before any frame runs.
        ignoreInput = 0.25f;
        menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;

        autoUpload = true;

        //set from splash screen
        lastGameState = "Splash";

        // With gameState still null, the "Splash" set above stays the last state, so receivers get
        // ("Startup", "Splash").
        SetGameState("Startup");
        SetSceneForSplash();
    }

    public virtual void Update()
    {
        if (gameState != "Playing")
        {
            this.enabled = false; //turns off controller object, should never hit this but protective measure
        }

        // Input is re-enabled once, when the countdown first drops below 0.01; didSetInput stops a
        // resend every frame. The countdown only advances while the component is enabled.
        if (ignoreInput < 0.01f && !didSetInput)
        {
            SetIsInputEnabled(true);
            didSetInput = true;
        }
        else if (ignoreInput >= 0.01f)
        {
            ignoreInput -= Time.deltaTime;
            didSetInput = false;
        }
    }

    //Public methods for objects to communincate to the game rules
    public virtual void SetGameState(string state)
    {
        // Every change blocks input for 0.75 s. Only Splash, Playing, Paused, GameOver and
        // QueryUpload are recorded as the last state; other states leave it as it was.
        IgnoreInput(0.75f);

        //store last state so pause button can work
        if (gameState == "Splash" || gameState == "Playing" || gameState == "Paused" || gameState == "GameOver" ||
            gameState == "QueryUpload")
            lastGameState = gameState;

        //turn on
        if (state == "Splash" && lastGameState != "Splash")
            SetSceneForSplash();
        else if (state == "Playing")
            enabled = true;

        // Assigned only after the previous value was captured; "Splash" rebuilds the scene only if
        // the recorded last state is not already Splash.
        gameState = state;

        if (gameState == "Disconnected")
            Debug.Log("DISCONNECTED!");

        //notify objects, send current state, and the last state
        ReceiveGameStates receiveGameStates = null;

        // Each entry must carry a ReceiveGameStates component.
        foreach (GameObject gameObject in objectsReceiveGameStates)
        {
            receiveGameStates = gameObject.GetComponent(typeof(ReceiveGameStates)) as ReceiveGameStates;
            receiveGameStates.SetGameState(gameState, lastGameState);
        }

        //if leaving
        if ((state == "PassNPlay" || state == "Nearby" || state == "Online" || state == "Lobby") &&
            (lastGameState == "Playing" || lastGameState == "GameOver" || lastGameState == "Disconnected"))
        {
            // Receivers were already told the real last state; only then is the scene rebuilt and
            // the last state reset to Splash.
            SetSceneForSplash();
            lastGameState = "Splash";
        }


        Debug.Log("Set Game State to : " + state);
    }

    public virtual string GetGameState()
    {
        return this.gameState;
    }

    public virtual string GetLastGameState()
    {
        return this.lastGameState;
    }

    public virtual void IgnoreInput(float time)
    {
        // Input is cut at once; Update re-enables it after the time counts below 0.01.
        SetIsInputEnabled(false);
        ignoreInput = time;
    }

    public virtual bool IsInputEnabled()
    {
        return ignoreInput < 0.01f;
    }

    //Sets behind the scenes game, typical set
    //when Click on Start Game!
    public virtual void SetSceneForSplash()
    {
        //spawn setup
        GameObject[] leftSpawns = GameObject.FindGameObjectsWithTag("LeftSideCup");
        GameObject[] rightSpawns = GameObject.FindGameObjectsWithTag("RightSideCup");
        GameObject ballObject = GameObject.Find("Ball");

        //go trough each, find beer object and clear objects   
        ResetForCamera cameraAdj = null;

        //hide the ball tracers
        GameObject tracer = GameObject.Find("BallTracer-UpArc");
        LineRenderer upArc = tracer.GetComponent(typeof(LineRenderer)) as LineRenderer;
        tracer = GameObject.Find("BallTracer-DownArc");
        LineRenderer downArc = tracer.GetComponent(typeof(LineRenderer)) as LineRenderer;
        upArc.enabled = false;
        downArc.enabled = false;

        //go through right now (this is only on new splash, so get this happening and then fix bugs in bed with this as an init
        //go through left spawns
        for (int i = 0; i < leftSpawns.Length; i++)
        {
            // Each tagged spawn is replaced by its child named "Beer", which must exist.
            leftSpawns[i] = GameObject.Find(leftSpawns[i].name + "/Beer");
            cameraAdj = leftSpawns[i].GetComponent(typeof(ResetForCamera)) as ResetForCamera;
        }

        //go through right spawns
        for (int i = 0; i < rightSpawns.Length; i++)
        {
            rightSpawns[i] = GameObject.Find(rightSpawns[i].name + "/Beer");
            cameraAdj = rightSpawns[i].GetComponent(typeof(ResetForCamera)) as ResetForCamera;
        }

        //sometimes this is copied.. be sure to delete them
        Utilities.DestroyIfExists("RightPlayer1");
        Utilities.DestroyIfExists("LeftPlayer1");

        //ball
        ballObject.rigidbody.Sleep();
        ball = ballObject.GetComponent(typeof(BallController)) as BallController;
        ball.GetRenderer().material.shader = Shader.Find("Diffuse");
        ball.Reset();

        //reset for this
        cameraAdj = ballObject.GetComponent(typeof(ResetForCamera)) as ResetForCamera;
        cameraAdj.Reset();

        //reset things
        Reset();
    }

    //for resets that need to get called on a general basis (case where shot is done, and balls is rolling off)
    public virtual void Reset()
    {
        //store profile
        ProfileManager profileManager = GameObject.Find("ProfileManager").GetComponent(typeof(ProfileManager)) as
                                        ProfileManager;
        // Runs at the end of every splash rebuild as well as on its own, refreshing the cached
        // profile first.
        profileName = profileManager.GetName();
        profileZipCode = profileManager.GetZipCode(profileName);

        profileEmail = profileManager.GetEmail(profileName);

        //make a call to ball and spawns indicating that a reset should be done
        Resets resets = null;

        // Each entry must carry a Resets component.
        foreach (GameObject resetObj in objectsThatReset)
        {
            resets = resetObj.GetComponent(typeof(Resets)) as Resets;
            resets.Reset();
        }
    }

    public virtual void SetIsInputEnabled(bool use)
    {
        //notify objects, send current state, and the last state
        UsesInput usesInputs = null;

        // Each entry must carry a UsesInput component.
        foreach (GameObject input in objectsThatUseInput)
        {
            usesInputs = input.GetComponent(typeof(UsesInput)) as UsesInput;
            usesInputs.SetIsInputEnabled(use);
        }
    }

    public virtual void SetMenu(string state)
    {
        menuController.SetMenu(state);
    }

    public static string GetProductName()
    {
        return productName;
    }

    //fields; don't export
    private bool autoUpload;

    private float ignoreInput;

    private string gameState;

    private string lastGameState;

    private MenuController menuController;

    private bool didSetInput;

    //don't need to export these public fields
    private string profileName;

    private string profileEmail;

    private string profileZipCode;

    private BallController ball;

    public virtual void Main()
    {
    }
}
