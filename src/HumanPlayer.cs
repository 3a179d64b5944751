/*
 * Turns mouse input into throws, swats and opponent cup removals for the local player, on top of
 * Player's turn and ball state. Each frame Update parks the ball at the throw position while it is
 * this player's turn and nothing is held, runs the base bookkeeping, then takes one of three
 * paths: removing a cup after a bounce shot, charging and throwing while the button is held on its
 * turn, or swatting the opponent's bounced ball. Holding the button swings chargePower between
 * startPower and endPower. Release calls SetCharge and then ThrowBall, which turn the cursor ray
 * into a force for Player.ThrowBall. Reset starts a half-second WaitForReset, and Update does
 * nothing until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class HumanPlayer : Player
{
    /// <summary>
    /// When false, chargePower stays at the value set on pickup instead of swinging between the
    /// bounds.
    /// </summary>
    bool useOscillation;
    /// <summary>
    /// Bounds of the charge; SetCharge clamps chargePower into this range.
    /// </summary>
    float startPower, endPower;
    float chargePower;
    /// <summary>
    /// Charge change per second; at 25, one sweep from 550 to 750 takes 8 seconds.
    /// </summary>
    float chargeSpeed;
    /// <summary>
    /// Direction of the swing: true while rising toward endPower, false while falling toward
    /// startPower.
    /// </summary>
    bool chargePowerUp;
    /// <summary>
    /// Set from outside through SetIsCursorOverInput; while true, a held button neither picks up
    /// nor moves the ball.
    /// </summary>
    bool isCursorOverInput;
    bool isHoldingBall;
    protected Vector3 viewingCupRemovalPosition;
    protected Vector3 viewingPosition;
    protected Vector3 viewingRotation;
    /// <summary>
    /// True from Reset until WaitForReset finishes; Update returns at once meanwhile.
    /// </summary>
    protected bool waitForReset;

    public override void Awake()
    {
        // Base lookups run first, then the human defaults are set: input on, and a swinging charge
        // from 550 to 750.
        base.Awake();
        isInputEnabled = true;
        isHoldingBall = false;
        useOscillation = true;
        isHuman = true;
        isCursorOverInput = false;
        startPower = 550;
        endPower = 750;
        chargeSpeed = 25;
        myName = "Human";
    }

    public override void Reset(int numCups, bool newGame)
    {
        // base.Reset ends with StopAllCoroutines, so a pending WaitForReset is cancelled, but the
        // one started below survives because it starts afterwards.
        base.Reset(numCups, newGame);
        chargePower = startPower;
        chargePowerUp = true;
        waitForReset = true;
        StartCoroutine(WaitForReset());
    }

    public virtual IEnumerator WaitForReset()
    {
        // After half a second, Update resumes with no hold carried over from before the reset.
        yield return new WaitForSeconds(0.5f);
        waitForReset = false;
        isHoldingBall = false;
    }

    public virtual float GetCharge(){
        return chargePower;
    }

    /// <summary>
    /// Maps the charge into 0..1: 650 gives (650 - 550) / 200 = 0.5. After SetUseOscillation(false)
    /// the range is 650..750, so 650 gives 0.
    /// </summary>
    public virtual float GetChargeAsPercentage()
    {
        float min = startPower;
        float max = endPower;
        return ((Mathf.Abs(chargePower)) - min) / (max - min);
    }

    public override void StartTurn()
    {
        base.StartTurn();
        // Each turn's charge starts again from the bottom of the range.
        chargePower = startPower;
    }

    public override void Update()
    {
        // Remote players and the post-reset pause skip all local input and ball parking.
        if (isAcrossNetwork || waitForReset) { return; }
        // During this player's turn, until the ball is picked up, it stays parked at this side's
        // throw position every frame; otherwise it follows the opponent's ball, which a swat needs.
        if (!isHoldingBall && isMyTurn) { simpleBall.SetPosition(throwPosition); }

        // Sends the held ball's position and counts down the swat and cup-removal timers.
        base.Update();
        if (!isInputEnabled) { return; }
        Ray ray;
        Vector3 direction;
        RaycastHit hit;
        GameObject owner = null;
        // The hold and throw point is shifted by the offset for the current resolution index; only
        // the Rect's x and y are used. For example, index 0 adds 45 pixels to y. Cup picking and
        // swatting use the raw mouse position.
        Vector2 mPos = (Vector2)Input.mousePosition;
        mPos.x += playingBallOffset[menuController.GetResolutionIndex()].x;
        mPos.y += playingBallOffset[menuController.GetResolutionIndex()].y;
        if (!isInputEnabled) { mPos = lastScreenPoint; }

        // Cup removal, granted by GotBounceTableShot, takes priority over throwing for as long as
        // it is allowed.
        if (canRemoveOpponentCup && !isAcrossNetwork)
        {
            // Pointing to a single cup
            if (Input.GetMouseButtonUp(0))
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                direction = ray.direction;
                direction *= 1000;
                // 512 is bit 9; inverting it makes the raycast hit every layer except layer 9, up
                // to 100 units.
                uint layerMask = 512;
                layerMask = ~layerMask; // ignore

                if (Physics.Raycast(ray, out hit, 100, (int)layerMask))
                {
                    if (hit.collider != null && hit.collider.gameObject.name == "CupWall" || hit.collider.gameObject.name == "Beer")
                    {
                        // A hit on either the wall or the beer resolves to the cup object through
                        // the collider's parent.
                        GameObject cupClicked = hit.collider.gameObject.transform.parent.gameObject;
                        CupController cupController = cupClicked.GetComponentInChildren(typeof(CupController)) as CupController;
                        // A player may pick only a standing cup on the opposite side: RightSideCup
                        // for a left-side player, LeftSideCup for a right-side one.
                        if (!cupController.IsSank() && isOnLeftSideOfTable && cupClicked.tag == "RightSideCup")
                        {
                            owner = cupController.GetOwnerObj();
                            // The sink goes out through the protocol. The permission is then
                            // cleared, a 2-second removal timer starts, and game input is ignored
                            // for 2.25 seconds so the click does not also start a throw.
                            gameRules.GetCurrentProtocol().MessageSinkCup(gameObject.name, owner.name, cupClicked.name, false);
                            canRemoveOpponentCup = false;
                            removeOpponentCupTimer = 2.0f;
                            gameController.IgnoreInput(2.25f);
                            
                        }
                        else if (!cupController.IsSank() && !isOnLeftSideOfTable && cupClicked.tag == "LeftSideCup")
                        {
                            owner = cupController.GetOwnerObj();
                            gameRules.GetCurrentProtocol().MessageSinkCup(gameObject.name, owner.name, cupClicked.name, false);
                            canRemoveOpponentCup = false;
                            removeOpponentCupTimer = 2.0f;
                            gameController.IgnoreInput(2.25f);
                        }
                    }
                }
            }
        }
        else if (isMyTurn && isInputEnabled && !isAcrossNetwork)
        {
            // No throw is taken while the GUI reports its "mouseOver" tooltip.
            if (canThrow && GUI.tooltip != "mouseOver")
            {
                if (Input.GetMouseButton(0))
                {
                    // The first held frame picks up the ball and restarts the charge; later frames
                    // take the branch below.
                    if (isInputEnabled && !isHoldingBall && !isCursorOverInput)
                    {
                        isHoldingBall = true;
                        chargePower = startPower;
                    }
                    else if (!isCursorOverInput && isHoldingBall)
                    {
                        lastScreenPoint = mPos;

                        simpleBall.SetIsThrown(false);
                        // The ball follows the cursor at depth 5 in front of the main camera.
                        simpleBall.SetPosition(Camera.main.ScreenToWorldPoint(new Vector3(lastScreenPoint.x, lastScreenPoint.y, 5)));

                        if (useOscillation)
                        {
                            if (chargePowerUp)
                            {
                                // At 60 frames per second, each step is about 25 / 60 ≈ 0.42. The
                                // charge rises until it reaches 750, then falls until it reaches
                                // 550.
                                chargePower += chargeSpeed * Time.deltaTime;
                                if (chargePower >= endPower) { chargePowerUp = false; }
                            }
                            else
                            {
                                chargePower -= chargeSpeed * Time.deltaTime;
                                if (chargePower <= startPower) { chargePowerUp = true; }
                            }
                        }
                        // Recomputes throwPower every frame, so GetThrowPower tracks the cursor
                        // while aiming.
                        SetCharge(chargePower, lastScreenPoint);
                    }
                }
                else if (Input.GetMouseButtonUp(0) && isHoldingBall && isInputEnabled)
                {
                    lastScreenPoint = mPos;
                    simpleBall.SetPosition(Camera.main.ScreenToWorldPoint(new Vector3(lastScreenPoint.x, lastScreenPoint.y, 5)));
                    SetCharge(chargePower, lastScreenPoint);
                    ThrowBall();
                    isHoldingBall = false;
                }
                else
                {
                    // Any frame without the button held drops the hold, so a new press restarts
                    // the charge.
                    isHoldingBall = false;
                }

            }
        }
        else if (Input.GetMouseButton(0) && swatSeconds <= 0.01f && !isMyTurn && simpleBall.DidBounce() && !simpleBall.IsDone())
        {
            Vector3 mousePosition = Input.mousePosition;
            Vector3 ballPosition = Camera.main.WorldToScreenPoint(simpleBall.GetPosition());
            // First a cheap 80-pixel box test, then a 40-pixel circle. For offsets of 30 and 30,
            // the hypotenuse is about 42.4, so that point is inside the box but gets no swat.
            if (!(ballPosition.x <= mousePosition.x - 40 || ballPosition.x >= mousePosition.x + 40 || ballPosition.y <= mousePosition.y - 40 || ballPosition.y >= mousePosition.y + 40))
            {
                float opp = mousePosition.x - ballPosition.x;
                float adj = mousePosition.y - ballPosition.y;
                float hyp = Mathf.Sqrt((opp * opp) + (adj * adj));
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                direction = ray.direction;
                if (hyp < 40)
                {

                    // The ball must be over this player's half: z > 8 for the left side, whose
                    // throw position is at z = 15, and z < -8 for the right side.
                    if ((simpleBall.GetPosition().z > 8 && isOnLeftSideOfTable) || (simpleBall.GetPosition().z < -8 && !isOnLeftSideOfTable))
                    {
                        PlaySwatSound();
                        // Starts a one-second cooldown, counted down in Player.Update.
                        swatSeconds = 1;
                        // Scales the cursor ray direction into a swat force, weighted toward
                        // upward lift.
                        direction.x = direction.x * 300;
                        direction.y = direction.y * 1500;
                        direction.z = direction.z * 800;

                        SwatBall(direction);

                    }
                }
            }
        }
        else
        {
            isHoldingBall = false;
        }

    }

    public virtual void SetIsCursorOverInput(bool over)
    {
        isCursorOverInput = over;
    }

    public virtual void SetCharge(float power, Vector2 pos)
    {
        // Clamps into [startPower, endPower] before the charge is used as the forward scale.
        if (power < startPower)
        {

            chargePower = startPower;
        }
        else if (power > endPower)
        {
            chargePower = endPower;
        }
        else
        {
            chargePower = power;
        }

        // The force comes from the ray through the cursor: x * 700, (y + 0.5) * 1500, z * charge.
        // For direction (0, 0, 1) and a charge of 600, that gives (0, 750, 600).
        Ray ray = Camera.main.ScreenPointToRay(pos);
        Vector3 direction = ray.direction;
        direction.x = direction.x * 700;

        direction.y += 0.5f;
        direction.y = direction.y * 1500;
        direction.z = direction.z * chargePower;

        throwPower = direction;

    }

    public virtual void SetCharge(float power)
    {
        SetCharge(power, lastScreenPoint);
    }

    public virtual void ThrowBall()
    {
        // A player who has lost the game cannot throw.
        if (isLoser) { return; }

        // Builds the same force as SetCharge from lastScreenPoint, but uses the current charge
        // without clamping.
        Ray ray = Camera.main.ScreenPointToRay(lastScreenPoint);
        Vector3 direction = ray.direction;
        direction.x = direction.x * 700;
        direction.y += 0.5f;
        direction.y = direction.y * 1500;
        direction.z = direction.z * chargePower;
        throwPower = direction;

        ThrowBall(direction);
        // Throwing stays disabled until the next StartTurn.
        canThrow = false;
    }

    public virtual void PutBallAtLastPos()
    {

    }

    public virtual bool IsHoldingBall()
    {
        return isHoldingBall;
    }

    public virtual void SetIsInputEnabled(bool use)
    {
        isInputEnabled = use;
        // Dropping the hold keeps a re-enable from resuming a stale charge.
        isHoldingBall = false;
    }

    public virtual  Vector3 GetViewingPosition()
    {
        return viewingPosition;
    }
	
	public virtual  Vector3 GetViewingCupRemovalPosition()
    {
        return viewingCupRemovalPosition;
    }

    public virtual Vector3 GetViewingRotation()
    {
        return viewingRotation;
    }

    public override void SetIsOnLeftSideOfTable(bool onLeftSide)
    {
        // The base sets throwPosition. Here the camera views are mirrored: the left side looks
        // from z = 25 with a yaw of 180, and the right side from z = -25 with a yaw of 0.
        base.SetIsOnLeftSideOfTable(onLeftSide);
        if (isOnLeftSideOfTable)
        {
            viewingCupRemovalPosition = new Vector3(0, 20, -12);
            viewingPosition = new Vector3(0, 10, 25);
            viewingRotation = new Vector3(10, 180, 0);
        }
        else
        {
            viewingCupRemovalPosition = new Vector3(0, 20, 12);
            viewingPosition = new Vector3(0, 10, -25);
            viewingRotation = new Vector3(10, 0, 0);
        }
    }


    public virtual void SetUseOscillation(bool use)
    {
        // Without the swing, every throw uses the pickup charge, so the floor is raised to 650;
        // endPower stays at 750.
        if (use) { startPower = 550; }
        if (!use) { startPower = 650; }
        useOscillation = use;
    }
}
