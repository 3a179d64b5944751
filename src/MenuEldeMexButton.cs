/*
 * Draws a "More Games!" button that opens a new browser window through Application.ExternalEval.
 * Its draw state is "NONE" while the game state is Lobby and "All" otherwise.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Menus/EldeMexButton")]
[System.Serializable]
public class MenuEldeMexButton : Menu
{
    protected Rect[] eldeMexButton = {new Rect(405/2f, 0, 75/2f, 75/2f/2), new Rect(210, 25, 100, 35), new Rect(900, 70, 120, 31), 
                                      new Rect(2000/4, 160/4, 520/2/2, 200/4), new Rect(648, 46, 120, 50)}; //1366x768
    protected bool webViewOpen = false;
    GameController gameController;

    string website = "http://www.games-studio.example/Store";
    GameObject sendToGameObject;

    string backText = "Back";
    string callFunc = "ReturnToGame";
    string paramPass = "done";


    public override void Awake()
    {
        base.Awake();
        sendToGameObject = gameObject;        
        gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;

    }

    public override void OnGUI()
    {
        base.OnGUI();

        // The button uses the default skin and an unanimated rect, but base.OnGUI still disables
        // it while animationFrame is below 1.
        if (GUI.Button(eldeMexButton[menuController.GetResolutionIndex()], "More Games!"))
        {
            Debug.Log("go2");
            Application.ExternalEval("window.open('http://games-studio.example/Store','Studio Games')");
        }
    }

    /// <summary>
    /// callFunc holds this method's name and paramPass a value for its param; the call logs the
    /// param and clears webViewOpen.
    /// </summary>
    public virtual void ReturnToGame(string param)
    {
        Debug.Log(param);
        webViewOpen = false;
    }



    public override string GetMenuStateToDrawOn()
    {
        if (gameController.GetGameState() == "Lobby")
            return "NONE";

        return "All";
    }

    public override void Main()
    {
    }
}
