using UnityEngine;
using System;

[System.Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Playing")]
public class MenuPlaying:Menu, ReceiveQualityStates
{
	// The quality at or below which the power bar is not drawn, to save rendering time!
	public int qualityToStopDrawingAt;
	
	// Interface State variables	
	private bool canTurnTracerOn;
	private bool hasForfeited;
	private bool isNetworked;
	private bool isQuitting;
	private bool economy;
	private float transparencyWhenThrowingNotOverCup = 0.75f;
	private float transparencyWhenThrowingOverCup = 0.5f;
	private GUISkin guiSkin;
	
	private bool useTracer;
	private bool usePowerBar;
	
	private string hudOwner;
		
	private GameRules gameRules;
	private GameController gameController;
	private CameraController cameraController;
	private GameObject ballObj;
	private BallController ball;
	private LineRenderer lineExtrapolateUp;
	private LineRenderer lineExtrapolateDown;
	
	// Whether We Should Instruct The Player To Swat The Ball
	private bool shouldInstructSwatBall = false;
	
	// Controls Whether Or Not We Can Display Was Swatted Label
	private bool wasBallSwatted = false;
	
	// Game state Variables
	private string playerTurn;
	private int numOfPlayers = 0;
	private bool needToUpdateHud = true;
	private bool isInRebuttle = false;
	private bool isInOverTime = false;
	private bool isWinner = false;
	private string playerWinner = "";
	private string playerLoser = "";

	// Whether the ball status is out of bounds, sunk ect...
	private bool isBallThrown = false;
	private bool isGreatShot;
	private bool isExcellentShot;
	
	private float greatShotTimer = 0;
	private float excellentShotTimer = 0;
	
	private bool notifiedRebuttle = false;
	private bool notifiedOverTime = false;
	private bool isOldSchool;

    private Rect[] playingRerack = new Rect[] { new Rect(0, 0, 75, 37.5f), 
        new Rect(0, 55, 100, 90),new Rect(0, 15, 130, 130), new Rect(0, 80, 160, 150),
       new Rect(0, 85, 130, 70)
    };
    private Rect[] playingPauseForfeit = new Rect[] { new Rect(0, 7.5f, 75, 37.5f), 
        new Rect(0, 10, 100, 60),new Rect(0, 15, 130, 80), new Rect(0, 30, 160, 100),
       new Rect(0, 44, 100, 70)
    };
    private Rect[] playingForfeitYes = new Rect[] { new Rect(0, 45, 75, 37.5f), 
        new Rect(0, 60, 100, 50),new Rect(0, 75, 125, 80), new Rect(0, 112.5f, 187.5f, 93.75f),
       new Rect(0, 144, 160, 50)
    };
    private Rect[] playingForfeitNo = new Rect[] { new Rect(75, 45, 75, 37.5f), 
        new Rect(100, 60, 100, 50),new Rect(125, 75, 125, 80), new Rect(187.5f, 112.5f, 187.5f, 93.75f),
       new Rect(150, 144, 160, 50)
    };
    private Rect[] playingPerfectShot = new Rect[] { new Rect(81, 35.25f, 90, 75), 
        new Rect(108, 47, 120, 100),new Rect(0, 58.75f, 300, 300), new Rect(202.5f, 88.125f, 225, 187.5f),
       new Rect(160, 112.8f, 288, 240)
    };
    private Rect[] playingInstructions = new Rect[] { new Rect(45, 30, 225, 225), 
        new Rect(60, 40, 300, 300),new Rect(0, 50, 375, 375), new Rect(112.5f, 75, 562.5f, 562.5f),
       new Rect(144, 96, 720, 720)
    };
    private Rect[] playingInstructions2 = new Rect[] { new Rect(45, 67.5f, 225, 225), 
        new Rect(60, 90, 300, 300),new Rect(75, 112.5f, 375, 375), new Rect(112.5f, 168.75f, 562.5f, 562.5f),
       new Rect(160, 350, 720, 720)
    };
    private Rect[] playingPowerBarOffset = new Rect[] { new Rect(-24, -96, 96, 96),
        new Rect(-32, -128, 128, 128),new Rect(-40, -160, 160, 160), new Rect(-60, -240, 240, 240), new Rect(-76.8f, -307.2f, 307.2f, 307.2f)
    };
    
   
    // Does Send Message Need To Sequence Over Multiple Frames?
    private bool isSendingMessage;
    
    // Seconds It will take to send a message
    private float sendMessageTime = 0.75f;
    private float sendMessageTimer = 0.75f;
    
    // The Max Length of a message
    private int maxLengthMessage = 45;
    
    // The current typed text to either the opponent or the spectators
    private string sendText = "";
    
    private Rect[] playingSendMessageButton = new Rect[] { new Rect(180, 210, 60, 30),
        new Rect(240, 280,80, 40), new Rect(300, 340, 120, 80), new Rect(450, 525, 150, 75),
        new Rect(576, 672, 192, 96) 
    };
    
    private Rect[] playingSendMessageTextField = new Rect[] { new Rect(0, 217.5f, 180, 18),
        new Rect(0, 290,240, 24),new Rect(0, 362.5f, 300, 30), new Rect(0, 543.75f, 450, 45),
        new Rect(0, 696, 576, 57.6f) 
    };
    
     private Rect[] playingSendMessageArrowButton = new Rect[] { new Rect(180, 210, 60, 30),
        new Rect(240, 280, 80, 40), new Rect(300, 340, 120, 80), new Rect(450, 525, 150, 75),
        new Rect(576, 672, 192, 96) 
    };

	private Player[] players;
	private HumanPlayer humanPlayer;
	private AIPlayer aiPlayer;
	
	public override void Awake () {
		// Must Run First Since We Initialize Our Button Information
		base.Awake();
		
		// Cache our game rule object
		// Find the GameRules Object
		GameObject gameRulesObject = GameObject.Find("GameRules");
		
		// Set The Reference To The GameRules Object
		gameRules = gameRulesObject.GetComponent(typeof(GameRules)) as GameRules;
		
		// Cache our ball object!
		// Find the Ball Object
		ballObj = GameObject.Find("Ball");
		
		// Set The Reference To The BallController Object
		ball = ballObj.GetComponent(typeof(BallController)) as BallController;
		
		// Cache our game controllerobject!
		// Find the GameControl Object
		GameObject gameControllerObject = GameObject.Find("GameControl");
		
		// Set The Reference To The GameController Object
		gameController = gameControllerObject.GetComponent(typeof(GameController)) as GameController;
	
		// Cache our trace line renderers
		// Find the Tracer Objects
		GameObject lineExtrapUpObject = GameObject.Find("BallTracer-UpArc");
		lineExtrapolateUp = lineExtrapUpObject.GetComponent(typeof(LineRenderer)) as LineRenderer;
		
		GameObject lineExtrapDownObject = GameObject.Find("BallTracer-DownArc");
		lineExtrapolateDown = lineExtrapDownObject.GetComponent(typeof(LineRenderer)) as LineRenderer;
	
		// Cache the camera render object
		// Find the Camera Object
		GameObject cameraObj = GameObject.Find("Main Camera");
		
		// Get The CameraController Component
		cameraController = cameraObj.GetComponent(typeof(CameraController)) as CameraController;
		
		// Reset runs here and again in Start, because Start refreshes the tracer and old-school
		// flags first.
		Reset();
	}

	
	// Use this for initialization
	public override void Start () {
		// Initialize Variables
		useTracer = gameRules.GetUseTracer();
		isOldSchool = gameRules.IsOldSchool();
		hudOwner = "null";
		
		Reset();
	}
	
	// Resets The Menu
	public virtual void Reset() {
		// Initialize Variables
		useTracer = gameRules.GetUseTracer();
	    isBallThrown = false;
		needToUpdateHud = true;
		wasBallSwatted = false;
		shouldInstructSwatBall = false;
		greatShotTimer = 0;
		excellentShotTimer = 0;
		notifiedOverTime = false;
		notifiedRebuttle = false;
		playerWinner = null;
		playerLoser = null;
		isInOverTime = false;
		isWinner = false;
		players = gameRules.GetPlayers();
	}
	
	/// <summary>
	/// Returns the local player. In networked games this is the one side not across the network.
	/// Against AI it is the human, and with two humans it is whichever has the turn. Otherwise it
	/// returns null, which callers such as DrawPlaying and the chat send path dereference without a
	/// check.
	/// </summary>
	public virtual Player GetMe() {
		Player returnPlayer;
		
		if(gameRules.IsNetworkedGame()) {
			// Both players are assumed present: indexes 0 and 1 are read with no length or null
			// check.
			if(!players[0].IsAcrossNetwork() && players[1].IsAcrossNetwork()) {
				returnPlayer = players[0];
			}else if(!players[1].IsAcrossNetwork() && players[0].IsAcrossNetwork()) {
				returnPlayer = players[1];
			}else {
				returnPlayer = null;
			}
		}else { // Not Networked
			// If The First Player is a Human and the second is an AI then return the Human!
			if(players[0].IsHuman() && !players[1].IsHuman()) {
				returnPlayer = players[0];
			}else if(!players[0].IsHuman() && players[1].IsHuman()) {
				returnPlayer = players[1];
			}else if(players[0].IsHuman() && players[1].IsHuman()) {//  Two Humans are playing gentlemen!
				if(players[0].IsTurn() == true) {
					returnPlayer = players[0];
				}else if(players[1].IsTurn() == true) {
					returnPlayer = players[1];
				}else {
					returnPlayer = null;
				}
			}else { // We dont have a human player!
				returnPlayer = null;
			}
		}
		return returnPlayer;
	}
	
	// Update is called every frame
	public override void Update () {
		
		// Update The Send Timers
		if(!isSendingMessage) {
			if(sendMessageTimer < sendMessageTime) {
				sendMessageTimer += Time.deltaTime;
			}
		}else {
			if(sendMessageTimer > 0) {
				sendMessageTimer -= Time.deltaTime;
			}
		}
		
		// Update Timers
		if(greatShotTimer > 0) {
			greatShotTimer -= Time.deltaTime;
		}
		if(excellentShotTimer > 0) {
			excellentShotTimer -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Order matters here. The chat overlay is drawn first, the rules flags and player list are
	/// refreshed, and only then is the playing HUD drawn and each player examined.
	/// </summary>
	public override void OnGUI() {
		base.OnGUI();
		
		// If The Game Is Networked Lets Then Draw Our Send Message Menu
		if(gameRules.IsNetworkedGame()) {
			DrawSendMessage();
		}
		
		// Update Our Is Old School Value
		isOldSchool = gameRules.IsOldSchool();
		
		// Set Our use-tracer using game rules
		useTracer = gameRules.GetUseTracer();
		// Get The Power Bar Status
		usePowerBar = gameRules.GetUsePowerBar();
					
		// Update our players array
		players = gameRules.GetPlayers();
					
		// Set Our use-tracer using game rules
		useTracer = gameRules.GetUseTracer();
				
		DrawPlaying();
		
		// This is a dirty hack, but it works. Since ANY UI element on the screen will regain control
		// You must make sure when the player is aiming the ball that he is not overver any UI
		foreach(Player player in players) {
			if(player == null) continue;
			
			// We Just Began
			if(player.IsTurn() && !player.IsAcrossNetwork()) {
				// Special Messages If It Is Our Turn
				if(!ball.IsThrown() && player.IsHuman() && !player.CanRemoveOpponentCup() && !(player.GetRemoveOpponentCupTimer() > 0)) {
					// Get player component
					HumanPlayer currentPlayer = player.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
					
					// Show a "Hold To Throw" message if we arent holding the ball
					menuController.BeginGroup();
					if(!currentPlayer.IsHoldingBall()) {
						DrawPlayerNotIsHoldingBallText(player.GetName());
					}
					// Show a "Release" text if we are holding the ball!
					if(currentPlayer.IsHoldingBall()) {
						DrawPlayerIsHoldingBallText(player.GetName());
					}
					menuController.EndGroup();
					
					// Show our power bar!
					if(usePowerBar) {
						if(!isOldSchool) {
							// The bar shows only while the left button is held and some charge has
							// built up.
							if(Input.GetMouseButton(0) && currentPlayer.GetCharge() != 0) {
								DrawPowerBar(currentPlayer.GetChargeAsPercentage());
							}
						}
					}
				}
				
				if(useTracer && !isOldSchool && player.IsTurn() && !player.IsAcrossNetwork()) {
					// We are angling, set the color of the tracer if it is over a scoring hole!
					if(!ball.IsThrown() && !player.CanRemoveOpponentCup() && !(player.GetRemoveOpponentCupTimer() > 0)) {
						FadeBall(transparencyWhenThrowingNotOverCup);
						StartTraceBall();
						TraceBall(player.GetThrowPower());
					}else { // Used for After Throw
						FadeBall(1.0f);
						EndTraceBall();
					}
				}else { // Don't do what its supposed to do in oldschool mode!
					if(player.IsHuman()) {
						EndTraceBall();
						if(!ball.IsThrown()) {
							bool isOverCup = false;
							// Same 1.5 unit over-cup band as TraceBall, used here when the tracer
							// is off or the mode is old school.
							if(Mathf.Abs(ballObj.transform.position.x) < 1.5f) isOverCup = true;

							if(isOverCup) {
									FadeBall(transparencyWhenThrowingOverCup);
							}else {
								FadeBall(transparencyWhenThrowingNotOverCup);
							}
						}else {
								FadeBall(1.0f);
						}
					}else { // AI Player
						EndTraceBall();
						FadeBall(1.0f);
					}
				}
			}
			
			// Handle Ball Was Thrown And We Are A "Perfect" Shot
            if (ball.IsThrown() && ball.IsSank() && !ball.TouchedCup() && !ball.DidBounce() && !(greatShotTimer > 0))
            {
				if(player.IsTurn())
            		Menu.AddGameInfo(player.GetName() + " had a great shot!", false);
            	// Set even when the current loop player is not the thrower, so the label still
            	// shows for 1 second.
            	greatShotTimer = 1;
			}
			
			// Handle Ball Was Thrown And We Are A "Excellent" Shot
			if(ball.IsThrown() && ball.IsSank() && !ball.TouchedCup() && ball.DidBounce() && !(excellentShotTimer > 0)) {
				if(player.IsTurn())
					Menu.AddGameInfo(player.GetName() + " had an excellent shot!", true);
				excellentShotTimer = 1;
			}
			
			menuController.BeginGroup();
			if(!(greatShotTimer <= 0)) {
				// Prepare To Show Label GUI
				DrawGreatShot();
			}
			
			if(!(excellentShotTimer <= 0)) {
				// Prepare To Show Label GUI
				DrawExcellentShot();
			}
			
			// Display The "Remove A Cup" Text
			if(player.IsTurn() && player.IsHuman()) {
				if(player.CanRemoveOpponentCup() && !player.IsAcrossNetwork())
					DrawCanRemoveOpponentCup();
			}
			
			// Display An Instruction To Hit The Ball
			if(player.IsHuman() && !player.IsTurn() && ball.DidBounce() && !player.IsAcrossNetwork()) {
				DrawInstructSwat();
			}
			
			// Display a message saying we were swatted!
			if(ball.WasSwatted()) {
				DrawWasSwatted();
			}
			menuController.EndGroup();
		}
		// Every button uses the "mouseOver" tooltip. Hovering any of them briefly blocks game
		// input, so aiming does not react to UI clicks.
		if(GUI.tooltip == "mouseOver")
			gameController.IgnoreInput(0.5f);
	}
	// Our Ball Fader
    public virtual void FadeBall(float transparency) {
        if(ballObj == null)
            return;
        // Truly fade the ball!
        if(transparency < 0.95f && canTurnTracerOn) {
            this.ball.GetRenderer().material.shader = Shader.Find("Transparent/Diffuse");
            Color newColor = ball.GetRenderer().material.color;
            ball.GetRenderer().material.color = newColor = new Color(newColor.r, newColor.g, newColor.b, transparency);
        }else { //Reset The Ball To Be Fully Shaded!
            ball.GetRenderer().material.shader = Shader.Find("Diffuse");
        }
    }

	// Turns on the tracer
	public virtual void StartTraceBall() {
		// Enable the tracer renderers
		if(!lineExtrapolateUp.enabled || !lineExtrapolateDown.enabled) {
			if(canTurnTracerOn) {
				lineExtrapolateUp.enabled = true;
				lineExtrapolateDown.enabled = true;
			}
		}
	}
	
	// Turns off the tracer
	public virtual void EndTraceBall() {
		// Disable the tracer renderers
		if(lineExtrapolateUp != null)
			lineExtrapolateUp.enabled = false;
		if(lineExtrapolateDown != null)
			lineExtrapolateDown.enabled = false;
	}
	
	// TraceBall
	public virtual void TraceBall(Vector3 force) {
 		// The rendering of the raytraced trace arc must have a:
		// Y-Axis: which is a clean downward arc
		// X-Axis: which experiances the force that we see on the Y-Axis						
    	// Initialize Local Variables
    	Vector3 origin = ballObj.transform.position;
    	Vector3 pointA = new Vector3();
        Vector3 pointB = new Vector3();
    	// 40 points spaced 0.1 s apart predict about 3.9 seconds of flight.
    	int numPoints = 40;
    	float timeDistance = 0.1f;
		
		// Get The Force Scale, And See If We Are Threatening One Cup
		float forceScale = 0;
		bool isOverCup = false;
		
		pointB.x = origin.x;
		pointB.y = origin.y;
		pointB.z = origin.z;
		
		forceScale = 0.0198f;

		// Do We Set Up Transparency To Trace Opponent Holes
		// Our Special Transparent Effect When We Are Looking Into One Cup
		if(Mathf.Abs(pointB.x) < 1.5f) {
			isOverCup = true;
		}
		
		// Setup The Line Renderer!
        lineExtrapolateUp.SetVertexCount(numPoints);
        lineExtrapolateUp.SetPosition(0, pointB);
		lineExtrapolateUp.SetWidth(0.5f,0.5f);
		lineExtrapolateDown.SetWidth(0.5f, 0.5f);
		
		// The launch force is scaled by a fixed factor times the ball's mass before it is used as
		// a per-second velocity. The predicted path therefore depends on the rigidbody mass.
		force.x *= (forceScale*ballObj.rigidbody.mass);
		force.y *= (forceScale*ballObj.rigidbody.mass);
		force.z *= (forceScale*ballObj.rigidbody.mass);
        // Initialize Our Raytracing Variables
		bool isSunkBeer = false;
		bool isSunkCup = false;
		bool isOnTable = false;
		bool topArcDone = false;
		Vector3 color = new Vector3();
		color.x = 1.0f;
		color.y = 0.0f;
		color.z = 1.0f;
		float topArcAlpha = 0.3f;
		float bottomArcAlpha = 0.3f;
		
		int startSwitching = 0;
        for(int i=1;i<numPoints;i++) {

			float t = i*timeDistance;
        	pointA = pointB;
            pointB.x = origin.x + (force.x * t);
            // Position after t seconds: linear launch velocity plus a fixed downward term of 4.9 *
            // t^2. Example: at t = 1.0 (i = 10) the drop is 4.9 units below the straight-line
            // path.
            pointB.y = (origin.y + (force.y * t)) + (-2 * 2.45f * Mathf.Pow(t,2));
            pointB.z = origin.z + (force.z * t);
			// While height is not falling the point stays on the up arc. The first falling step
			// splits the path, and every later step goes to the down arc even if it rises again.
			if(pointA.y <= pointB.y)
	        	lineExtrapolateUp.SetPosition(i, pointB);
			else {
				// Once We Are Arcing Over
				if(!topArcDone) {
					// Set Up Last Good Part Of TopArc
					lineExtrapolateUp.SetVertexCount(i);
					
					// Allocated The Bottom Arc Remaining
					lineExtrapolateDown.SetVertexCount(numPoints-i+1);
					
					// Store We Are No Longer In The Top Part Of The Arc
					topArcDone = true;
					
					// Store Last Part As First Part Of Bottom Arc!
					lineExtrapolateDown.SetPosition(0, pointA);
					
					// Use To Calculate New Numbers
					startSwitching = i - 1;
				}
				
				// Calculate New Numbers
				lineExtrapolateDown.SetPosition(i-startSwitching,pointB);
			}
			
			RaycastHit hitInfo = new RaycastHit();
			// Raytrace the extrapolated path
			Physics.Linecast(pointA, pointB, out hitInfo);
            // Iterate over the linecast and test if we hit any of our cups!
 			if(hitInfo.collider != null && hitInfo.collider.gameObject != null)
	            if(hitInfo.collider.gameObject.name == "Beer" && !isSunkCup && !isOnTable) 
					isSunkBeer = true;
 				else if(hitInfo.collider.gameObject.name == "Cup" && !isOnTable)
	                isSunkCup = true;
				else if(hitInfo.collider.gameObject.name == "Table")
					isOnTable = true;
        }
		color.x = 0;
		color.y = 0;
		color.z = 0.0f;

		if(isOverCup) {
			FadeBall(transparencyWhenThrowingOverCup);
		}else {
			FadeBall(transparencyWhenThrowingNotOverCup);
		}	

		// Colour priority is beer (blue), then cup (green), then table (yellow), then a miss
		// (red). All use a 0.3 alpha.
		if(isSunkBeer) {
			color.z = 1;
			lineExtrapolateUp.material.color = new Color(color.x,color.y,color.z, topArcAlpha); 
			lineExtrapolateDown.material.color = new Color(color.x,color.y,color.z, bottomArcAlpha);
		}
		else if(isSunkCup) {
			color.y = 1;
			lineExtrapolateUp.material.color = new Color(color.x,color.y,color.z, topArcAlpha); 
			lineExtrapolateDown.material.color = new Color(color.x,color.y,color.z, bottomArcAlpha);
		}
		else if(isOnTable) {
			color.x = 1;
			color.y = 1;
			lineExtrapolateUp.material.color = new Color(color.x,color.y,color.z, topArcAlpha); 
			lineExtrapolateDown.material.color = new Color(color.x,color.y,color.z, bottomArcAlpha);
		}
		else {
			color.x = 1;
			lineExtrapolateUp.material.color = new Color(color.x,color.y,color.z, topArcAlpha); 
			lineExtrapolateDown.material.color = new Color(color.x,color.y,color.z, bottomArcAlpha);			
		}

		// Custom Texture for LineRenderer!
		// Using our scrolling texture
		lineExtrapolateUp.material.SetTextureOffset("_MainTex", new Vector2(-Time.time*0.5f,0));
		lineExtrapolateDown.material.SetTextureOffset("_MainTex", new Vector2(-Time.time*0.5f,0));
	}
    public virtual void DrawSendMessage() {
        // Remember the GUI state, it is disabled (non-clickable) during tweening!
        bool oldGUIEnabled = GUI.enabled;

        // talkButtonTime counts down as the chat opens, and sendControlsTime grows. They drive the outgoing Talk button
        // and the incoming field and Send button.
        float talkButtonTime = this.sendMessageTimer;
        float sendControlsTime = this.sendMessageTime - this.sendMessageTimer;

        // Don't display while the ball is in flight
        if(ball.IsThrown() && !ball.IsSank())
            return;

        // Set the GUI state in between the tween
        if(this.sendMessageTimer < this.sendMessageTime && this.sendMessageTimer > 0)
            GUI.enabled = false;

        // Idle state: the chat is closed and the timer is full, so only the Talk button is
        // offered.
        if(this.isSendingMessage == false && this.sendMessageTimer >= this.sendMessageTime)
        {
            // Display The Ui Button In Normal Mode
            menuController.BeginGroup();
			if (GUI.Button(this.playingSendMessageButton[menuController.GetResolutionIndex()], new GUIContent("<-Talk","mouseOver"), this.menuData.guiSkin.button) || Input.GetKeyDown(KeyCode.Return)) {
                this.isSendingMessage = true;
                
                // Let The User Finish the tweening animation to be able to type!
			    this.gameController.IgnoreInput(0.75f);
			}
            menuController.EndGroup();

        }else if(this.isSendingMessage && this.sendMessageTimer > 0 && this.sendMessageTimer < this.sendMessageTime) {
    
            // Make the message UI unclickable!
            gameController.IgnoreInput(0.75f);

            // Make the message UI an opaque white!
            GUI.Box(new Rect(0,0,Screen.width,Screen.height), "" );
            
            // Display The Send Message UI Intransition!		
			menuController.BeginGroup();
            GUI.Button(Animations.SineInFromRight(this.playingSendMessageButton[menuController.GetResolutionIndex()], talkButtonTime), new GUIContent("<-Talk","mouseOver"), this.menuData.guiSkin.button);
            GUI.TextField(Animations.SineInFromRight(this.playingSendMessageTextField[menuController.GetResolutionIndex()], sendControlsTime), this.sendText, this.menuData.guiSkin.textField);
            GUI.Button(Animations.SineInFromRight(this.playingSendMessageArrowButton[menuController.GetResolutionIndex()], sendControlsTime), new GUIContent("Send->","mouseOver"), this.menuData.guiSkin.button);
            menuController.EndGroup();
        }else if(this.isSendingMessage == false && this.sendMessageTimer > 0 && this.sendMessageTimer < this.sendMessageTime) {
    
            // Make the message UI unclickable!
            gameController.IgnoreInput(0.75f);

            // Make the message UI an opaque white!
            GUI.Box(new Rect(0,0,Screen.width,Screen.height), "" );
            
            // Display The Send Message UI Intransition!
			menuController.BeginGroup();
            GUI.Button(Animations.SineInFromRight(this.playingSendMessageButton[menuController.GetResolutionIndex()], talkButtonTime), new GUIContent("<-Talk","mouseOver"), this.menuData.guiSkin.button);
            GUI.TextField(Animations.SineInFromRight(this.playingSendMessageTextField[menuController.GetResolutionIndex()], sendControlsTime), this.sendText,50, this.menuData.guiSkin.textField);
            GUI.Button(Animations.SineInFromRight(this.playingSendMessageArrowButton[menuController.GetResolutionIndex()], sendControlsTime), new GUIContent("Send->","mouseOver"), this.menuData.guiSkin.button);
			menuController.EndGroup();
        }else if(this.isSendingMessage == true && this.sendMessageTimer <= 0){
        
            // Make the message UI unclickable!
            gameController.IgnoreInput(0.75f);

            // Make the message UI an opaque white!
            GUI.Box(new Rect(0,0,Screen.width,Screen.height), "" );
            
            // Display The Send Message UI!
			menuController.BeginGroup();
            
            // Enforce Maximum Length
            if(this.sendText.Length > this.maxLengthMessage)
                this.sendText = this.sendText.Substring(0,this.maxLengthMessage);
                
            // Set Focus on the text field
            GUI.FocusControl("talk");
            
            GUI.SetNextControlName("talk");
            // The field allows one character beyond the limit so a typed newline can be caught.
            // The Substring above trims anything longer back to maxLengthMessage.
            this.sendText = GUI.TextField(this.playingSendMessageTextField[menuController.GetResolutionIndex()], this.sendText, this.maxLengthMessage + 1, this.menuData.guiSkin.textField);
            
            // Eject If We Are Pressing A Carriage Return!
            if (GUI.Button(this.playingSendMessageArrowButton[menuController.GetResolutionIndex()], new GUIContent("Send->","mouseOver"), this.menuData.guiSkin.button) || this.sendText.Contains("\n") || Input.GetKeyDown(KeyCode.Return)) {
                // Remove The Carriage Return that can appear from a return key!
                if(this.sendText.Contains("\n"))
                    this.sendText = this.sendText.Substring(0,this.sendText.Length-1);

                // Store That You Are Done Writing A Message!
                this.isSendingMessage = false;

                // get the player
                Player sender = GetMe();

                // Add A Message
                if (this.sendText.Length > 0)
                    if (sender.IsOnLeftSideOfTable())
                        Menu.AddGameInfo("L:" + sender.GetName() + " : " +this.sendText, true);
                    else
                        Menu.AddGameInfo("R:" + sender.GetName() + " : " +this.sendText, true);

                // Let The User Finish the tweening animation to be able to type!
                this.gameController.IgnoreInput(0.75f);

                // Euthenasize The SendText Variable to be reborn and memory to be freed!
                this.sendText = "";
            }
            menuController.EndGroup();
        }

        // Set The GUI State
        GUI.enabled = oldGUIEnabled;
    }
	
	// Our Main Playing Menu
	public virtual void DrawPlaying() {
    	Player currentPlayer = gameRules.GetThrower();
 		HumanPlayer currentHumanPlayer = null;
		
		// While a networked game waits on the server, a waiting notice is drawn in addition to the
		// normal HUD.
		if(gameRules.IsProcessing() && gameRules.IsNetworkedGame()) {
			menuController.BeginGroup();
			menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
			GUI.Label(playingInstructions[menuController.GetResolutionIndex()], "Waiting For Server...", this.menuData.guiSkin.label);
			GUI.Label(playingInstructions2[menuController.GetResolutionIndex()], "Enable Wi-Fi For Faster Speeds!", this.menuData.guiSkin.label);
			GUI.EndGroup();
		}
		
		// Is There A Current Player?
		if(currentPlayer == null)
			return;
		
		// Is The Current Thrower A Human?
		if(currentPlayer.IsHuman()) {
			currentHumanPlayer = currentPlayer as HumanPlayer;
		}
		
		// Draw Our Rerack Button
		Player me = GetMe();
		if(me != null && me.IsHuman()) {
			
			// Update Bool Value
			if(me.CanRerack() && me.IsTurn() && !me.IsAcrossNetwork()) {
				// Set Player To Todraw For
				HumanPlayer currentPlayerHuman = me.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
				DrawRerackButton(currentPlayerHuman);
			}
		}
		
		bool showForfeitButton = true; 
		
		// showForfeitButton is always true here, so the branch depends only on isNetworked:
		// offline play gets Pause, networked play gets Forfeit.
		if(!isNetworked && showForfeitButton != false) { // They always have a pause button in single player
			if(showForfeitButton && GUI.Button(playingPauseForfeit[menuController.GetResolutionIndex()], new GUIContent("Pause","mouseOver"), this.menuData.guiSkin.button)) {
				gameController.IgnoreInput(0.75f);
				
				if(currentPlayer != null && currentPlayer.IsHuman() && currentPlayer.IsTurn() && !ball.IsThrown() && !currentPlayer.CanRemoveOpponentCup()) {
					humanPlayer = currentPlayer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
					// Don't Attempt To Place The Player
				}
				
				menuController.SetMenu("Paused");
				
				// Play Click Sound
				this.menuController.PlayClick();
			}
		}else { // Networked Games have a forfeit button
			if(GUI.Button(playingPauseForfeit[menuController.GetResolutionIndex()], new GUIContent("Forfeit","mouseOver"), this.menuData.guiSkin.button)) {
				gameController.IgnoreInput(0.75f);
				
				if(currentPlayer != null && currentPlayer.IsHuman() && currentPlayer.IsTurn() && !ball.IsThrown() && !currentPlayer.CanRemoveOpponentCup()) {
					humanPlayer = currentPlayer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
					humanPlayer.PutBallAtLastPos();
				}
				isQuitting = true;
				
				// Play Click Sound
				this.menuController.PlayClick();
			}	
			
			// Handle Confirmation Input!
			if(isQuitting == true) {
				if(GUI.Button(playingForfeitYes[menuController.GetResolutionIndex()], new GUIContent("Wuss Out","mouseOver"), this.menuData.guiSkin.button)) {
					gameController.IgnoreInput(0.75f);
					// Tell The Server!
					if(hasForfeited == false) {
						gameRules.GetCurrentProtocol().MessageForfeit();
						hasForfeited = true;
					}else { // Go Back!
						// Go Back To Main Menu!
						menuController.SetMenu("Lobby");
					}
					// Play Click Sound
					this.menuController.PlayClick();
				}
				if(GUI.Button(playingForfeitNo[menuController.GetResolutionIndex()], new GUIContent("Return","mouseOver"), this.menuData.guiSkin.button)) {
					gameController.IgnoreInput(0.75f);
					
					if(currentPlayer != null && currentPlayer.IsHuman() && currentPlayer.IsTurn() && !ball.IsThrown() && !currentPlayer.CanRemoveOpponentCup()) {
						humanPlayer = currentPlayer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
						humanPlayer.PutBallAtLastPos();
					}
					isQuitting = false;
					
					// Play Click Sound
					this.menuController.PlayClick();
				}
			}
		}
		
		// Handle Normal Player Input!
		if(playingPauseForfeit[menuController.GetResolutionIndex()].Contains(new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y)) && currentPlayer != null && currentPlayer.IsHuman() && currentPlayer.IsTurn() && !ball.IsThrown() && !currentPlayer.CanRemoveOpponentCup()) {
			HumanPlayer currentHumanPlayerPut = currentPlayer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
			currentHumanPlayerPut.SetIsCursorOverInput(true);
			currentHumanPlayerPut.PutBallAtLastPos();
		}else if(currentPlayer != null && currentPlayer.IsHuman() && currentPlayer.IsTurn() && !ball.IsThrown()) {
			HumanPlayer currentHumanPlayerPut = currentPlayer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
			currentHumanPlayerPut.SetIsCursorOverInput(false);
		}
	}
	
	// Draws A Rerack Button Relative To The GUI Skin
	public virtual void DrawRerackButton(HumanPlayer player) {
		Rect rect = playingRerack[menuController.GetResolutionIndex()];
		// The rerack button is right-aligned: only y, width and height come from the table, and x
		// is the screen width minus the width.
		rect = new Rect(Screen.width-rect.width, rect.y,rect.width,rect.height);
		if (GUI.Button (rect, new GUIContent("Rerack","mouseOver"), this.menuData.guiSkin.button)) { // Down here
			gameController.IgnoreInput(0.75f);
			// Tell The Server We Need To Rerack!
			gameRules.GetCurrentProtocol().MessageRerack(player.gameObject.name);
			
			player.SetIsCursorOverInput(true);
		}else {
			player.SetIsCursorOverInput(false);
		}
	}
	
	// Draws The Power bar On Screen
	public virtual void DrawPowerBar(float percentage) {
		// Only Proceed If We Can Draw The Power Bar!
		Player currentPlayer = gameRules.GetThrower();
		
		// Sweet Spot Is The X
		int sweetSpotX = 128;
		
		// Other Coords
		int Xcoord = 0;
		int Ycoord = 0;
					
		// We Can't Take A Turn, Hide The Thing, And Dont Display It!
		if(currentPlayer != null && (currentPlayer.CanRemoveOpponentCup() || currentPlayer.GetRemoveOpponentCupTimer() > 0 || currentPlayer == null || !currentPlayer.IsHuman()) || ball.IsThrown())
			return;
					
		if(percentage > 1)
			percentage = 1;
		if(percentage < 0)
			percentage = 0;
			
		// Invert percentage
		percentage = 1-percentage;
		
		if(currentPlayer != null && currentPlayer.IsHuman() && currentPlayer.IsTurn() && !ball.IsThrown()) {
			// Draw Bar At Mouse Pointer
			Xcoord = (int)(Input.mousePosition.x + playingPowerBarOffset[menuController.GetResolutionIndex()].x);
			// Input.mousePosition has its origin at the bottom, while GUI uses the top.
			// Screen.height - y flips it, and the offset places the bar above and left of the
			// cursor.
			Ycoord = (int)(Mathf.Abs(Input.mousePosition.y - Screen.height) + playingPowerBarOffset[menuController.GetResolutionIndex()].y);
		}else {
			// Draw Bar off-screen
			Xcoord = (int)(-playingPowerBarOffset[menuController.GetResolutionIndex()].width);
			Ycoord = (int)(-playingPowerBarOffset[menuController.GetResolutionIndex()].height);
		}
		
		// economy is set by SetQuality, so the bar is skipped at or below qualityToStopDrawingAt.
		if(!economy) {
		GUI.Box(new Rect(Xcoord,Ycoord,playingPowerBarOffset[menuController.GetResolutionIndex()].width,playingPowerBarOffset[menuController.GetResolutionIndex()].height),menuData.powerBarFilled, this.menuData.guiSkin.box);

			// The group height is the empty fraction, so the empty texture drawn inside is clipped
			// to cover only the uncharged part.
			GUI.BeginGroup(new Rect(Xcoord,Ycoord,playingPowerBarOffset[menuController.GetResolutionIndex()].width, playingPowerBarOffset[menuController.GetResolutionIndex()].height*percentage));
			GUI.Box(new Rect(0,0,playingPowerBarOffset[menuController.GetResolutionIndex()].width,playingPowerBarOffset[menuController.GetResolutionIndex()].height),this.menuData.powerBarEmpty, this.menuData.guiSkin.box);
			GUI.EndGroup();
		}
	}
	
	// Draws The Text To The Screen
	public virtual void DrawPlayerIsHoldingBallText(string name) {
	}
	
	// Draws The Text To The Screen
	public virtual void DrawPlayerNotIsHoldingBallText(string name) {
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuController.BeginGroup();
		if(!gameRules.IsProcessing())
			GUI.Label(playingInstructions[menuController.GetResolutionIndex()], "Press + Hold To Begin Shot", this.menuData.guiSkin.label);
		GUI.EndGroup();
	}
	
	// Draws The Text To Screen
	public virtual void DrawCanRemoveOpponentCup() {
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuController.BeginGroup();
		if(!gameRules.IsProcessing())
			GUI.Label(playingInstructions[menuController.GetResolutionIndex()], "Pull a Cup (tap to select)", this.menuData.guiSkin.label);
		GUI.EndGroup();
	}
	
	// Draws The GreatShot Text To Screen
	public virtual void DrawGreatShot() {
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		menuController.BeginGroup();
		GUI.Label(playingPerfectShot[menuController.GetResolutionIndex()], "great shot!", this.menuData.guiSkin.label);
		GUI.EndGroup();
	}
	
	// Draws The ExcellentShot Text To Screen
	public virtual void DrawExcellentShot() {
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		menuController.BeginGroup();
		GUI.Label(playingPerfectShot[menuController.GetResolutionIndex()], "Excellent Shot!", this.menuData.guiSkin.label);
		GUI.EndGroup();
	}
	
	// Instruct The Player To Swat The Ball!
	public virtual void DrawInstructSwat() {
		// Draw A Indicator
		menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
		menuController.BeginGroup();
		if(!gameRules.IsProcessing())
			GUI.Label(playingInstructions[menuController.GetResolutionIndex()], "Swat The Ball!\n(click the ball)", this.menuData.guiSkin.label);
		GUI.EndGroup();
	}
	
	// Tell Player He/She Was Swatted
	public virtual void DrawWasSwatted() {
		// Draw A Indicator
		menuData.guiSkin.label.font = menuData.titleFont[menuController.GetResolutionIndex()];
		menuController.BeginGroup();
		GUI.Label(playingPerfectShot[menuController.GetResolutionIndex()], "Swatted!", this.menuData.guiSkin.label);
		GUI.EndGroup();
	}
	
	// When The Game Is Enabled
	public override void OnEnable() {
		// Re-enables tracing before anything else, and resets the forfeit and quit state for a new
		// match. The ball is then made opaque and the tracer hidden until a turn turns it on.
		canTurnTracerOn = true;
		hasForfeited = false;
		base.OnEnable();
		isOldSchool = gameRules.IsOldSchool();
		useTracer = gameRules.GetUseTracer();
		usePowerBar = gameRules.GetUsePowerBar();
		GameRules gameRulesObject = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		isNetworked = gameRulesObject.IsNetworked();
		isQuitting = false;
		this.FadeBall(1);
		EndTraceBall();
	}
	
	public override void OnDisable() {
		// Cleared before fading, so FadeBall falls back to the opaque shader and the tracer stays
		// off while the menu is hidden.
		canTurnTracerOn = false;
		base.OnDisable();
		this.FadeBall(1);
		EndTraceBall();
	}
	
	// Inherited From Quality
	public virtual void SetQuality(int q) {
		// Quality levels at or below the threshold switch to economy mode, which hides the power
		// bar.
		if(q <= qualityToStopDrawingAt)
			economy = true;
		else
			economy = false;
	}
	
	// Inherited From ReceiveQualityChanges
	public override void SetEnabled(bool isIt) {
		this.enabled = isIt;
	}
    public override void Main() {
    }	
}
