/*
 * Holds the shared state and rules for one side of a cup game: turn flags, shot and cup counters,
 * rerack bookkeeping, and a SimpleBall whose moves go out through GameRules' current protocol.
 * Awake finds the scene controllers by object name. Reset, which calls ResetCups, picks cups by
 * the side set through SetIsOnLeftSideOfTable. SetIsTurn switches between StartTurn and EndTurn.
 * Each frame Update broadcasts the held ball position and counts down the swat and cup-removal
 * timers. Throws and swats leave through SendThrowBall and SendSwatBall, remote ball state arrives
 * through HandleNetworkReceive, and subclasses fill in the empty sound hooks.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Player : MonoBehaviour
{
    [HideInInspector]
    public Record record;
    protected bool isAcrossNetwork;
    protected int maxNumOfShots;
    protected Vector3 throwPosition;
    protected bool isOnLeftSideOfTable;
    /// <summary>
    /// Number of successful shots needed before HasBonus reports true.
    /// </summary>
    protected int bonusAfterShots;
    protected Vector3 throwPower;
    protected float removeOpponentCupTimer;
    /// <summary>
    /// Reset and StartTurn set this to (-300, -300), a point off the screen.
    /// </summary>
    protected Vector2 lastScreenPoint;
    protected bool isInputEnabled;

    protected bool isMyTurn;
    protected bool isHuman;
    protected string myName;
    /// <summary>
    /// Each LostCup adds 0.015 only while the value is below 0.24, so it stops rising there and
    /// passes 0.24 by at most one step.
    /// </summary>
    protected float bloodAlcoholContent;
    protected bool hasHadRebuttle;
    protected int startingCups;
    protected int cupsSank;
    protected int totalCupsSank;
    protected int cupsLeft;
    /// <summary>
    /// Starts at 2 in Awake; only reracks of the opponent's cups use one up.
    /// </summary>
    protected int reracks;
    protected int numOfShots;
    protected int numOfShotsSuccess;
    protected bool canThrow;
    protected float swatSeconds;
    protected bool canRemoveOpponentCup;
    protected bool isWinner;
    protected bool isLoser;
    /// <summary>
    /// Ten counters for StackCupAt and GetNumOfCupsStackedAt; an index outside 0..9 throws.
    /// </summary>
    protected int[] cupStacks = new int[10];
    /// <summary>
    /// One flag per formation size; each size can be reracked into only once per game.
    /// </summary>
    protected bool rerackedTen;
    protected bool rerackedSix;
    protected bool rerackedFour;
    protected bool rerackedThree;
    protected bool rerackedTwo;

    protected MenuData menuData;
    protected GameController gameController;
    protected GameRules gameRules;
    protected MenuController menuController;
    protected SimpleBall simpleBall;

    /// <summary>
    /// Screen offsets indexed by the menu's resolution index (0..4); only x and y are read.
    /// </summary>
    protected Rect[] playingBallOffset = { new Rect(0, 45, 0, 0), new Rect(0, 60, 0, 0), new Rect(0, 85, 0, 0), new Rect(0, 112.5f, 0, 0), new Rect(0, 144, 0, 0) };

    public virtual void Awake()
    {
        isAcrossNetwork = false;
        simpleBall = new SimpleBall();
        removeOpponentCupTimer = 0;
        // GameObject.Find returns null for a missing name, and the GetComponent call on it then
        // throws.
        menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
        menuData = GameObject.Find("MenuData").GetComponent(typeof(MenuData)) as MenuData;
        gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
        gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        reracks = 2;
        record = new Record();
    }

    public virtual bool IsOnLeftSideOfTable()
    {
        return isOnLeftSideOfTable;
    }

    public virtual void Reset(int numCups, bool newGame)
    {
        // Clears held input axes so a press from before the reset does not carry over.
        Input.ResetInputAxes();
        cupStacks = new int[10];
        lastScreenPoint = new Vector2(-300, -300);
        // Only a new game clears the record, blood alcohol and total cups; a rematch keeps them.
        if (newGame == true)
        {
            record.Reset();
            bloodAlcoholContent = 0;
            totalCupsSank = 0;
        }
        cupsSank = 0;
        startingCups = numCups;
        cupsLeft = numCups;
        swatSeconds = 0;
        numOfShots = 0;
        numOfShotsSuccess = 0;
        hasHadRebuttle = false;
        canRemoveOpponentCup = false;
        ResetCups(numCups);
        rerackedTen = false;
        rerackedSix = false;
        rerackedFour = false;
        rerackedThree = false;
        rerackedTwo = false;
        isWinner = false;
        isLoser = false;
        // Stops coroutines already running on this component; subclasses that start one after
        // calling base keep it.
        StopAllCoroutines();
    }

    public virtual void GotBounceTableShot()
    {
        canRemoveOpponentCup = true;
    }

    public virtual bool CanRemoveOpponentCup()
    {
        bool canRemove = canRemoveOpponentCup;
        if (canRemove)
        {
            // A granted removal is refused once every opponent cup is sunk; for example, 6 sunk
            // out of 6 gives false.
            canRemove = cupsSank < startingCups;
        }
        return canRemove;
    }

    public virtual float GetBloodAlcoholContent()
    {
        return bloodAlcoholContent;
    }

    public virtual bool ShootRebuttleShots()
    {
        // Marks the rebuttal, which switches HasShotAll to its one-miss rule.
        hasHadRebuttle = true;
        return false;
    }

    public virtual bool HasHadRebuttle()
    {
        return hasHadRebuttle;
    }

    public virtual bool IsWinner()
    {
        return isWinner;
    }

    public virtual void WonTheGame()
    {
        isWinner = true;
    }

    public virtual bool IsLoser()
    {
        return isLoser;
    }

    public virtual void LostTheGame()
    {
        isLoser = true;
    }

    public virtual Vector3 GetThrowPower()
    {
        // Holds the force last computed, for example by HumanPlayer.SetCharge while aiming.
        return throwPower;
    }

    public virtual Vector3 GetThrowPosition()
    {
        return throwPosition;
    }

    public virtual void SankCup(bool wasFromThrow, GameObject cupObj)
    {
        // The cup object is not used; the count is the same as for the overload below.
        SankCup(wasFromThrow);
    }

    public virtual void SankCup(bool wasFromThrow)
    {
        cupsSank++;
        totalCupsSank++;
        // Only throws count toward the success total that drives HasBonus and the rebuttal rule.
        if (wasFromThrow) { numOfShotsSuccess++; }
    }

    public virtual void LostCup()
    {
        PlayDrinkSound();
        cupsLeft--;
        if (bloodAlcoholContent < 0.24f) { bloodAlcoholContent += 0.015f; }
    }

    public virtual int GetCupsSank()
    {
        return cupsSank;
    }

    public virtual int GetCupsLeft()
    {
        return cupsLeft;
    }

    public virtual int GetNumOfCupsStackedAt(int x)
    {
        return cupStacks[x];
    }

    public virtual void StackCupAt(int x)
    {
        cupStacks[x]++;
    }

    public virtual void SetIsTurn(bool isTurn)
    {
        if (isTurn)
        {
            StartTurn();
        }
        else
        {
            EndTurn();
        }
    }

    public virtual void StartTurn()
    {
        // This side's own cup controllers are disabled for its turn and re-enabled in EndTurn.
        EnableMyCups(false);
        canThrow = true;
        isMyTurn = true;
        // The ball waits at this side's throw position, and stale input and the cursor point are
        // cleared.
        simpleBall.SetPosition(throwPosition);
        Input.ResetInputAxes();
        lastScreenPoint = new Vector2(-300, -300);
    }

    public virtual bool IsTurn()
    {
        return isMyTurn;
    }

    public virtual void EndTurn()
    {
        EnableMyCups(true);
        canThrow = false;
        isMyTurn = false;
    }

    public virtual bool CanThrow()
    {
        return canThrow;
    }

    public virtual bool ResetShotCount()
    {
        numOfShots = 0;
        numOfShotsSuccess = 0;
        return false;
    }

    public virtual void IncrementNumOfShots()
    {
        numOfShots++;
    }

    public virtual bool HasShotAll()
    {
        // Normally a turn ends after maxNumOfShots. In a rebuttal the player keeps shooting until
        // the first miss: 3 shots with 2 hits gives 3 >= 3, so the turn is done.
        return (hasHadRebuttle ? (numOfShots >= (numOfShotsSuccess + 1)) : (numOfShots >= maxNumOfShots));
    }

    public virtual void ResetCups(int numCups)
    {
        GameObject[] cupsArray = null;
        // Cups are taken in FindGameObjectsWithTag order: the first numCups are reset and the rest
        // are sunk.
        if (isOnLeftSideOfTable) { cupsArray = GameObject.FindGameObjectsWithTag("LeftSideCup"); }
        else { cupsArray = GameObject.FindGameObjectsWithTag("RightSideCup"); }
        int i = 0;
        foreach (var item in cupsArray)
        {
            CupController ctrl = item.GetComponentInChildren(typeof(CupController)) as CupController;
            if (i < numCups)
            {
                ctrl.Reset();
            }
            else
            {
                ctrl.Sink();
            }
            i++;
        }
        // Only 10, 6, 4, 3 and 2 cups get a formation. This also sets that size's rerack flag
        // without using a rerack.
        if (numCups == 10) { Rerack(GetPositionArray(10), true); }
        if (numCups == 6) { Rerack(GetPositionArray(6), true); }
        if (numCups == 4) { Rerack(GetPositionArray(4), true); }
        if (numCups == 3) { Rerack(GetPositionArray(3), true); }
        if (numCups == 2) { Rerack(GetPositionArray(2), true); }
    }

    public virtual void Rerack()
    {
        // Cups this player sank are the opponent's, so the standing count is startingCups -
        // cupsSank, and those cups are reracked; other counts do nothing.
        Rerack(startingCups - cupsSank);
    }

    public virtual void Rerack(int numCups)
    {
        if (numCups == 10) { Rerack(GetPositionArray(10), false); }
        if (numCups == 6) { Rerack(GetPositionArray(6), false); }
        if (numCups == 4) { Rerack(GetPositionArray(4), false); }
        if (numCups == 3) { Rerack(GetPositionArray(3), false); }
        if (numCups == 2) { Rerack(GetPositionArray(2), false); }
    }

    public virtual void Rerack(List<Vector3> positions, bool rerackMyCups)
    {
        int amountOfPositions = positions.Count;
        // Only a rerack of the opponent's cups (rerackMyCups false) uses one up.
        if (!rerackMyCups) { reracks--; }
        if (amountOfPositions == 2) { rerackedTwo = true; }
        else if (amountOfPositions == 3) { rerackedThree = true; }
        else if (amountOfPositions == 4) { rerackedFour = true; }
        else if (amountOfPositions == 6) { rerackedSix = true; }
        else if (amountOfPositions == 10) { rerackedTen = true; }
        else { return; }


        int index = 0;
        GameObject[] cupsArray = null;
        if (rerackMyCups)
        {
            if (isOnLeftSideOfTable) { cupsArray = GameObject.FindGameObjectsWithTag("LeftSideCup"); }
            else { cupsArray = GameObject.FindGameObjectsWithTag("RightSideCup"); }
        }
        else
        {
            if (isOnLeftSideOfTable) { cupsArray = GameObject.FindGameObjectsWithTag("RightSideCup"); }
            else { cupsArray = GameObject.FindGameObjectsWithTag("LeftSideCup"); }
        }

        // Exchange sort into ascending name order by string.Compare, so standing cups take the
        // formation slots in name order.
        for (int x = 0; x < cupsArray.Length; x++)
        {
            for (int y = 0; y < cupsArray.Length; y++)
            {
                string compare1 = cupsArray[x].name;
                string compare2 = cupsArray[y].name;
                if (string.Compare(compare2, (compare1)) < 0 && x < y)
                {
                    var temp = cupsArray[x];
                    cupsArray[x] = cupsArray[y];
                    cupsArray[y] = temp;
                }
            }
        }
        foreach (var item in cupsArray)
        {
            CupController ctrl = item.GetComponentInChildren(typeof(CupController)) as CupController;
            // Sunk cups are skipped, so the number of standing cups must not exceed the number of
            // positions.
            if (!ctrl.IsSank())
            {
                Vector3 newPos = positions[index];
                // The tables sit on the +z side. Left-side cups stay at +z and the right side's
                // are mirrored to -z, whichever player is reracking.
                if (isOnLeftSideOfTable && !rerackMyCups) { newPos.z = -newPos.z; }
                if (!isOnLeftSideOfTable)
                {
                    if (rerackMyCups) { newPos.z = -newPos.z; }
                }

                item.transform.position = newPos;
                index++;
            }
        }

    }

    public virtual void Update()
    {
        HandleSendBallPosition();

        if (swatSeconds > 0) { swatSeconds -= Time.deltaTime; }

        if (removeOpponentCupTimer > 0) { removeOpponentCupTimer -= Time.deltaTime; }
    }

    public virtual void HandleNetworkReceive(bool netIsDone, bool netIsThrown, bool netWasSwatted, bool netDidBounce, Vector3 netPosition)
    {  
        // Remote flags are always applied. The position is applied unless it is this player's turn
        // with the ball still held, so local aiming is not overwritten.
        simpleBall.SetIsDone(netIsDone);
        simpleBall.SetIsThrown(netIsThrown);
        simpleBall.SetWasSwatted(netWasSwatted);
        simpleBall.SetDidBounce(netDidBounce);
        if (!isMyTurn || simpleBall.IsThrown()) { simpleBall.SetPosition(netPosition); }
        
        
    }

    public virtual void HandleSendBallPosition()
    {
        // While aiming on this turn, the ball position is broadcast every frame until it is
        // thrown.
        if (isMyTurn && !simpleBall.IsThrown())
        {
            gameRules.GetCurrentProtocol().MessageHolding(simpleBall.GetPosition());
        }
    }

    public virtual void SendThrowBall(Vector3 force)
    {
        // Marking the ball thrown first stops the holding broadcasts from the next frame on.
        simpleBall.SetIsThrown(true);
        gameRules.GetCurrentProtocol().MessageThrowBall(gameObject.name, force, simpleBall.GetPosition(), Time.timeSinceLevelLoad);


        gameRules.SetIsProcessing(true);

    }

    public virtual void SendSwatBall(Vector3 force)
    {
        gameRules.GetCurrentProtocol().MessageSwatBall(force);
    }

    public virtual bool HasBonus()
    {
        // True with no rebuttal once successes reach bonusAfterShots; with bonusAfterShots 2, two
        // hits are enough.
        return (!hasHadRebuttle && !(numOfShotsSuccess < bonusAfterShots));
    }

    public virtual string GetName()
    {
        return myName;
    }

    public virtual void SetName(string newName)
    {
        myName = newName;
    }

    public virtual void SetIsHuman(bool human)
    {
        isHuman = human;
    }

    public virtual bool IsHuman()
    {
        return isHuman;
    }

    public virtual void SetReracks(int numReracks)
    {
        reracks = numReracks;
    }

    public virtual int GetReracks()
    {
        return reracks;
    }

    public virtual bool CanRerack()
    {
        if (reracks <= 0)
        {
            return false;
        }
        // Reracking is only allowed on this player's turn, before the ball is thrown.
        if (!isMyTurn || simpleBall.IsThrown())
        {
            return false;
        }
        int cupsStanding = startingCups - cupsSank;
        // The standing count must be a formation size not yet used and not the starting size. For
        // a start of 10 with 4 sunk, 6 stand, which allows one rerack.
        return (cupsStanding == 10 && !rerackedTen && startingCups != 10) || (cupsStanding == 6 && !rerackedSix && startingCups != 6) || (cupsStanding == 4 && !rerackedFour && startingCups != 4) || (cupsStanding == 3 && !rerackedThree && startingCups != 3) || (cupsStanding == 2 && !rerackedTwo && startingCups != 2);
    }

    public virtual bool IgnoreInput()
    {
        isInputEnabled = false;
        return false;
    }

    public virtual bool EnableInput()
    {
        isInputEnabled = true;
        return false;
    }

    public virtual float GetRemoveOpponentCupTimer()
    {
        return removeOpponentCupTimer;
    }

    public virtual void EnableMyCups(bool use)
    {
        GameObject[] cupsArray = null;
        if (isOnLeftSideOfTable) { cupsArray = GameObject.FindGameObjectsWithTag("LeftSideCup"); }
        else { cupsArray = GameObject.FindGameObjectsWithTag("RightSideCup"); }
        
        for (int index = 0; index < cupsArray.Length; index++)
        {
            // Looks up each cup's "Beer" child by path name and toggles its CupController.
            CupController ctrl = GameObject.Find(cupsArray[index].name + "/Beer").GetComponent(typeof(CupController)) as CupController;
            ctrl.enabled = use;
        }
    }


    /// <summary>
    /// Returns triangle formations at height 1.6 with rows at increasing z; any count other than
    /// 10, 6, 4, 3 or 2 gives null.
    /// </summary>
    public virtual List<Vector3> GetPositionArray(int cups)
    {
        List<Vector3> positions = new List<Vector3>();
        if (cups == 10)
        {
            positions.Add(new Vector3(0, 1.6f, 10.2f));
            positions.Add(new Vector3(0.85f, 1.6f, 11.6f));
            positions.Add(new Vector3(-0.85f, 1.6f, 11.6f));
            positions.Add(new Vector3(1.6f, 1.6f, 13f));
            positions.Add(new Vector3(0, 1.6f, 13f));
            positions.Add(new Vector3(-1.6f, 1.6f, 13f));
            positions.Add(new Vector3(2.5f, 1.6f, 14.4f));
            positions.Add(new Vector3(0.85f, 1.6f, 14.4f));
            positions.Add(new Vector3(-0.85f, 1.6f, 14.4f));
            positions.Add(new Vector3(-2.5f, 1.6f, 14.4f));
            return positions;
        }
        else if (cups == 6)
        {
            positions.Add(new Vector3(0, 1.6f, 11.6f));
            positions.Add(new Vector3(0.85f, 1.6f, 13f));
            positions.Add(new Vector3(-0.85f, 1.6f, 13f));
            positions.Add(new Vector3(1.6f, 1.6f, 14.4f));
            positions.Add(new Vector3(0, 1.6f, 14.4f));
            positions.Add(new Vector3(-1.6f, 1.6f, 14.4f));
            return positions;
        }
        else if (cups == 4)
        {
            positions.Add(new Vector3(0, 1.6f, 11.6f));
            positions.Add(new Vector3(0.85f, 1.6f, 13f));
            positions.Add(new Vector3(-0.85f, 1.6f, 13f));
            positions.Add(new Vector3(0, 1.6f, 14.4f));
            return positions;
        }
        else if (cups == 3)
        {
            positions.Add(new Vector3(0, 1.6f, 13f));
            positions.Add(new Vector3(0.85f, 1.6f, 14.4f));
            positions.Add(new Vector3(-0.85f, 1.6f, 14.4f));
            return positions;
        }
        else if (cups == 2)
        {
            positions.Add(new Vector3(0, 1.6f, 12.9f));
            positions.Add(new Vector3(0, 1.6f, 14.4f));
            return positions;
        }
        return null;
    }

    public virtual bool PlaySound(AudioSource sound)
    {
        if (sound != null) { sound.Play(); }

        return false;
    }

    public virtual void SetBonusAfterShots(int num)
    {
        bonusAfterShots = num;
    }

    public virtual void SetIsOnLeftSideOfTable(bool onLeftSide)
    {
        isOnLeftSideOfTable = onLeftSide;
        if (isOnLeftSideOfTable)
        {
            // The left side throws from z = 15 and the right side from z = -15.
            throwPosition = new Vector3(0, 5, 15);
        }
        else
        {
            throwPosition = new Vector3(0, 5, -15);
        }
    }

    public virtual void SetMaxNumOfShots(int max)
    {
        maxNumOfShots = max;
    }

    public virtual void PlaySwatSound()
    {
    }

    public virtual void PlayDrinkSound()
    {
    }

    public virtual void ThrowBall(Vector3 pow)
    {
        // The base throw forwards the force straight to the protocol.
        SendThrowBall(pow);
    }

    public virtual void SwatBall(Vector3 pow)
    {
        SendSwatBall(pow);
    }

    public virtual void SetIsAcrossNetwork(bool acrossNetwork)
    {
        isAcrossNetwork = acrossNetwork;
    }

    public virtual bool IsAcrossNetwork()
    {
        return isAcrossNetwork;
    }


}
