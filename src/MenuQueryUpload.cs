/*
 * Asks whether scores should be uploaded automatically, using a two-option toolbar whose
 * description text follows the choice. With upload on, Continue opens the Profile menu. With
 * upload off, it creates a random "Player" profile with empty zip and e-mail and goes to Splash.
 * In both cases the choice is stored through WebController.SetAutoUpload. Awake must find the
 * WebControl object before Start reads its current setting.
 */
using UnityEngine;
using System;

/// <summary>
/// Lets you choose whether your name and scores are uploaded.  If you turn
/// auto-upload off, a random profile name is created for you.
/// </summary>
[System.Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/QueryUpload")]
public class MenuQueryUpload : Menu {
    //menu items
    private Rect[] uploadToolbar;
    private Rect[] uploadDesc;
    private Rect[] uploadContinue;

    /// <summary>
    /// Toolbar index: 0 means upload on ("AutoUpload On") and 1 means upload off. It is the inverse
    /// of the boolean that WebController stores.
    /// </summary>
    private int autoUpload;
    private WebController webController;

    public MenuQueryUpload() {
        uploadToolbar  = new Rect[] {
            new Rect(-6.75f, 108.75f, 240.75f, 37.5f),
            new Rect(-9f, 145f, 321f, 50f),
            new Rect(-11.25f, 181.25f, 401.25f, 62.5f),
            new Rect(-16.875f, 271.875f, 601.875f, 93.75f),
            new Rect(-6f, 250f, 400f, 60f)};


        uploadDesc     = new Rect[] {
            new Rect(7.5f, 41.25f, 225f, 67.5f),
            new Rect(10f, 55f, 300f, 90f),
            new Rect(12.5f, 68.75f, 375f, 112.5f),
            new Rect(18.75f, 103.125f, 562.5f, 168.75f),
            new Rect(24f, 132f, 500f, 100f)
        };


        uploadContinue = new Rect[] {
            new Rect(54f, 155.25f, 120f, 50f),
            new Rect(72f, 207f, 160f, 60f),
            new Rect(90f, 258.75f, 200f, 60f),
            new Rect(135f, 388.125f, 300f, 100f),
            new Rect(172.8f, 496.8f, 200f, 60f)
            };
    }

    public override void Awake() {
        base.Awake();
        // Looks up the GameObject named "WebControl" and its WebController. Start and OnGUI both
        // use this reference.
        webController                       = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
    }

    public override void Start() {
        // Converts the stored boolean into the toolbar index: true becomes 0 and false becomes 1.
        // This relies on Awake having already set webController.
        if(webController.GetAutoUpload())
            autoUpload = 0;
        else
            autoUpload = 1;
    }

    /// <summary>
    /// Shows the auto-upload choice with its description and a button to continue,
    /// either to the profile menu or, with a generated profile, to the splash menu.
    /// </summary>
    public override void OnGUI() {
        base.OnGUI();
        menuController.BeginGroup();
        menuData.guiSkin.label.font                  = menuData.labelFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.button.font                 = menuData.buttonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.customStyles[0].font        = menuData.buttonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.customStyles[5].font        = menuData.labelFont[menuController.GetResolutionIndex()];

        // Toolbar returns the selected index each pass, so the choice persists in autoUpload
        // between frames.
        autoUpload =  GUI.Toolbar(Animations.SineInFromRight(uploadToolbar[menuController.GetResolutionIndex()], animationFrame), autoUpload, new string[] {"AutoUpload On", "AutoUpload Off"}, menuData.guiSkin.customStyles[0]);

        // The description swaps with the current selection, and both versions share the same Rect.
        if(autoUpload == 0)
            GUI.Box(Animations.SineInFromRight(uploadDesc[menuController.GetResolutionIndex()], animationFrame),
                "This game will upload your name, score, e-mail (not required) and zip code (not required) " +
                "to our high score database. To turn this feature off and skip registration, select AutoUpload OFF.",
                menuData.guiSkin.customStyles[5]);
        else
            GUI.Box(Animations.SineInFromRight(uploadDesc[menuController.GetResolutionIndex()], animationFrame), "This game will not upload high scores. " +
                "To turn this feature on,  select AutoUpload ON.", menuData.guiSkin.customStyles[5]);


        if(GUI.Button(Animations.SineInFromRight(uploadContinue[menuController.GetResolutionIndex()], animationFrame), "Continue", menuData.guiSkin.button)){
            menuController.PlayClick();
            if(autoUpload == 0)
                menuController.SetMenu("Profile");
            else{
                // Each Random.Range(0, 10) call on ints returns a digit from 0 to 9, giving
                // "Player" followed by five digits, such as "Player04719".
                string profile  =  "Player" + UnityEngine.Random.Range(0, 10).ToString() + UnityEngine.Random.Range(0, 10).ToString() + UnityEngine.Random.Range(0, 10).ToString() + UnityEngine.Random.Range(0, 10).ToString() + UnityEngine.Random.Range(0, 10).ToString();

                dataController.SetProfileName(profile);
                dataController.SetDefaultName("RightPlayer1", profile);
                // The generated profile has no zip code or e-mail, so both are saved as
                // String.Empty.
                dataController.CreateProfileRecord(profile, String.Empty, String.Empty);
                menuController.SetMenu("Splash");

                // The same capped increment as the profile menu's Save: the count rises by one
                // only while it is below 2.
                int count = dataController.GetAutoUploadQueryCount();


                if(count < 2)
                    dataController.SetAutoUploadQueryCount(count + 1);
            }
            // Runs for both choices after any menu switch, saving true for index 0 and false for
            // index 1.
            webController.SetAutoUpload((autoUpload==0));
        }

        menuController.EndGroup();
    }

    public override void OnEnable() {
        base.OnEnable();
        Menu.AddGameInfo("Upload Game Info?", true);
    }

    public override void Main() {

    }

}
