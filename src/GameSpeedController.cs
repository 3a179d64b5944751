/*
 * Sets Unity's global time scale from game-state notifications. "Splash" runs at 2.0, "Playing"
 * runs at a speed saved in PlayerPrefs under "Game Speed", and "Paused" sets 0 only when GameRules
 * reports a game that is not networked. Other states leave the time scale as it was.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameSpeedController : MonoBehaviour, ReceiveGameStates
{
    public GameSpeedController()
    {
        splashSpeed = 2.0f;
        speed = 2.0f;
    }

    public virtual void Awake()
    {
        SetGameSpeed(splashSpeed);
        if (PlayerPrefs.HasKey("Game Speed"))
            speed = PlayerPrefs.GetFloat("Game Speed");
    }

    public virtual float GetGameSpeed()
    {
        return speed;
    }

    public virtual void SetRunSpeed(float sp)
    {
        speed = sp;
        // This only stores and saves the value; Time.timeScale changes when the next "Playing"
        // state arrives.
        PlayerPrefs.SetFloat("Game Speed", speed);
    }

    public virtual void SetGameSpeed(float sp)
    {
        Time.timeScale = sp;
    }

    //event callback when singal send
    public virtual void SetGameState(string currentState, string lastState)
    {
        if (currentState == "Splash")
        {
            //main menu speed
            SetGameSpeed(splashSpeed);
        }
        else if (currentState == "Paused")
        {
            //pause
            GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
            // A networked pause leaves time running.
            if (!gameRules.IsNetworked())
                SetGameSpeed(0);
        }
        else if (currentState == "Playing")
        {
            SetGameSpeed(speed);
        }
    }

    //fields
    private float splashSpeed;

    private float speed;

    public virtual void Main()
    {
    }
}
