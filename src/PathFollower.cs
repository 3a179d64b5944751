using System;
using UnityEngine;

[System.Serializable]
public class PathFollower : MonoBehaviour
{
    public PathFollower()
    {
        speed = 100;
    }

    public virtual void Awake()
    {
        // Starting time at speed pushes the first fraction far above 1: with speed 100 and
        // distance 1 it is 10000, so the first Update snaps to the node after the start and moves
        // on.
        time = 1*speed;

        distance = 1;
        angle = 1;

        //quit if no node
        if (node !=null)
        {
            transform.position = node.gameObject.transform.position;
        transform.rotation = node.gameObject.transform.rotation;
        }

        // The start node is remembered before node advances to its successor.
        startNode = node;
        if (node != null) node = node.nextNode;

        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    public virtual void Update()
    {
        //avoid dividing by zero
        if (distance == 0) distance = 1;
        // A zero-length segment uses distance 1 instead, so it still finishes after 1/speed
        // seconds.
        if (angle == 0) angle = 1;

        //sometimes animation will be controlled easier if we don't assign the rigidbody
        if (rigidbody == null)
        {
            // Segment fraction is (time / distance) * speed: at distance 10 and speed 2 a segment
            // takes 5 s. Lerp clamps the fraction, so overshoot lands on the node.
            if (node != null && node.gameObject != null)
            {
                //set position and rotation in time based.. plus i'm pretty sure this is
                //what truly Lerp does (linear interpolation between nodes seems to work better
                //for networking sync purposes also, so its almost like a bug I found and left in
                transform.position = Vector3.Lerp(startPosition, node.gameObject.transform.position, (time/distance)*speed);
                transform.rotation = Quaternion.Lerp(startRotation, node.gameObject.transform.rotation, (time/distance)*speed);

                //increment #time using frame rate
                time += Time.deltaTime;

                //set next point if found
                if ((time/distance)*speed >= 1)
                    SetNextNode(node.nextNode);
            }
        }
        else if (node != null && node.gameObject != null && Time.deltaTime > 0)
        {
            //send last frame
            Vector3 pos1 = Vector3.Lerp(startPosition, node.gameObject.transform.position, (time/distance)*speed);
            Vector3 pos2 = Vector3.Lerp(startPosition, node.gameObject.transform.position,
                                        (time + Time.deltaTime)/distance*speed);

            //alternative to position setting... use this! (this frame's step, per second)
            rigidbody.velocity = (pos2 - pos1)/Time.deltaTime;

            time += Time.deltaTime;
            if ((time/distance)*speed >= 1)
                SetNextNode(node.nextNode);
        }
        else
        {
            // The path has ended, or time stands still.
            rigidbody.velocity = Vector3.zero;
        }
    }

    //setters
    public virtual void SetNextNode(PathNodeController nd)
    {
        // The node's own teleport flag decides; a null node ends the path and stops movement.
        if (nd != null)
            SetNextNode(nd, nd.shouldTeleportToMe);
        else
            SetNextNode(nd, false);
    }

    public virtual bool SetNextNode(PathNodeController nd, bool teleport)
    {
        //reset time
        time = 0;

        //assign node if set, if not return and assume end has been made so set to nil
        if (nd != null)
        {
            node = nd;

            if (node.shouldTeleportToMe)
            {
                transform.position = node.gameObject.transform.position;
                transform.rotation = node.gameObject.transform.rotation;
            }

            // Taken after any teleport, so a teleport node gives its segment distance 0.
            startPosition = transform.position;
            startRotation = transform.rotation;

            distance = Vector3.Distance(startPosition, node.gameObject.transform.position);
            angle = Quaternion.Angle(startRotation, node.gameObject.transform.rotation);
        }
        else node = null;

        return false;
    }

    public virtual PathNodeController GetCurrentNode()
    {
        return node;
    }

    public virtual PathNodeController GetStartNode()
    {
        return startNode;
    }

    public virtual void SetSpeed(float sp)
    {
        speed = sp;
    }

    //exports
    public PathNodeController node;

    public float speed;

    //fields (don't need to export)
    private float time;

    private Vector3 startPosition;

    private Quaternion startRotation;

    private float distance;

    private float angle;

    private PathNodeController startNode;

    public virtual void Main()
    {
    }
}
