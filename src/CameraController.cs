/*
 * Places and animates the camera for the viewing player as the game moves between states.
 * SetGameState picks the culling mask and menu animation for each state name, and calls Reset when
 * play begins. Reset moves the camera to the human viewer's viewing spot and blends the idle and
 * drunk animations by the viewer's blood alcohol level. Every LateUpdate sets fog from that level,
 * shows an overhead view while the viewer can remove an opponent's cup and for about two seconds
 * after, and follows the viewer's thrown ball using the configured mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
	
[System.Serializable]
public class CameraController : MonoBehaviour, ReceiveGameStates, Resets
{
	public Player viewer;
	public float distance = 10.0f;
	public float height= 5.0f;
	public bool useFog;
	public float rotationDamping = 3.0f;
	public float heightDamping = 2.0f;

	private Predictor predictor;
	private Transform target;
	private GameObject ballObj;
	private GameObject ballObj2;
	private BallController ball;
	private float originalFOV;
	private bool wasReset;
	private float lastBAC;
	private bool didPlayIdle;
	private float viewTimer;
	private string gameState;
	private GameController gameController;
	private GameRules gameRules;
	private bool useDebug = false;

	/// <summary>
	/// Mode 0 keeps the camera still, 1 follows directly and 2 follows a predicted position. Any
	/// other value leaves the camera still.
	/// </summary>
	public int singlePlayerCameraMode;
	public int multiPlayerCameraMode;

	public List<Vector4> history;
	public List<Vector4> current;

	public virtual void MoveCamera()
	{
		// Networked games use multiPlayerCameraMode. All other games use singlePlayerCameraMode.
		bool isSinglePlayer = !gameRules.IsNetworkedGame();
		
		if(isSinglePlayer)
		{
			if(singlePlayerCameraMode == 0)
				DontMove();
			else if(singlePlayerCameraMode == 1)
				MoveCameraOldWay();
			else if(singlePlayerCameraMode == 2)
				MoveCameraNewWay();
		}
		else if(!isSinglePlayer)
		{
			if(multiPlayerCameraMode == 0)
				DontMove();
			else if(multiPlayerCameraMode == 1)
				MoveCameraOldWay();
			else if(multiPlayerCameraMode == 2)
				MoveCameraNewWay();
		}
	}

	/// <summary>
	/// Looks up GameControl, GameRules and Ball by name, so those objects must exist when the scene
	/// loads.
	/// </summary>
	public virtual void Awake()
	{
		predictor = new Predictor();
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
		gameRules = GameObject.Find("GameRules").GetComponent("GameRules") as GameRules;
		ballObj = GameObject.Find("Ball");
		ballObj2 = GameObject.Find("Ball");
		ball = ballObj.GetComponent(typeof(BallController)) as BallController;
	}

	public virtual void Start()
	{
		target = ballObj2.transform;
		RenderSettings.fog = useFog;
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogDensity = 0;
		viewTimer = 0;
	}

	public virtual void SetViewer(Player player)
	{
		viewer = player;
	}

	public virtual void Reset()
	{
		// Without a viewer the level stays 0, and that 0 is stored as lastBAC.
		float newBAC = 0;
		wasReset = true;
		didPlayIdle = false;

		if(predictor != null)
			predictor.Reset();

		if(viewer != null)
			newBAC = viewer.GetBloodAlcoholContent();
			
		// The camera is repositioned and animations are re-blended only while playing or on the
		// game-over screen.
		if(viewer != null && (gameState == "Playing" || gameState == "GameOver"))
		{
			StopAllCoroutines();

			if(animation.IsPlaying("Menus"))
				animation.Stop();

			if(viewer.IsHuman())
			{
				HumanPlayer human = viewer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;

				if(human != null)
				{
					transform.position = human.GetViewingPosition();
					transform.rotation = Quaternion.identity;
					transform.Rotate(human.GetViewingRotation());
				}
			}

			if(viewer.IsOnLeftSideOfTable())
			{
				if(animation.IsPlaying("RightDrunk") || animation.IsPlaying("RightIdle"))
					animation.Stop();
			
				// The blend is redone when either clip has stopped or the level changed to at
				// least 0.01. The drunk weight is twice the level and the idle weight makes up the
				// rest. For example, a level of 0.1 gives 0.2 drunk and 0.8 idle.
				if(!animation.IsPlaying("LeftDrunk") || !animation.IsPlaying("LeftIdle") || (newBAC != lastBAC && newBAC >= 0.01f))
				{
					animation.Blend("LeftDrunk", (newBAC * 2), 0);
					animation.Blend("LeftIdle", (1 - (newBAC * 2)), 0);
				}
			}
			else 
			{
				if(animation.IsPlaying("LeftDrunk") || animation.IsPlaying("LeftIdle"))
					animation.Stop();

				if(!animation.IsPlaying("RightDrunk") || !animation.IsPlaying("RightIdle") || (newBAC != lastBAC && newBAC >= 0.01f))
				{
					animation.Blend("RightDrunk", (newBAC * 2), 0);
					animation.Blend("RightIdle", (1 - (newBAC * 2)), 0);
				}
			}

			// Fog density is one tenth of the level. For example, 0.08 gives 0.008.
			RenderSettings.fogDensity = newBAC * 0.1f;
		}

		lastBAC = newBAC;
	}

	public virtual void LateUpdate()
	{
		float playerBac = 0;

		if(viewer != null)
		{
			playerBac = viewer.GetBloodAlcoholContent();
			RenderSettings.fogDensity = playerBac * 0.1f;
		}

		// While the viewer may remove a cup, the timer is held at 2. After that it counts down
		// each frame, and once it reaches 0.01 Reset restores the normal view.
		if(viewer != null && (viewer.CanRemoveOpponentCup() || viewTimer > 0.01f))
		{
			if(viewer.CanRemoveOpponentCup())
				viewTimer = 2;
			else 
				viewTimer -= Time.deltaTime;

			if(viewer.IsHuman())
			{
				HumanPlayer human = viewer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
				transform.position = human.GetViewingCupRemovalPosition();
				// Points the camera straight down at the cup-removal position.
				transform.rotation = Quaternion.Euler(90, 0, 0);
			}

			if(viewTimer <= 0.01f)
				Reset ();
		}
			
		// Follows the ball only when the ball is thrown, it is the viewer's turn and the state is
		// Playing. Any running animation is stopped first so it does not fight the follow code.
		if(viewer != null && ball.IsThrown() && viewer.IsTurn() && gameController.GetGameState() == "Playing")
		{
			animation.Stop();
			wasReset = false;
     		MoveCamera();
        }
	}

	public virtual void DontMove()
	{}

	public virtual void MoveCameraNewWay()
	{
        // Stores the ball position with the current level time so the predictor can build up a
        // path.
        predictor.AddVector4(new Vector4(target.position.x, target.position.y, target.position.z, Time.timeSinceLevelLoad));

        if(predictor.CanPredict())
        {
			// Aims at the predictor's position for half a second before the current time.
			Vector3 predictedPos = predictor.PredictAt((Time.timeSinceLevelLoad) - 0.5f);
			
			float wantedRotationAngle = target.eulerAngles.y;
			
			float currentRotationAngle = transform.eulerAngles.y;
			
			float time = Time.deltaTime;
			
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * time);
			
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			
			// The goal point is distance units behind the predicted point along the ball's
			// smoothed yaw, raised 4 units.
			Vector3 newPos = predictedPos - currentRotation * Vector3.forward * distance;
			newPos.y = newPos.y + 4;
			
			Vector3 targetDir = target.position - transform.position;
			Quaternion _lookRotation = Quaternion.LookRotation(targetDir);
			
			float wantedRotationAmount = 1;
			float stoppingRange = 1;
			
			if(stoppingRange > 0)
				transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, time);

			// Each frame the camera moves a deltaTime fraction of the remaining gap. At 0.02
			// seconds per frame that is 2% of the way.
			transform.position = Vector3.Lerp(transform.position, newPos, time);
			transform.LookAt(target);
        }
	}

	public virtual void MoveCameraOldWay()
	{
		if(ball.IsThrown() && viewer.IsTurn() && gameController.GetGameState() == "Playing")
		{
			animation.Stop();
			wasReset = false;
			
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
			
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			float time = Time.deltaTime;
			
			// Yaw and height are eased separately. With rotationDamping 3 and a frame of 0.02
			// seconds, the yaw moves 6% of the way to the ball's yaw.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * time);
			
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * time);
			
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			
			// Sits distance units behind the ball on that yaw. For example, at yaw 0 and distance
			// 10 the camera sits 10 units behind the ball along z.
			Vector3 newPos = target.position - currentRotation * Vector3.forward * distance;
			newPos.y = currentHeight;
			transform.position = newPos;
			
			transform.LookAt(target);
        }
	}

	public virtual Player GetViewer()
	{
		return viewer;
	}

	/// <summary>
	/// Starts the Menus clip after the delay, but only if it is not already playing.
	/// </summary>
	public virtual IEnumerator PlayMenuAnimation(float wait)
	{
		yield return new WaitForSeconds(wait);

		if(!animation.IsPlaying("Menus"))
		{
			animation.Stop();
			animation.Play("Menus");
		}
	}

	public virtual void SetGameState(string currentState, string lastState)
	{
		gameState = currentState;
		Camera cam = this.gameObject.GetComponent(typeof(Camera)) as Camera;

		// In these menu states the camera renders no layers.
		if(gameState == "Lobby" || gameState == "OnlineScores" || gameState == "Startup")
			cam.cullingMask = 0;
		else if(gameState == "SelectTable")
			cam.cullingMask = 4096;
		else
			cam.cullingMask = -4097;

		// Any state change while the table-select animation is playing switches back to the menu
		// animation.
		if(animation.IsPlaying("SelectTable"))
		{
			animation.Stop();
			StartCoroutine(PlayMenuAnimation(0));
		}

		if(gameState == "Playing")
		{
			StopAllCoroutines();
			
			if(animation.IsPlaying("Menus"))
				animation.Stop();

			// Reset runs after the menu animation stops, so the play view and blends replace it.
			Reset();
		}
		else if(gameState == "StatsSelection")
			animation["Menus"].speed = 1.0f;
		else if(gameState == "OnlineScores")
			animation["Menus"].speed = 0;
		else if(gameState == "SelectTable")
			animation.Play("SelectTable");
		else if(gameState == "Splash")
		{
			// Returning to the splash screen clears the fog and restarts the menu animation.
			RenderSettings.fogDensity = 0;

			if(lastState == "Playing" ||
				lastState == "Paused" || 
				lastState == "GameOver")
				StartCoroutine(PlayMenuAnimation(0));
			else
				StartCoroutine(PlayMenuAnimation(0));
			
			wasReset = false;
		}
		else if(gameState == "Lobby"
			|| gameState == "Online"
			|| gameState == "Nearby"
			|| gameState == "PassNPlay")
		{
			// Coming from Splash, the menu animation and fog are left as they are.
			if(lastState == "Splash")
			{}
			else
			{
				RenderSettings.fogDensity = 0;

				if(lastState == "Playing" ||
				lastState == "Paused" || 
				lastState == "GameOver")
					StartCoroutine(PlayMenuAnimation(0));
				else
					StartCoroutine(PlayMenuAnimation(0));

				wasReset = false;
			}
		}
	}
}
