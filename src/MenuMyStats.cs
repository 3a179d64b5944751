/*
 * Shows the stats of the player at index 0 by passing the names from dataController, plus a
 * matching array of false flags, to the inherited DrawStats. OnEnable reloads the names and
 * rebuilds the flags each time the menu opens, so the lists track any change since the last visit.
 * Back returns to "StatsSelection".
 */
using UnityEngine;
using UnityScript.Lang;
[ System.Serializable] [ AddComponentMenu("Scripts/Menus/SubClasses/MyStats")]
public class MenuMyStats : MenuStats
{
	private string[] names;
	private bool[] falses;
	
	public override void Start(){
		
		statsFor = 0;
	}

	public override void OnGUI()
	{
		base.OnGUI();
		menuController.BeginGroup();
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		GUI.Label(Animations.SineInFromTop(genericTitle[menuController.GetResolutionIndex()], animationFrame), "My Stats", menuData.guiSkin.label);
				
		menuData.guiSkin.button.font=menuData.buttonFont[menuController.GetResolutionIndex()];
		
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuData.guiSkin.customStyles[2].font = menuData.textFont[menuController.GetResolutionIndex()];

		// If GetNames returned null on the last OnEnable, falses keeps whatever array an earlier
		// visit built, or stays null.
		base.DrawStats(names, falses, false);
		if(GUI.Button(Animations.SineInFromTop(genericBack[menuController.GetResolutionIndex()], animationFrame), "Back", menuData.guiSkin.button))
		{
			menuController.SetMenu("StatsSelection");
			menuController.PlayClick();
		}
		menuController.EndGroup();

	}
	public override void OnEnable () {
		statsFor = 0;
		// The text is rebuilt on the first draw, so stats from games played since show.
		lastStatsFor = -1;
		AddGameInfo("View your stats.", true);
		names = dataController.GetNames();
		// One false per name, so for three names falses becomes a bool[3] of all false, matching
		// names index for index.
		var falseFlags = new Array();
		if(names != null)
		{
		for(var i = 0; i < names.GetLength(0); i++){
			falseFlags.Push(false);
			}
		falses = (bool[])falseFlags.ToBuiltin(typeof(bool));
		}
	}
	public override void Main()
	{
	}
}
