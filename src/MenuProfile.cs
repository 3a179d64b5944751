/*
 * Shows a profile form where the player enters a name, a zip code and an e-mail address, checks
 * them against regular expressions every GUI pass, and saves them through dataController. Each
 * on-screen element has one Rect per resolution, selected by menuController.GetResolutionIndex()
 * and animated in with Animations.SineInFromLeft. OnEnable loads the stored profile into the
 * working strings, and OnGUI edits and validates them. Save writes the profile and goes to the
 * Splash menu. Back resets the fields and returns to whichever menu GetLastGameState names.
 */
using UnityEngine;
using System;

/// <summary>
/// This class represents the profile menu.  It lets you enter a name, zip code
/// and e-mail and saves them as the current profile.
/// </summary>
[System.Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Profile")]
public class MenuProfile : Menu {
    // menu items
    private Rect[] profileInstructions;
    private Rect[] profileNameTitle;
    private Rect[] profileNameColon;
    private Rect[] profileNameTextField;
    private Rect[] profileZipCodeTitle;
    private Rect[] profileZipCodeColon;
    private Rect[] profileZipCodeTextField;
    private Rect[] profileEmailTitle;
    private Rect[] profileEmailColon;
    private Rect[] profileEmailTextField;
    private Rect[] profileError;

    /// <summary>
    /// Working copies of the three inputs. GUI.TextField reads and rewrites them on every OnGUI
    /// pass, and OnEnable refills them from dataController.
    /// </summary>
    private string profileName;
    private string profileZipCode;
    private string profileEmail;

    /// <summary>
    /// Values that the Back button copies into the working strings. They are private and assigned
    /// only in Awake, to String.Empty, so Back clears the form rather than restoring a previous
    /// profile.
    /// </summary>
    private string lastProfileName;
    private string lastProfileZipCode;
    private string lastProfileEmail;

    /// <summary>
    /// Every layout array holds five Rects, and the entry used is picked by
    /// menuController.GetResolutionIndex(). Each array must therefore keep five entries, in the
    /// same resolution order as the others.
    /// </summary>
    public MenuProfile() {
        profileInstructions = new Rect[] {
            new Rect(7.5f, 45f, 225f, 37.5f),
            new Rect(10f, 60f, 300f, 50f),
            new Rect(12.5f, 75f, 375f, 62.5f),
            new Rect(18.75f, 112.5f, 562.5f, 93.75f),
            new Rect(24f, 160f, 720f, 120f)};

        profileNameTitle = new Rect[] {
            new Rect(7.5f, 82.5f, 240f, 45f),
            new Rect(10f, 110f, 320f, 60f),
            new Rect(12.5f, 137.5f, 400f, 75f),
            new Rect(18.75f, 206.25f, 600f, 112.5f),
            new Rect(24f, 264f, 768f, 50f)};

        // The colon labels use large negative x values at every resolution, unlike the title and
        // text-field Rects at positive x.
        profileNameColon = new Rect[] {
            new Rect(-600f, 82.5f, 240f, 45f),
            new Rect(-800f, 110f, 320f, 60f),
            new Rect(-1000f, 137.5f, 400f, 75f),
            new Rect(-1500f, 206.25f, 600f, 112.5f),
            new Rect(-1920f, 264f, 768f, 50f)};

        // For each resolution, the name, zip and e-mail text fields share x, width and height and
        // differ only in y. The y values match their title Rects, so each field sits on its
        // title's row.
        profileNameTextField = new Rect[] {
            new Rect(47.25f, 82.5f, 150f, 15f),
            new Rect(63f, 110f, 200f, 20f),
            new Rect(78.75f, 137.5f, 250f, 25f),
            new Rect(118.125f, 206.25f, 375f, 37.5f),
            new Rect(100f, 264f, 300f, 25f)};

        profileZipCodeTitle = new Rect[] {
            new Rect(25.5f, 101.25f, 240f, 45f),
            new Rect(34f, 135f, 320f, 60f),
            new Rect(42.5f, 168.75f, 400f, 75f),
            new Rect(63.75f, 253.125f, 600f, 112.5f),
            new Rect(24f, 324f, 768f, 50f)};

        profileZipCodeColon = new Rect[] {
            new Rect(-600f, 101.25f, 240f, 45f),
            new Rect(-800f, 135f, 320f, 60f),
            new Rect(-1000f, 168.75f, 400f, 75f),
            new Rect(-1500f, 253.125f, 600f, 112.5f),
            new Rect(-1920f, 324f, 768f, 144f)};

        profileZipCodeTextField = new Rect[] {
            new Rect(47.25f, 101.25f, 150f, 15f),
            new Rect(63f, 135f, 200f, 20f),
            new Rect(78.75f, 168.75f, 250f, 25f),
            new Rect(118.125f, 253.125f, 375f, 37.5f),
            new Rect(100f, 324f, 300f, 25f)};

        profileEmailTitle = new Rect[] {
            new Rect(14.25f, 120f, 240f, 45f),
            new Rect(19f, 160f, 320f, 60f),
            new Rect(23.75f, 200f, 400f, 75f),
            new Rect(35.625f, 300f, 600f, 112.5f),
            new Rect(24f, 384f, 768f, 50f)};

        profileEmailColon = new Rect[] {
            new Rect(-600f, 120f, 240f, 45f),
            new Rect(-800f, 160f, 320f, 60f),
            new Rect(-1000f, 200f, 400f, 75f),
            new Rect(-1500f, 300f, 600f, 112.5f),
            new Rect(-1920f, 384f, 768f, 144f)};

        profileEmailTextField = new Rect[] {
            new Rect(47.25f, 120f, 150f, 15f),
            new Rect(63f, 160f, 200f, 20f),
            new Rect(78.75f, 200f, 250f, 25f),
            new Rect(118.125f, 300f, 375f, 37.5f),
            new Rect(100f, 384f, 300f, 25f)};

        // The error Rect holds whichever single validation message OnGUI picks, below the e-mail
        // row.
        profileError = new Rect[] {
            new Rect(15f, 138.75f, 240f, 37.5f),
            new Rect(20f, 185f, 320f, 50f),
            new Rect(25f, 231.25f, 400f, 62.5f),
            new Rect(37.5f, 346.875f, 600f, 93.75f),
            new Rect(48f, 444f, 768f, 120f)};
    }

    /// <summary>
    /// Starts all six strings as String.Empty, so the regex checks and equality tests in OnGUI
    /// never see null.
    /// </summary>
    public override void Awake() {
        base.Awake();
        profileName                     = String.Empty;
        profileZipCode                  = String.Empty;
        profileEmail                    = String.Empty;
        lastProfileName                 = String.Empty;
        lastProfileZipCode              = String.Empty;
        lastProfileEmail                = String.Empty;
    }

    /// <summary>
    /// This contains all the logic to handle the GUI, displaying, switching locations
    /// and action when the buttons are clicked.
    /// </summary>
    public override void OnGUI() {
        base.OnGUI();
        // Opens the layout group that menuController.EndGroup() closes at the end of OnGUI. Every
        // path through the method reaches that call.
        menuController.BeginGroup();

        // menu title
        menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
        // The label style's font is set to the title font just before this draw and switched to
        // the label font right after, so the order of the font assignments and the draws matters.
        GUI.Label(Animations.SineInFromLeft(genericTitle[menuController.GetResolutionIndex()], animationFrame), "Profile", menuData.guiSkin.label);

        // actual menu items
        menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];

        menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];

        // Fonts are assigned on the shared guiSkin before any control draws, because GUI uses the
        // style's font at draw time.
        menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
        menuData.guiSkin.customStyles[5].font = menuData.labelFont[menuController.GetResolutionIndex()];
        GUI.Label(Animations.SineInFromLeft(profileInstructions[menuController.GetResolutionIndex()], animationFrame),
            "Enter Your Name (Required), Zip, and Email. Then Press Save",
            menuData.guiSkin.customStyles[5]);

        GUI.Label(Animations.SineInFromLeft(profileNameTitle[menuController.GetResolutionIndex()], animationFrame), "*Name", menuData.guiSkin.customStyles[5]);
        GUI.Label(Animations.SineInFromLeft(profileNameColon[menuController.GetResolutionIndex()], animationFrame), ":", menuData.guiSkin.customStyles[5]);
        // TextField returns the edited text, which is stored straight back. The limit of 20
        // characters caps the name length.
        profileName = GUI.TextField(Animations.SineInFromLeft(profileNameTextField[menuController.GetResolutionIndex()], animationFrame), profileName, 20, menuData.guiSkin.textField);

        GUI.Label(Animations.SineInFromLeft(profileZipCodeTitle[menuController.GetResolutionIndex()], animationFrame), "Zip", menuData.guiSkin.customStyles[5]);
        GUI.Label(Animations.SineInFromLeft(profileZipCodeColon[menuController.GetResolutionIndex()], animationFrame), ":", menuData.guiSkin.customStyles[5]);
        // The 5-character limit combines with the zip pattern below to accept exactly five digits.
        // For example, "12345" passes, while "1234" and "12a45" fail.
        profileZipCode = GUI.TextField(Animations.SineInFromLeft(profileZipCodeTextField[menuController.GetResolutionIndex()], animationFrame), profileZipCode, 5, menuData.guiSkin.textField);

        GUI.Label(Animations.SineInFromLeft(profileEmailTitle[menuController.GetResolutionIndex()], animationFrame), "Email", menuData.guiSkin.customStyles[5]);
        GUI.Label(Animations.SineInFromLeft(profileEmailColon[menuController.GetResolutionIndex()], animationFrame), ":", menuData.guiSkin.customStyles[5]);
        // E-mail input is capped at 40 characters.
        profileEmail = GUI.TextField(Animations.SineInFromLeft(profileEmailTextField[menuController.GetResolutionIndex()], animationFrame), profileEmail, 40, menuData.guiSkin.textField);

        // The name pattern is anchored with ^ and $ and uses *, so it matches the empty string.
        // That is why the checks below test for an empty name separately. The e-mail and zip
        // patterns are unanchored, so IsMatch succeeds if a match appears anywhere in the text.
        string profileNamePattern       = "^[a-zA-Z0-9!@#^&\\*()\\-+_=\\{\\}\\[\\]\\|:]*$";
        string profileEmailPattern      = "[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]{2,4}";
        string profileZipCodePattern    = "[0-9]{5}";

        // get past the checks and you get the button to continue (save).
        // Otherwise the first failing check is displayed to tell you why.
        if((profileName != String.Empty && System.Text.RegularExpressions.Regex.IsMatch(profileName, profileNamePattern))
        && (System.Text.RegularExpressions.Regex.IsMatch(profileEmail, profileEmailPattern) || profileEmail == String.Empty)
        && (System.Text.RegularExpressions.Regex.IsMatch(profileZipCode, profileZipCodePattern) || profileZipCode == String.Empty))
        {
            // The Save button is only drawn when the name is non-empty and valid, and each of
            // e-mail and zip is either empty or matches its pattern.
            if(GUI.Button(Animations.SineInFromLeft(genericForward[menuController.GetResolutionIndex()], animationFrame), "Save", menuData.guiSkin.button))
            {
                // The name is stored as the current profile and as the default name for
                // "RightPlayer1" before the full record is created with zip and e-mail.
                dataController.SetProfileName(profileName);
                dataController.SetDefaultName("RightPlayer1", profileName);
                dataController.CreateProfileRecord(profileName, profileZipCode, profileEmail);

                // The query count is incremented but never pushed past 2. A stored 0 becomes 1, 1
                // becomes 2, and 2 stays 2.
                int count = dataController.GetAutoUploadQueryCount();

                if(count < 2)
                    dataController.SetAutoUploadQueryCount(count + 1);

                menuController.PlayClick();
                // The click sound plays before the menu switches to Splash.
                menuController.SetMenu("Splash");
            }
        }
        else if(profileName == String.Empty )
        {
            // Only the first failing check is shown, in this order: missing name, bad name
            // characters, bad e-mail, bad zip. A form with an empty name and a bad e-mail shows
            // only "Name Is Required".
            GUI.Label(Animations.SineInFromLeft(profileError[menuController.GetResolutionIndex()], animationFrame), "Name Is Required", menuData.guiSkin.customStyles[5]);
        }else if(!System.Text.RegularExpressions.Regex.IsMatch(profileName, profileNamePattern)  && profileName != String.Empty)
        {
            GUI.Label(Animations.SineInFromLeft(profileError[menuController.GetResolutionIndex()], animationFrame), "Invalid Characters In Name", menuData.guiSkin.customStyles[5]);
        }else if(!System.Text.RegularExpressions.Regex.IsMatch(profileEmail, profileEmailPattern) && profileEmail != String.Empty)
        {
            GUI.Label(Animations.SineInFromLeft(profileError[menuController.GetResolutionIndex()], animationFrame), "Invalid Email", menuData.guiSkin.customStyles[5]);
        }else if(!System.Text.RegularExpressions.Regex.IsMatch(profileZipCode, profileZipCodePattern) && profileZipCode != String.Empty )
        {
            GUI.Label(Animations.SineInFromLeft(profileError[menuController.GetResolutionIndex()], animationFrame), "Invalid Zip Code", menuData.guiSkin.customStyles[5]);

        }else
            GUI.Label(Animations.SineInFromLeft(profileError[menuController.GetResolutionIndex()], animationFrame),
                "Invalid Characters",
                menuData.guiSkin.customStyles[5]);
        // always show the back button unconditionally
        if(GUI.Button(Animations.SineInFromLeft(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button)){
            // Copies the last* values, always String.Empty here, into the working fields before
            // leaving.
            profileName         = lastProfileName;
            profileZipCode      = lastProfileZipCode;
            profileEmail         = lastProfileEmail;

            menuController.PlayClick();
            // Back goes to QueryUpload when that was the last game state, and to StatsSelection
            // otherwise.
            if(menuController.GetLastGameState() == "QueryUpload")
                menuController.SetMenu("QueryUpload");
            else
                menuController.SetMenu("StatsSelection");
        }
        menuController.EndGroup();
    }

    /// <summary>
    /// Called each time the menu is presented - Unity callback
    /// </summary>
    public override void OnEnable() {
        // Each time the menu is shown, the stored profile name is read first. It is then used as
        // the key to look up that profile's zip code and e-mail.
        Menu.AddGameInfo("Change Your Profile.", true);
        profileName             = dataController.GetProfileName();
        profileZipCode          = dataController.GetProfileZipCode(profileName);
        profileEmail            = dataController.GetProfileEmail(profileName);
    }

    public override void Main() {

    }

}
