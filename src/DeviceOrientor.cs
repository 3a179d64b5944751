/*
 * Exposes four inspector toggles, one per screen orientation and each true by default; the Awake,
 * Restart, Update and Main bodies are empty.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DeviceOrientor : MonoBehaviour
{
    public bool useLandscapeLeft = true;
    public bool useLandscapeRight = true;
    public bool usePortrait = true;
    public bool usePortraitUpsideDown = true;

    public virtual void Awake()
    {
    }

    public virtual void Restart()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
