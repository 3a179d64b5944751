/*
 * Plain counters for a player's results: game and overtime totals, the last computer opponent and
 * its outcome, and attempt and success counts for each shot type. A new record starts zeroed, and
 * Init either fills it from separate values or copies another record field by field. ToString
 * prints one "name = value" line per field. A new field must be added to Reset, both Init
 * overloads and ToString to keep them in step.
 */
using UnityEngine;

[System.Serializable]
public class Record {
	//macro stats
    public int score = 0;
    public int gamesPlayed = 0;
    public int gamesWon = 0;
    
    public int overTimesPlayed = 0;
    public int overTimesWon = 0;
    
    public int lastComputerVS = 0;
    public bool lastComputerWin = false;
    
    //micro stats
    public int shots = 0;
    /// <summary>
    /// Each shot type has an attempt count and a success count; nothing here keeps successes at or
    /// below attempts.
    /// </summary>
    public int lobShots = 0;
    public int lobSuccessShots = 0;
    public int throwShots = 0;
    public int throwSuccessShots = 0;
    public int bounceShots = 0;
    public int bounceSuccessShots = 0;
    public int greatShots = 0;
    public int excellentShots = 0;
    
    /// <summary>
    /// Reset sets the same values as the field initializers, so a fresh record is all zero and
    /// false either way.
    /// </summary>
    public Record () { Reset(); }
    
    public virtual void  Reset (){
        score = 0;
        gamesPlayed = 0;
        gamesWon = 0;
        overTimesPlayed = 0;
        overTimesWon = 0;
        lastComputerVS = 0;
        lastComputerWin = false;
        shots = 0;
        lobShots = 0;
        lobSuccessShots = 0;
        throwShots = 0;
        throwSuccessShots = 0;
        bounceShots = 0;
        bounceSuccessShots = 0;
        greatShots = 0;
        excellentShots = 0;
    }
    
    /// <summary>
    /// Arguments are matched by position in declaration order, so swapping two int arguments still
    /// compiles but stores the values in the wrong counters.
    /// </summary>
    public virtual void  Init ( int score1, int gamesPlayed1, int gamesWon1, int overTimesPlayed1, int overTimesWon1, int lastComputerVS1, bool lastComputerWin1, int shots1, int lobShots1, int lobSuccessShots1, int throwShots1, int throwSuccessShots1, int bounceShots1, int bounceSuccessShots1, int greatShots1, int excellentShots1 ){
        score = score1;
        gamesPlayed = gamesPlayed1;
        gamesWon = gamesWon1;
        overTimesPlayed = overTimesPlayed1;
        overTimesWon = overTimesWon1;
        lastComputerVS = lastComputerVS1;
        lastComputerWin = lastComputerWin1;
        shots = shots1;
        lobShots = lobShots1;
        lobSuccessShots = lobSuccessShots1;
        throwShots = throwShots1;
        throwSuccessShots = throwSuccessShots1;
        bounceShots = bounceShots1;
        bounceSuccessShots = bounceSuccessShots1;
        greatShots = greatShots1;
        excellentShots = excellentShots1;
    }
    
    /// <summary>
    /// Copies values rather than keeping r, so later changes to either record do not affect the
    /// other; a null r throws on the first read, before any field changes.
    /// </summary>
    public virtual void Init ( Record r ){
        score = r.score;
        gamesPlayed = r.gamesPlayed;
        gamesWon = r.gamesWon;
        overTimesPlayed = r.overTimesPlayed;
        overTimesWon = r.overTimesWon;
        lastComputerVS = r.lastComputerVS;
        lastComputerWin = r.lastComputerWin;
        shots = r.shots;
        lobShots = r.lobShots;
        lobSuccessShots = r.lobSuccessShots;
        throwShots = r.throwShots;
        throwSuccessShots = r.throwSuccessShots;
        bounceShots = r.bounceShots;
        bounceSuccessShots = r.bounceSuccessShots;
        greatShots = r.greatShots;
        excellentShots = r.excellentShots;
    }

	/// <summary>
	/// Produces sixteen lines, each ending in a newline, for example "score = 12" followed by
	/// "gamesPlayed = 3"; the bool prints as True or False.
	/// </summary>
	public override string ToString ()
	{
		string str = string.Empty;
		str = str + "score = " + score + "\n";
		str = str + "gamesPlayed = " + gamesPlayed + "\n";
		str = str + "gamesWon = " + gamesWon + "\n";
		str = str + "overTimesPlayed = " + overTimesPlayed + "\n";
        str = str + "overTimesWon = " + overTimesWon + "\n";
        str = str + "lastComputerVS = " + lastComputerVS + "\n";
        str = str + "lastComputerWin = " + lastComputerWin + "\n";
        str = str + "shots = " + shots + "\n";
        str = str + "lobShots = " + lobShots + "\n";
        str = str + "lobSuccessShots = " + lobSuccessShots + "\n";
        str = str + "throwShots = " + throwShots + "\n";
        str = str + "throwSuccessShots = " + throwSuccessShots + "\n";
        str = str + "bounceShots = " + bounceShots + "\n";
        str = str + "bounceSuccessShots = " + bounceSuccessShots + "\n";
        str = str + "greatShots = " + greatShots + "\n";
        str = str + "excellentShots = " + excellentShots + "\n";
        return str;
	}
}
