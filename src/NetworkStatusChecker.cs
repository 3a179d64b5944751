/*
 * Polls connectivity every checkEverySeconds and passes the result to each listed object's
 * ReceiveNetworkStates component. A check counts as online when the IP reported by Network.player
 * is anything other than 127.0.0.1. Listeners hear the first result and, after that, only changes.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Scripts/Network/NetworkStatusChecker")]
public class NetworkStatusChecker : MonoBehaviour
{
    public float checkEverySeconds = 3;

    public GameObject[] objectsThatReceiveNetworkStates;

    public virtual void Awake()
    {
        // With the timer at 3, the first check runs on the first Update whenever checkEverySeconds
        // is 3 or less.
        checkTimer = 3;
        wasNotifiedNetwork = false;

        // Both flags start true, so going offline counts as a change; wasNotifiedNetwork forces
        // the first notification either way.
        lastIsConnectedToInternet = true;
        isConnectedToInternet = true;
    }

    public virtual void Update()
    {
        checkTimer += Time.deltaTime;

        if (checkTimer < checkEverySeconds)
            return;
        checkTimer = 0;

        lastIsConnectedToInternet = isConnectedToInternet;
        isConnectedToInternet = false;

        //Check if on the web by getting IP Address
        //local iphone... tho seems buggy, so using the easy 127 village
        if (Network.player.ipAddress.ToString() != "127.0.0.1") isConnectedToInternet = true;

        //Notify UI things for the change
        if (lastIsConnectedToInternet != isConnectedToInternet || !wasNotifiedNetwork)
        {
            wasNotifiedNetwork = true;
            NotifyNetworkChange(isConnectedToInternet);
        }
    }

    //notify UIStuff of change
    public virtual void NotifyNetworkChange(bool isOn)
    {
        foreach (GameObject obj in objectsThatReceiveNetworkStates)
        {
            ReceiveNetworkStates receiveObj = obj.GetComponent(typeof(ReceiveNetworkStates)) as ReceiveNetworkStates;
            receiveObj.SetNetworkState(isOn);
        }
    }

    //internal fields
    private float checkTimer;

    private bool isConnectedToInternet;

    private bool lastIsConnectedToInternet;

    private bool wasNotifiedNetwork;

    public virtual void Main()
    {
    }
}
