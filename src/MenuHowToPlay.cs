/*
 * Shows a fixed help text inside a scroll view that the player scrolls by dragging. A press inside
 * the view area starts a drag and releasing the left mouse button ends it. While a drag is active,
 * each GUI pass moves the scroll position by twice the mouse movement. The text is rebuilt on
 * every pass and drawn as one tall box, and Back leaves through the menu controller's last game
 * state.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/HowToPlay")]
public class MenuHowToPlay : Menu
{
    /// <summary>
    /// True from a press inside the scroll view until the left mouse button is released.
    /// </summary>
    private bool isScrolling;

    /// <summary>
    /// Screen-space mouse position from the previous drag step, used to measure how far the mouse
    /// has moved since then.
    /// </summary>
    private Vector2 lastMousePos;

    private Vector2 helpScrollPos;

    private Rect[] helpScrollView;

    private Rect[] helpBox;

    public MenuHowToPlay()
    {
        this.lastMousePos = Vector2.zero;
        // Each array holds one base rectangle per resolution index, scaled by 0.75, 1, 1.25, 1.875
        // and 2.4. For example, the view's x of 15 becomes 36 at 2.4. helpBox is far taller than
        // the view, and that extra height is what the player scrolls through.
        this.helpScrollView = new Rect[] { new Rect(11.25f, 51, 217.5f, 142.5f), new Rect(15, 68, 290, 190), new Rect(18.75f, 85, 362.5f, 237.5f), new Rect(28.125f, 127.5f, 543.75f, 356.25f), new Rect(36, 163.2f, 696, 456) };
        this.helpBox = new Rect[] { new Rect(112.5f, 82.5f, 202.5f, 836.25f), new Rect(150, 110, 270, 1115), new Rect(187.5f, 137.5f, 337.5f, 1393.75f), new Rect(281.25f, 206.25f, 506.25f, 2090.625f), new Rect(360, 264, 648, 2676) };
    }

    public override void Start()
    {
        this.helpScrollPos = Vector2.zero;
    }

    public override void OnGUI()
    {
        base.OnGUI();
        this.menuController.BeginGroup();
        this.menuData.guiSkin.label.font = this.menuData.titleFont[this.menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromBottom(this.genericTitle[this.menuController.GetResolutionIndex()], this.animationFrame), "How To Play", this.menuData.guiSkin.label);
        this.menuData.guiSkin.button.font = this.menuData.buttonFont[this.menuController.GetResolutionIndex()];
        this.menuData.guiSkin.label.font = this.menuData.labelFont[this.menuController.GetResolutionIndex()];
        this.menuData.guiSkin.customStyles[2].font = this.menuData.textFont[this.menuController.GetResolutionIndex()];
        // The press test runs before the release test, so a release seen in the same pass wins and
        // leaves isScrolling false.
        if (Utilities.DidClickArea(this.helpScrollView[this.menuController.GetResolutionIndex()]))
        {
            this.isScrolling = true;
            this.lastMousePos = ((Vector2)Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            this.isScrolling = false;
        }
        if (this.isScrolling)
        {
            // Input.mousePosition is a Vector3 in screen pixels; the difference is doubled and its
            // z dropped. For example, dragging from y 100 to y 110 adds 20 to the offset's y in
            // this pass. lastMousePos then moves to the new position, so the next pass adds only
            // new movement.
            this.helpScrollPos += ((Vector2)(2f * (Input.mousePosition - ((Vector3)this.lastMousePos))));
            this.lastMousePos = ((Vector2)Input.mousePosition);
        }
        string helpText = "// Game Play //" + "\n\n" + "Throwing the beer pong ball" + "\n\n";
        helpText = helpText + ("-Click the screen and hold." + "\n\n");
        helpText = helpText + ("-You will then see a transparent ball and a power bar to its right." + "\n\n");
        helpText = helpText + ("-Move the mouse around the screen to change your shot location." + "\n\n" + "-Hold the click down until you achieve the desired strength." + "\n\n");
        helpText = helpText + ("-If the tracer is turned on use this as a guide." + "\n\n" + "-Turn off the tracer to make the game harder!" + "\n\n" + "-Then release your finger to throw the ball." + "\n\n" + "Tracer (guide)" + "\n" + "-Color Indications-" + "\n" + "-Red | Off Table" + "\n" + "-Yellow | Will Hit/Bounce off Table" + "\n" + "-Green | Will Hit Cup" + "\n" + "-Blue | Going in!" + "\n\n" + "Rerack" + "\n" + "-Press the rerack button on the upper left when available." + "\n\n" + "Pull a Cup" + "\n" + "-When directed tap on a cup to pull it." + "\n\n" + "Lob Shot" + "\n" + "-Use less power and aim higher." + "\n\n" + "Throw Shot" + "\n" + "-Use more power and aim lower." + "\n\n" + "Bounce Shot" + "\n" + "-Aim for the table to bounce the ball into a cup. You will be able remove a second cup if you are successful. (tricky)" + "\n\n" + "Swatting the ball on a bounce" + "\n");
        helpText = helpText + ("-Click the ball to swat it away!" + "\n\n");
        helpText = helpText + ("Great Shot" + "\n" + "-The ball went into the beer without touching the cup." + "\n\n" + "Excellent Shot" + "\n" + "-The ball bounced into the beer without touching the cup." + "\n\n" + "Drunkeness" + "\n" + "-The more cups your drink the more your view will sway and tilt along with slight tunnel vision.");
        // helpBox serves both as the scroll content size and, with the slide-in animation applied,
        // as the drawn box, so the text box spans the whole scrollable area.
        this.helpScrollPos = GUI.BeginScrollView(Animations.SineInFromBottom(this.helpScrollView[this.menuController.GetResolutionIndex()], this.animationFrame), this.helpScrollPos, this.helpBox[this.menuController.GetResolutionIndex()]);
        GUI.Box(Animations.SineInFromBottom(this.helpBox[this.menuController.GetResolutionIndex()], this.animationFrame), helpText, this.menuData.guiSkin.customStyles[2]);
        GUI.EndScrollView();
        if (GUI.Button(Animations.SineInFromBottom(this.genericBack[this.menuController.GetResolutionIndex()], this.animationFrame), "Back", this.menuData.guiSkin.button))
        {
            this.menuController.SetMenu(this.menuController.GetLastGameState());
            this.menuController.PlayClick();
        }
        this.menuController.EndGroup();
    }

    public override void OnEnable()
    {
        // Each visit starts with the text scrolled to the top.
        this.helpScrollPos = Vector2.zero;
        Menu.AddGameInfo("Learn how to play.", true);
    }

    public override void Main()
    {
    }
}
