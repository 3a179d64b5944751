/*
 * Tracks one ball from launch until its outcome is settled, and reports that outcome through the
 * Is/Did query methods. Awake records the starting transform and rigidbody state. Reset restores
 * that state and switches off the component, gravity and the DontGoThroughThings component, so
 * Throw has to run afterwards to switch them back on and launch the ball. Collision and trigger
 * callbacks count bounces, note cup contact and detect a sink. Update, which runs only while the
 * component is enabled, ends the shot after too many bounces, three seconds stuck or fifteen
 * seconds alive. SetPhysics lets outside code overwrite the body state, but only with snapshots
 * newer than the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BallController : MonoBehaviour, Resets
{
    public MeshRenderer myMeshRenderer;

    public BallController() {
        predictions = 15;
        early = -20;
        late = 25;
    }

    /// <summary>
    /// Records the values that Reset later restores, and finds the GameRules object by name, so an
    /// object named GameRules must exist.
    /// </summary>
    public virtual void Awake()
    {	
        wasSwatted = false;
        renderForward = transform.forward;
        swappedTurns = false;
        collided = false;
        dontGoThroughThings = GetComponent(typeof(DontGoThroughThings)) as DontGoThroughThings;
        resetPosition = transform.position;
        originalRotation = transform.rotation;
        originalVelocity = rigidbody.velocity;
        originalAngularVelocity = rigidbody.angularVelocity;
        current = new List<Vector4>();
        history = new List<Vector4>();
        gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
    }

    public virtual void Start()
    {
        // The ball starts hidden. GetRenderer exposes this renderer so other code can show it.
        GetRenderer().enabled = false;
    }

    public virtual void ResetForTurn(Vector3 pos)
    {
        // Reset moves the ball back to resetPosition, so the new position has to be set after it.
        Reset();
        transform.position = pos;
    }

    public virtual void OnGUI() 
    {
    }

    /// <summary>
    /// DebugWeightedLerp does nothing until current holds at least this many points.
    /// </summary>
    private int maxCurrent = 3;
    public virtual void Reset()
    {
        wasSwatted = false;
        swappedTurns = false;
        isLob = false;
        isThrow = false;
        sank = false; 
        isThrown = false;
        tableBounces = 0;
        otherBounces = 0;
        touchedCup = false;
        collided = false;
        isDone = false;
        transform.position = resetPosition;
        transform.rotation = originalRotation;
        rigidbody.velocity = originalVelocity;
        rigidbody.angularVelocity = originalAngularVelocity;
        rigidbody.WakeUp();
        rigidbody.velocity = originalVelocity;
        rigidbody.angularVelocity = originalAngularVelocity;
        rigidbody.useGravity = false;
        secondsStuck = 0;
        secondsAlive = 0;
        // With the component disabled, Update stops running, so the stuck and alive timers and the
        // bounce limit are not checked until Throw re-enables it.
        enabled = false;
        dontGoThroughThings.enabled = false;

        current.Clear();
        history.Clear();
    }

    public virtual void OnCollisionStay(Collision hit)
    {
        // Time spent resting against a Cup adds to the stuck timer. Update sets the timer back to
        // zero whenever the ball is moving.
        if(hit.gameObject.name == "Cup")
            secondsStuck += Time.deltaTime;
    }
    
    public virtual void OnTriggerEnter(Collider hit)
    {
        CupController cupController;

        // Cups whose parent tag matches the tag given to IgnoreCupsWithTag are skipped. The Beer
        // object must have a parent.
        if(hit.gameObject.name == "Beer" 
            && hit.gameObject.transform.parent.tag != ignoreTag)
        {
            cupController = hit.gameObject.GetComponent(typeof(CupController)) as CupController;

            // A ball counts only its first sink, and a cup that already reports sunk cannot be
            // sunk again.
            if(sank == false && !cupController.IsSank())
            {
                // The extra sound plays only if the ball reached the beer without touching any Cup
                // collider first.
                if(!touchedCup)
                    Utilities.PlaySound(greatShot);

                Utilities.PlaySound(sinkInCup);
                sank = true;
                isDone = true;
                lastCupSank = hit.gameObject;

                // The ball is slowed so it settles in the cup: horizontal speed is cut to 15% and
                // vertical speed is fixed at 0.15 upward. For example, a velocity of (2, -5, 8)
                // becomes (0.3, 0.15, 1.2).
                Vector3 velocity = rigidbody.velocity;
                velocity.x = velocity.x * 0.15f;
                velocity.z = velocity.z * 0.15f;
                velocity.y = 0.15f;
                rigidbody.velocity = velocity;
                StartCoroutine(SetProcessing());
            }
        }
    }

    /// <summary>
    /// Waits two seconds after the sink before telling GameRules to start processing the shot.
    /// </summary>
    public virtual IEnumerator SetProcessing() 
    {
        yield return new WaitForSeconds(2);
        gameRules.SetIsProcessing(true);
    }

	public virtual void OnCollisionEnter(Collision hit)
	{
        // The sound is chosen by the name of the object hit, and once the ball has sunk no sound
        // plays. Only Table and Floor hits count as bounces, and Beer hits are silent.
        if(hit.gameObject.name == "Table" && sank == false)
        {
            Utilities.PlaySound(bounceOffTable);
            tableBounces++;
        }
        else if(hit.gameObject.name == "Cup" && sank == false)
        {
            Utilities.PlaySound(bounceOffCup);
            touchedCup = true;
        }
        else if(hit.gameObject.name == "Floor" && sank == false)
        {
            Utilities.PlaySound(bounceOffTable);
            otherBounces++;
        }
        else if(hit.gameObject.name != "Beer" && sank == false)
            Utilities.PlaySound(bounceOffTable);

        // Table and floor bounces share one limit. With maxBounces at 3, two table hits and one
        // floor hit end the shot. This check also runs after a sink.
        if((tableBounces + otherBounces) >= maxBounces)
            isDone = true;

        collided = true;
	}

    public virtual void OnPreRender ()
    {
        // Swaps in the forward direction captured in Awake for the render and keeps the physics
        // forward. OnPostRender puts it back, so it depends on this method running first.
        realForward = transform.forward;
        transform.forward = renderForward;
    }

    public virtual void OnPostRender ()
    {
        transform.forward = realForward;
    }

    public virtual void DebugWeightedLerp()
    {
        if(current.Count < maxCurrent)
            return;
    }

    public virtual void DebugCurrent()
    {
        if(current != null && current.Count < 2)
            return;

        // Draws a line through the xyz parts of the points in current. The w component is not
        // used.
        Vector3 pos = new Vector3(current[0].x, current[0].y, current[0].z);
        Vector3 pos2;

        for(int i = 1; i < current.Count; i++)
        {
            pos2 = new Vector3(current[i].x, current[i].y, current[i].z);
            Debug.DrawLine(pos, pos2);
            pos = pos2;
        }   
    }

    private int maxRecordSwitch;
    private int recordSwitch = 0;

    private List<Vector4> history;
    private List<Vector4> current;

    private float predictions = 15;
    private float early = -20;
    private float late = 25;

    private float lastUpdateTime = 0;

    public AudioSource bounceOffTable;
    public AudioSource bounceOffCup;
    public AudioSource sinkInCup;
    public AudioSource greatShot;
    /// <summary>
    /// The limit applies to table and floor bounces together.
    /// </summary>
    public int maxBounces = 3;

    // Update is called once per frame
    public virtual void Update()
    {
        lastPosition = transform.position;

        if(isThrown)
            secondsAlive += Time.deltaTime;

        if((tableBounces + otherBounces) >= maxBounces)
        {
            // The body is put to sleep on every frame while it is over the limit. The sound plays
            // only once because isDone is set right after.
            rigidbody.Sleep();

            if(!isDone)
                Utilities.PlaySound(bounceOffTable);

            isDone = true;
        }

        // The ball counts as stopped only while every velocity component is within ±0.01. For
        // example, (0.005, -0.002, 0) counts as stopped and (0.02, 0, 0) does not.
        if(!(rigidbody.velocity.x > 0.01f) &&
            !(rigidbody.velocity.x < -0.01f) &&
            !(rigidbody.velocity.y > 0.01f) &&
            !(rigidbody.velocity.y < -0.01f) &&
            !(rigidbody.velocity.z > 0.01f) &&
            !(rigidbody.velocity.z < -0.01f) && isThrown)
            {
                secondsStuck += Time.deltaTime;
            }
        else
        {
            secondsStuck = 0;
        }

        if(secondsStuck > 3 && !isDone && isThrown)
            isDone = true;

        // After 15 seconds in play, processing starts at once instead of after the two-second
        // delay used for a sink.
        if(secondsAlive > 15 && !isDone && isThrown)
        {
            gameRules.SetIsProcessing(true);
            isDone = true;
        }
    }

    /// <summary>
    /// Adds the force with the default force mode. wasSwatted stays true until Reset or SetSwatted
    /// clears it.
    /// </summary>
    public virtual void Swat(float xForce, float yForce, float zForce)
    {
        Vector3 force = new Vector3(xForce, yForce, zForce);
        wasSwatted = true;

        gameObject.rigidbody.AddForce(force);
    }

    public virtual void Swat(Vector3 dir)
    {
        Swat(dir.x, dir.y, dir.z);
    }

    public virtual void Throw(Vector3 dir, Vector3 pos, float time)
    {
        Throw(dir.x, dir.y, dir.z, pos.x, pos.y, pos.z, time);
    }

    /// <summary>
    /// Switches the components back on before the ball moves, then places the ball and applies the
    /// force with gravity on. isLob and isThrow are cleared only by Reset, so Reset should run
    /// between throws.
    /// </summary>
    public virtual void Throw(float xForce, float yForce, float zForce, float xPos, float yPos, float zPos, float time)
    {
        Vector3 force = new Vector3();

        dontGoThroughThings.Reset();
        dontGoThroughThings.enabled = true;
        enabled = true;

        // A forward force of 650 or less is a lob. For example, 600 is a lob and 700 is a throw.
        if(zForce <= 650.0f)
            isLob = true;
        else
            isThrow = true;

        lastCupSank = null;
        secondsStuck = 0;
        secondsAlive = 0;
        rigidbody.WakeUp();
        isThrown = true;
        force.x = xForce;
        force.y = yForce;
        force.z = zForce;
        Vector3 position = transform.position;
        position.x = xPos;
        position.y = yPos;
        position.z = zPos;
        transform.position = position;
        // SetPhysics ignores snapshots timed at or before the time of this throw.
        lastUpdateTime = time;

        // The three per-axis forces add up to a single AddForce with the full vector.
        rigidbody.AddForce(Vector3.up * force.y);
        rigidbody.AddForce(Vector3.right * force.x);
        rigidbody.AddForce(Vector3.forward * force.z);
        rigidbody.useGravity = true;

        current.Clear();
        history.Clear();
    }

    public virtual void IgnoreCupsWithTag(string tag)
    {
        ignoreTag = tag;
    }

    public virtual GameObject GetLastCupSank()
    {
        return lastCupSank;
    }

    public virtual bool IsThrown()
    {
        return isThrown;
    }

    public virtual bool IsDone()
    {
        return isDone;
    }

    public virtual bool IsSank()
    {
        return sank;
    }

    /// <summary>
    /// Only table bounces count here. Floor bounces do not.
    /// </summary>
    public virtual bool DidBounce()
    {
        return (tableBounces > 0);
    }

    public virtual bool TouchedCup()
    {
        return touchedCup; 
    }

    public virtual bool IsLob()
    {
        return isLob;
    }

    public virtual bool IsThrow()
    {
        return isThrow;
    }

    public virtual bool WasSwatted() 
    {
        return wasSwatted;
    }

    public virtual void SetSwatted(bool swat)
    {
        wasSwatted = swat;
    }

    public virtual void SetPhysics(Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, float time)
    {
    // A snapshot whose time is not newer leaves rotation and velocity alone but still moves the
    // ball. For example, with lastUpdateTime at 3.2, a snapshot at 3.1 only sets the position.
    if(time > lastUpdateTime)
    {
        rigidbody.useGravity = true;
        lastUpdateTime = time;
        transform.position = position;
        transform.rotation = rotation;
        rigidbody.velocity = velocity;
        rigidbody.angularVelocity = angularVelocity;
    }
    transform.position = position;
    }

    public virtual Renderer GetRenderer()
    {
        return this.renderer;
    }

    private GameObject lastCupSank;

    private string ignoreTag;
    private bool isDone;
    private float secondsStuck;
    private float secondsAlive;
    private Vector3 resetPosition;
    private Vector3 renderForward;
    private Vector3 realForward;
    private bool collided;
    private bool swappedTurns;
    private int tableBounces;
    private int otherBounces;
    private bool touchedCup;

    private bool isThrown;
    private bool sank;
    private bool isLob;
    private bool isThrow;

    private Vector3 originalVelocity;
    private Vector3 originalAngularVelocity;
    private Quaternion originalRotation;
    private DontGoThroughThings dontGoThroughThings;
    private bool wasSwatted;
    private Vector3 lastPosition;
    private GameRules gameRules;
}
