/*
 * Shows online high scores that WebController downloads, filtered by a period toolbar and a
 * World/Local toolbar, with a zip code field shown only for Local. Every OnGUI compares the
 * current choices with those of the last request and starts a RetrieveHighScores coroutine when
 * any differ, which also resets the page. At the end of each pass, whatever text WebController
 * holds is split on newlines into highScores for later passes. The current page is drawn as one
 * numbered text block inside a scroll view, moved by dragging or by holding the up and down
 * buttons. OnEnable sets the last-request markers to -1 so the first pass always requests fresh
 * data.
 */
using UnityEngine;
using UnityScript.Lang;

[ System.Serializable] [ AddComponentMenu("Scripts/Menus/SubClasses/OnlineScores")]
public class MenuOnlineScores : Menu
{
	
	private bool isScrolling = false;
	private Vector2 lastMousePos = Vector2.zero;
	/// <summary>
	/// Page size; the request at 283 also asks for 250 entries, so one response fills at most one
	/// page.
	/// </summary>
	private int entriesPerPage = 250;
	
	private int highScoresType; //0 = world, 1 = local
	private string zipCode;
	private int withinTime;
	
	/// <summary>
	/// Choices used for the last request; -1 cannot match a toolbar index, which forces a new
	/// request.
	/// </summary>
	private int lastHighScoresType;
	private string lastZipCode;
	private int lastWithinTime;
	
	private string[] highScores;
	private Vector2 highScoresScrollPos;
	private int highScoresPage;
	private Vector2 highScoresPageScrollPos;
	/// <summary>
	/// Looked up in Awake by the object name "WebControl".
	/// </summary>
	private WebController webController;
	private Rect[] onlineScoresWithinTime = new Rect[] { new Rect(0, 9, 240, 26.25f), new Rect(0, 12, 320, 35), new Rect(0, 15, 400, 43.75f), new Rect(0, 22.5f, 600, 65.625f), new Rect(0, 60, 500, 45) };
	private Rect[] onlineScoresArea = new Rect[] { new Rect(0, 25.5f, 240, 26.25f), new Rect(0, 34, 320, 35), new Rect(0, 42.5f, 400, 43.75f), new Rect(0, 63.75f, 600, 65.625f), new Rect(0, 110, 400, 45) };
	private Rect[] onlineScoresZipCodeTitle = new Rect[] { new Rect(135, 48, 56.25f, 18.75f), new Rect(180, 64, 75, 25), new Rect(225, 80, 93.75f, 31.25f), new Rect(337.5f, 120, 140.625f, 46.875f), new Rect(432, 153.6f, 180, 60) };
	private Rect[] onlineScoresZipCode = new Rect[] { new Rect(176.25f, 49.5f, 45, 15), new Rect(235, 66, 60, 20), new Rect(293.75f, 82.5f, 75, 25), new Rect(440.625f, 123.75f, 112.5f, 37.5f), new Rect(495, 158, 100, 25) };
	private Rect[] onlineScoresPageScroll = new Rect[] { new Rect(0, 61.5f, 240, 37.5f), new Rect(0, 82, 320, 50), new Rect(0, 102.5f, 400, 62.5f), new Rect(0, 153.75f, 600, 93.75f), new Rect(0, 196.8f, 768, 120) };

	private Rect[] onlineScoresStatsScroll = new Rect[] { new Rect(7.5f, 100.5f, 225, 112.5f), new Rect(10, 90, 300, 180), new Rect(12.5f, 120, 375, 187.5f), new Rect(18.75f, 190, 562.5f, 310), new Rect(15, 200, 350, 400) };
	/// <summary>
	/// Used both as the scroll view content rect and as the Box rect; the large heights, such as
	/// 4000, give the text room to scroll.
	/// </summary>
	private Rect[] onlineScoresBox = new Rect[] { new Rect(112.5f, 82.5f, 202.5f, 111.75f), new Rect(150, 82, 270, 4000), new Rect(187.5f, 100, 337.5f, 4000), new Rect(281.25f, 180, 506.25f, 7800), new Rect(200, 190, 300, 4000) };
	private Rect[] onlineScoresPagesScroll = new Rect[] { new Rect(0, 0, 0, 22.5f), new Rect(0, 0, 0, 30), new Rect(0, 0, 0, 37.5f), new Rect(0, 0, 0, 56.25f), new Rect(0, 0, 0, 72) };
	private Rect[] onlineScoresPageUp = new Rect[] { new Rect(0, 0, 75, 37.5f), new Rect(200, 80, 100, 50), new Rect(300, 100, 70, 70), new Rect(440, 170, 120, 80), new Rect(1000, 0, 240, 120) };
	private Rect[] onlineScoresPageDown = new Rect[] { new Rect(0, 37.5f, 75, 37.5f), new Rect(200, 240, 100, 50), new Rect(300, 250, 70, 70), new Rect(440, 450, 120, 80), new Rect(1000, 120, 240, 120) };
	private Rect[] onlineScoresPageSpeed = new Rect[] { new Rect(0, 0, 0, 15), new Rect(0, 0, 0, 20), new Rect(0, 0, 0, 25), new Rect(0, 0, 0, 37.5f), new Rect(0, 0, 0, 48) };
	public override void Awake() { 
		  base.Awake ();
		  webController = (WebController)GameObject.Find("WebControl").GetComponent(typeof(WebController)); 
	}
	public override void Start () {
		highScoresType = 0;
		zipCode = string.Empty;
		withinTime = 0;
			
		lastHighScoresType = -1;
		lastZipCode = string.Empty;
		lastWithinTime = -1;
		
		highScoresPageScrollPos = Vector2.zero;
		highScoresScrollPos = Vector2.zero;
		highScoresPage = 0;
	}
	public override void OnGUI () {
		base.OnGUI ();
		var pageLabels = new Array();
		var counter = 0;
		string currentScores = null;
		menuController.BeginGroup();
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.customStyles[0].font = menuData.buttonFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.customStyles[2].font = menuData.textFont[menuController.GetResolutionIndex()];
		// The selected index, 0 to 3, picks an entry from the periods array built at 281.
		withinTime = GUI.Toolbar(Animations.SineInFromRight(onlineScoresWithinTime[menuController.GetResolutionIndex()], animationFrame), withinTime, new string[4]{ "All Time", "Year", "Month", "Today"}, menuData.guiSkin.customStyles[0]);
		highScoresType = GUI.Toolbar(Animations.SineInFromRight(onlineScoresArea[menuController.GetResolutionIndex()], animationFrame), highScoresType, new string[2]{ "World", "Local" }, menuData.guiSkin.customStyles[0]);
		menuData.guiSkin.textField.font = menuData.smallButtonFont[menuController.GetResolutionIndex()];
		if(highScoresType == 1) {
			GUI.Label(Animations.SineInFromRight(onlineScoresZipCodeTitle[menuController.GetResolutionIndex()], animationFrame), "Zip Code:", menuData.guiSkin.label);
			// Input is capped at 25 characters.
			zipCode = GUI.TextField(Animations.SineInFromRight(onlineScoresZipCode[menuController.GetResolutionIndex()], animationFrame), zipCode, 25, menuData.guiSkin.textField);
		}

		// A drag starts only when a click lands in the scores area and lasts until the left button
		// is released anywhere.
		if(Utilities.DidClickArea(onlineScoresStatsScroll[menuController.GetResolutionIndex()]))
		{
			isScrolling = true;
			lastMousePos = Input.mousePosition;
		}
		if(Input.GetMouseButtonUp(0))
		{
			isScrolling = false;
		}
		if(isScrolling)
		{
			// The mouse delta is doubled; moving the mouse up 10 pixels adds 20 to the scroll y,
			// since Input.mousePosition grows upward.
			highScoresScrollPos = highScoresScrollPos + 2*((Vector2)(Input.mousePosition - (Vector3)lastMousePos));
			lastMousePos = Input.mousePosition;
		}
		if(highScores != null && highScores.GetLength(0) > 0)
		{
			
			counter = 0;
		    // The bound stops before the last element: with 501 elements i takes 0 and 250, giving
		    // labels "1-250" and "251-500".
		    for (var i = 0; i < highScores.GetLength(0)-1; i = i+entriesPerPage) {
		       pageLabels.Push((i+1) + "-" + (i+entriesPerPage));
		    }
		    string[] showPages = (string[])pageLabels.ToBuiltin(typeof(string));
			Rect pagesScrollRect = onlineScoresPagesScroll[menuController.GetResolutionIndex()];
			
			counter = 0;
			// Builds the page text with 1-based ranks and skips the final element; with 3 elements
			// on page 0 it yields "1. a\n2. b\n". Appending to null yields plain text.
			for (var i = 0; i < entriesPerPage && (highScoresPage*entriesPerPage)+i < highScores.GetLength(0)-1; i++) {
		       currentScores = currentScores + (((highScoresPage*entriesPerPage)+i+1) + ". " + highScores[(highScoresPage*entriesPerPage)+i] + "\n");
		    }
			var height = 280;
			// An empty page draws no scroll view at all.
			if(currentScores != null && currentScores != string.Empty){
				highScoresScrollPos = GUI.BeginScrollView(Animations.SineInFromRight(onlineScoresStatsScroll[menuController.GetResolutionIndex()], animationFrame), highScoresScrollPos , onlineScoresBox[menuController.GetResolutionIndex()]);
				GUI.Box(Animations.SineInFromRight(onlineScoresBox[menuController.GetResolutionIndex()], animationFrame), currentScores, menuData.guiSkin.customStyles[2]);
				GUI.EndScrollView();
			}
		} else {
			highScoresScrollPos = GUI.BeginScrollView(Animations.SineInFromRight(onlineScoresStatsScroll[menuController.GetResolutionIndex()], animationFrame), highScoresScrollPos, new Rect(0,0,320, 120));
			var progress = webController.GetProgress();
			// Before any data exists, a progress near zero reads as "No Stats Yet"; otherwise the
			// raw progress value is shown.
			if(progress <= 0.001f){
				GUI.Box(Animations.SineInFromRight(new Rect(0,0,320, 120), animationFrame), "No Stats Yet", menuData.guiSkin.customStyles[2]);
			} else {
				GUI.Box(Animations.SineInFromRight(new Rect(0,0,320, 120), animationFrame), "Downloading (" + progress + ")", menuData.guiSkin.customStyles[2]);
			}
			GUI.EndScrollView();
		}
		// RepeatButton is true on each GUI pass while held, so the view moves by the height of the
		// speed Rect per pass; only that height is used.
		if(GUI.RepeatButton(Animations.SineInFromRight(onlineScoresPageUp[menuController.GetResolutionIndex()], animationFrame), "^", menuData.guiSkin.button)){
			highScoresScrollPos.y = highScoresScrollPos.y - onlineScoresPageSpeed[menuController.GetResolutionIndex()].height;
		}
		if(GUI.RepeatButton(Animations.SineInFromRight(onlineScoresPageDown[menuController.GetResolutionIndex()], animationFrame), "v", menuData.guiSkin.button)){
			highScoresScrollPos.y = highScoresScrollPos.y + onlineScoresPageSpeed[menuController.GetResolutionIndex()].height;
		}
		if(GUI.Button(Animations.SineInFromRight(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
		{
			menuController.PlayClick();
			menuController.SetMenu("StatsSelection");
		}
		// Runs on the first pass after OnEnable because of the -1 markers, and again whenever a
		// toolbar or the zip code changes.
		if( lastHighScoresType != highScoresType || lastZipCode != zipCode || lastWithinTime != withinTime)
		{
			lastHighScoresType = highScoresType;
			lastZipCode = zipCode;
			lastWithinTime = withinTime;
			highScoresPage = 0;
			// "All Time" sends an empty period.
			var periods = new string[] {string.Empty, "year", "month", "day"};
			if(highScoresType == 1) {
				// The zip code is sent only for Local; World sends an empty one.
				StartCoroutine(webController.RetrieveHighScores(periods[withinTime], zipCode, 250));
			} else {
				StartCoroutine(webController.RetrieveHighScores(periods[withinTime], string.Empty, 250));
			}

		}
		menuController.EndGroup();
		// Polled every pass and split again each time; highScores keeps its previous list while
		// WebController returns null.
		if(webController.GetHighScores() != null){
			highScores = System.Text.RegularExpressions.Regex.Split(webController.GetHighScores(), "\n");
		}
	}
	/// <summary>
	/// zipCode and withinTime keep their values from the last visit, but the -1 markers still force
	/// a new request.
	/// </summary>
	public override void OnEnable () {
		isScrolling = false;
		lastHighScoresType = -1;
		lastZipCode = string.Empty;
		lastWithinTime = -1;
		lastHighScoresType = -1;
		highScoresType = 0;
		highScoresPageScrollPos = Vector2.zero;
		AddGameInfo("View online scores.", true);
		highScoresPageScrollPos = Vector2.zero;
		highScoresScrollPos = Vector2.zero;
		highScoresPage = 0;
	}
	public override void Main() {
	}
}
