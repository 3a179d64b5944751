using System;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class MusicManager : MonoBehaviour, ReceiveGameStates
{
    public AudioSource[] menuMusic;

    public AudioSource[] gamePlayingMusic;

    public AudioSource[] gameOverMusic;

    [HideInInspector]
    public int menuMusicSetting = 0; //At Title Screen

    [HideInInspector]
    public int gamePlayingMusicSetting = 0; //at gameplay

    [HideInInspector]
    public int gameOverMusicSetting = 0; //at game over

    [HideInInspector]
    public bool shouldPlayMusic = true;

    private string gameState;

    private bool didStateChange;

    private Player player;

    public virtual void Awake()
    {
        // Forces a music pick on the first Update; with no state yet, that is menu music.
        didStateChange = true;
        shouldPlayMusic = true;
    }

    public virtual void Start()
    {
        //get global preferences
        DataController dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as
                                        DataController;
        shouldPlayMusic = dataController.GetMusicOn();
    }

    public virtual void Update()
    {
        //disable previous, this helpes cut music short at move menu
        if (didStateChange)
        {
            // Playing, Options and Paused share gameplay music; every state but GameOver otherwise
            // gets menu music.
            if(gameState == "Playing" || gameState == "Options" || gameState == "Paused")
                PlayMusic(gamePlayingMusic, gamePlayingMusicSetting);
            else if(gameState == "GameOver")
                PlayMusic(gameOverMusic, gameOverMusicSetting);
            else
                PlayMusic(menuMusic, menuMusicSetting);
        }

        // Cleared every frame, so music is chosen only once per change.
        didStateChange = false;
    }

    public virtual bool ShouldPlayMusic()
    {
        return shouldPlayMusic;
    }

    public virtual void SetGameState(string currentState, string lastState)
    {
        gameState = currentState;

        //check disable root event in case we are set to be silent
        DataController dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as
                                        DataController;
        // The stored preference is reread on every state change, replacing anything set through
        // SetUseMusic.
        shouldPlayMusic = dataController.GetMusicOn();

        didStateChange = true;
    }

    public virtual void SetUseMusic(bool use)
    {
        shouldPlayMusic = use;
        didStateChange = true;
    }

    public virtual void PlayMusic(AudioSource[] music, int setting)
    {
        // An out-of-range setting selects nothing, so every source stops and nothing plays.
        AudioSource selected = (setting >= 0 && setting < music.Length) ? music[setting] : null;

        //disable all sources (except idx to music[setting], unless it shouldn't be played then its disabled to
        for (var i = 0; i < menuMusic.Length; i++)
        {
            if (menuMusic[i] == null) continue;
            // With music off, the selected source is stopped too.
            if (menuMusic[i] != selected || !shouldPlayMusic)
                menuMusic[i].Stop();
        }

        //disable all source from gamePlayingMusic to silence
        for (var i = 0; i < gamePlayingMusic.Length; i++)
        {
            if (gamePlayingMusic[i] == null) continue;
            if (gamePlayingMusic[i] != selected || !shouldPlayMusic)
                gamePlayingMusic[i].Stop();
        }

        //disable all source from gameOverMusic to silence
        for (var i = 0; i < gameOverMusic.Length; i++)
        {
            if (gameOverMusic[i] == null) continue;
            if (gameOverMusic[i] != selected || !shouldPlayMusic)
                gameOverMusic[i].Stop();
        }

        //play the selected music (if does not exist, assume means no music)
        if (selected != null && !selected.isPlaying && shouldPlayMusic)
        {
            //disable all and play the selected music
            Debug.Log("Playing Game Over Music");
            // Only started if not already playing, so repeated calls don't restart the track.
            selected.Play();
        }
    }

    public virtual void Main()
    {
    }
}
