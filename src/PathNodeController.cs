/*
 * A waypoint in a linked path: nextNode points to the following node, and null ends the path.
 * shouldTeleportToMe makes PathFollower jump there, and Awake hides the renderer.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PathNodeController : MonoBehaviour
{
    public PathNodeController()
    {
    }

    public virtual void Awake()
    {
        renderer.enabled = false;
    }

    public virtual PathNodeController GetNextNode()
    {
        return nextNode;
    }

    public virtual bool ShouldTeleportToMe()
    {
        return shouldTeleportToMe;
    }

    //fields
    public PathNodeController nextNode;

    public bool shouldTeleportToMe;

    public virtual void Main()
    {
    }
}
