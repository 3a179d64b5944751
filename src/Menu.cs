/*
 * Base behaviour for the menus. Awake finds the shared menu, data and menu-data controllers by
 * object name and switches the component off, and SetEnabled later either turns it on or starts it
 * sliding out. Each OnGUI call advances a timer by real elapsed time and turns it into
 * animationFrame between 0 and 1. Subclasses call base.OnGUI first and pass animationFrame to
 * their layout helpers. Subclasses report their choices through GetValues. The dirty flag marks a
 * menu that has been shown and then hidden, until those values are read.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Menus/SuperClasses/Menu")]
[System.Serializable]
public class Menu : MonoBehaviour
{
    float animationDeltaTime;
    float lastRealtimeSinceStartup;
    bool lastSetEnabled = false;

    internal float animationFrame = 0;
    float animateTime = 1;
    float animateTimer = 0;
    bool isAnimatingIn = true;


    internal bool useValues;

    internal string menuStateToDrawOn = "";
    internal MenuData menuData;
    internal MenuController menuController;
    internal DataController dataController;

    /// <summary>
    /// Each layout array has five entries, picked by menuController.GetResolutionIndex(). Terms
    /// with an f suffix keep fractions, so 15/2f is 7.5, while 450/2 is integer division giving
    /// 225.
    /// </summary>
    internal Rect[] genericTitle = {new Rect(15/2f, 15/2f, 450/2, 75/2f), new Rect(10, 10, 600/2, 100/2), new Rect(25/2f, 25/2f, 750/2, 125/2f), 
                                   new Rect(75/4f, 75/4f, 1125/2f/2, 375/4f), new Rect(24, 100, 720, 120)}; //1366x768
    internal Rect[] genericBack = {new Rect(15/2f, 405/2f, 192/2, 96/2), new Rect(10, 270, 128, 64), new Rect(25/2f, 675/2f, 320/2, 160/2), 
                                   new Rect(75/4f, 2025/4f, 480/2, 240/2), new Rect(24, 648, 128, 64)}; //1366x768
    internal Rect[] genericForward = {new Rect(180/2, 405/2f, 192/2, 96/2), new Rect(120, 270, 128, 64), new Rect(300/2, 675/2f, 320/2, 160/2), 
                                      new Rect(900/4, 2025/4f, 480/2, 240/2), new Rect(288, 648, 128, 64)}; //1366x768

    internal Rect[] generic1PlayerName = {new Rect(15/2f, 195/2f, 200/2, 30/2), new Rect(30, 90, 120, 20), new Rect(25/2f, 280/2, 260/2, 50/2), 
                                          new Rect(75/4f, 720/4, 680/2/2, 150/4f), new Rect(24, 270, 150, 25)}; //1366x768
    internal Rect[] generic1PlayerNameDesc = {new Rect(15/2f, 150/2, 200/2, 75/2f), new Rect(30, 60, 120, 50), new Rect(25/2f, 220/2, 260/2, 125/2f), 
                                              new Rect(75/4f, 560/4, 680/2/2, 375/4f), new Rect(24, 240, 130, 120)}; //1366x768
    internal Rect[] generic2PlayerName = {new Rect(15/2f, 285/2f, 135/2f, 30/2), new Rect(30, 150, 90, 20), new Rect(25/2f, 475/2f, 225/2f, 50/2),
                                          new Rect(75/4f, 1425/4f, 675/2f/2, 150/4f), new Rect(24, 360, 150, 25)}; //1366x768
    internal Rect[] generic2PlayerNameDesc = {new Rect(15/2f, 240/2, 150/2, 75/2f), new Rect(30, 120, 100, 50), new Rect(25/2f, 400/2, 250/2, 125/2f), 
                                              new Rect(75/4f,  1200/4, 750/2f/2, 375/4f), new Rect(24, 330, 130, 120)}; //1366x768

    /// <summary>
    /// isDirty is set on disable only when wasEnabled is true, so a menu that was never shown never
    /// reports dirty; GetValues clears both.
    /// </summary>
    internal bool wasEnabled = false;
    internal bool isDirty = false;


    public virtual void Awake()
    {
        lastRealtimeSinceStartup = Time.realtimeSinceStartup;
        enabled = false;
        useValues = true;
        // GameObject.Find returns null when no object has that name, so the scene must contain
        // MenuControl, GameControl and MenuData or these lines throw.
        menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
        dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as DataController;
        menuData = GameObject.Find("MenuData").GetComponent(typeof(MenuData)) as MenuData;
        menuStateToDrawOn = gameObject.name;
        animateTimer = 0;
    }



    public virtual void OnEnable()
    {
        animateTimer = 0;
        wasEnabled = true;
    }

    public virtual void OnDisable()
    {
        animateTimer = 0;
        if (wasEnabled)
            isDirty = true;
    }


    public virtual bool IsDirty()
    {

        return isDirty;
    }
    public virtual string GetMenuStateToDrawOn()
    {
        return menuStateToDrawOn;
    }

    public virtual Hashtable GetValues()
    {
        // Reading values clears the dirty state. Subclasses call this first and then build their
        // own table, since this base version returns null.
        isDirty = false;
        wasEnabled = false;
        return null;
    }

    public virtual bool UseValues()
    {
        return useValues;
    }

    public virtual void Flush()
    {
    }

    public static void AddGameInfo(string message, bool immediate)
    {
        GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        Protocol currentProtocol = gameRules.GetCurrentProtocol();
        currentProtocol.MessageAddGameInfo(message, immediate);
    }
    public static string GetNextMessage()
    {
        GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        return gameRules.GetNextMessage();
    }


    public virtual void OnGUI()
    {
        // Realtime keeps the slide speed independent of Time.timeScale. The delta is measured from
        // the previous OnGUI call, and there may be several such calls per frame.
        animationDeltaTime = Time.realtimeSinceStartup - lastRealtimeSinceStartup;

        if (isAnimatingIn && !(animateTimer >= animateTime))
            animateTimer += animationDeltaTime;
        else if (!isAnimatingIn && !(animateTimer <= 0))
        {
            // Sliding out: once the timer reaches zero the component disables itself, which stops
            // further OnGUI calls and runs OnDisable.
            animateTimer -= animationDeltaTime;
            if (!(animateTimer > 0))
                enabled = false;
        }

        if (!(animateTimer <= animateTime))
            animateTimer = animateTime;
        if (!(animateTimer >= 0))
            animateTimer = 0;

        if (!(animateTime <= 0))
        {
            // With animateTime 1 and animateTimer 0.4, animationFrame is 0.4. A zero or negative
            // animateTime skips the division and shows the menu fully in.
            animationFrame = animateTimer / animateTime;
            if (!(animationFrame >= 0))
                animationFrame = 0;
            if (!(animationFrame <= 1))
                animationFrame = 1;
        }
        else
            animationFrame = 1;

        // While the menu is still moving, every control drawn afterwards in this OnGUI is
        // disabled, including the subclass's buttons, so clicks during the slide are ignored.
        if (!(animationFrame >= 1))
            GUI.enabled = false;
        lastRealtimeSinceStartup = Time.realtimeSinceStartup;
    }

    public virtual void SetEnabled(bool use)
    {
        if (!use)
            StopAllCoroutines();
        // A repeated request does nothing, so calling SetEnabled(true) every frame does not
        // restart the slide-in; coroutines were still stopped above for a repeated hide.
        if (lastSetEnabled == use)
            return;
        lastRealtimeSinceStartup = Time.realtimeSinceStartup;
        isAnimatingIn = use;
        if (use)
        {
            enabled = true;
            animateTimer = 0;
            animationFrame = 0;
        }
        else
        {
            // Hiding leaves the component enabled; OnGUI counts the timer down from here and
            // disables it at zero.
            animateTimer = animateTime;
            animationFrame = 1;
        }
        lastSetEnabled = use;
    }




    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void SetNetworkState(bool on)
    {
    }

    public virtual void Main()
    {
    }
}
