/*
 * Shows a one-line game message at the top left of the screen in every menu state, taking messages
 * one at a time from Menu's queue and keeping each for 3.5 seconds. A message containing " : "
 * with an "L:" or "R:" prefix is tinted red or blue, and the prefix is removed. SetQuality hides
 * the line at low quality while the queue keeps advancing.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Menus/GameInfo")]
public class MenuGameInfo : Menu, ReceiveQualityStates
{
	public int qualityToStopDrawingAt;

	// Messages
	protected Rect[] genericGameInfo = new Rect[] {
		new Rect(0,0,240,15), 
		new Rect(0,0,320,20), 
		new Rect(0,0,400,25), 
		new Rect(0,0,600,37.5f), 
		new Rect(0,0,768,48)
	};
	
	private string gameInfo;
	private float displayMessageSeconds;
	private float messageTimer;
	private bool economy;
	
	private Color red = new Color(1f, .6f, .6f);
	private Color blue = new Color(.6f, .6f, 1f);
	private Color currentColor;
	private Color originalColor;

	public override void Awake () 
	{
		base.Awake();
		originalColor = GUI.contentColor;
		messageTimer = 0.0f;
		displayMessageSeconds = 3.5f;
	}
	
	public void Update () 
	{
		messageTimer -= Time.deltaTime;
	}

	public override void OnGUI () 
	{
		base.OnGUI();
		
			var boundRect = genericGameInfo[menuController.GetResolutionIndex()];
			menuData.guiSkin.customStyles[3].font = menuData.gameInfoFont[menuController.GetResolutionIndex()];
			boundRect.width = Screen.width;
			
			if(!economy)
			{
				// The prefix is stripped from the stored string, so on later frames neither prefix
				// matches and the colour chosen first is kept; a message without " : " is drawn
				// white.
				if(gameInfo != null && gameInfo.Contains(" : "))
				{
					if(gameInfo.IndexOf("L:") == 0)
					{
						currentColor = red;
						gameInfo = gameInfo.Substring(2,gameInfo.Length-2);
					}
					if(gameInfo.IndexOf("R:") == 0)
					{
						currentColor = blue;
						gameInfo = gameInfo.Substring(2,gameInfo.Length-2);
					}
				}
				else
					currentColor = Color.white;
				
				GUI.contentColor = currentColor;
				GUI.Label(boundRect, gameInfo, menuData.guiSkin.customStyles[3]);
			}
			
			if(messageTimer < 0.01f)
			{
				string msg = Menu.GetNextMessage();
				
				if(msg != string.Empty)
				{
					messageTimer = displayMessageSeconds;
					gameInfo = msg;
				}
				else
					messageTimer = 0.0f;
			}
			
			// Restoring the colour keeps later GUI drawing in this pass from being tinted.
			GUI.contentColor = originalColor;
	}
	
	public void SetQuality(int q)
	{
		if(q <= qualityToStopDrawingAt)
			economy = true;
		else
			economy = false;
	}
	
	public override string GetMenuStateToDrawOn() 
	{
		return "All";
	}
}
