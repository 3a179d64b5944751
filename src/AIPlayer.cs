/*
 * Drives a computer-controlled player. Each frame Update starts RunAI, which either tries to swat
 * the opponent's bounced ball or, once per turn while canThrow is set, picks a cup slot and a band
 * from powerArrayAI, adds random error scaled by difficulty and blood alcohol, waits, and throws.
 * powerArrayAI holds three equal blocks of throw vectors, one entry per standing cup in each.
 * GetPowerArrayAI rebuilds it on reset or rerack, and RemoveFromPowerArrayAI trims it after a sink
 * that SankCup records in myLastCupSank. SetAIDifficulty sets the aim jitter, and the difficulty
 * value also sets the swat chance and whether drunk error applies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AIPlayer : Player {
	/// <summary>
	/// Test switches, where -1 disables them. When both are non-negative, RunAI aims at slot 0 and
	/// testLevelB picks the band, while testLevelA forces reracks up to a given stage.
	/// </summary>
	public int testLevelA = -1;
	/// <summary>
	/// Any non-negative value also stops RunAI from removing an opponent cup.
	/// </summary>
	public int testLevelB = -1;
	/// <summary>
	/// Difficulty from 0 to 10, used as an index into the table in SetAIDifficulty. At 10, drunk
	/// error is removed and every bounced ball gets a swat attempt.
	/// </summary>
	int intelligenceAI;
	/// <summary>
	/// Three equal blocks of throw vectors. With n cups standing, block k covers indices k*n to
	/// k*n+n-1, and RemoveFromPowerArrayAI treats each block's entries as matching the standing
	/// cups sorted by name.
	/// </summary>
	List<Vector3> powerArrayAI;
	int maxReracksAI;
	/// <summary>
	/// Half-width of the integer aim jitter added to each throw axis.
	/// </summary>
	int offsetBoxAI;
	int lastShotAI;
	/// <summary>
	/// cupsSank at the last throw. A different value at the next throw means a cup sank and the
	/// array must be trimmed.
	/// </summary>
	int lastCupsSankAI;
	int rerackedAtAI;
	/// <summary>
	/// Cup passed to SankCup, consumed and cleared by RunAI.
	/// </summary>
	GameObject myLastCupSank;

	public override void Awake () {
		base.Awake();
		isHuman = false;
		// intelligenceAI is 0 by default here, which gives the widest jitter of 50 until
		// SetAIDifficulty is called again.
		SetAIDifficulty(intelligenceAI);
		powerArrayAI = GetPowerArrayAI(10);
		myName = "CPU";
		myLastCupSank = null;
	}
	
	public override void Reset (int numCups, bool newGame){
		base.Reset(numCups, newGame);
		lastShotAI = 0;
		lastCupsSankAI = 0;
		// Only these five counts have tables, so any other count leaves the previous array in
		// place.
		if (numCups == 10)
			powerArrayAI = GetPowerArrayAI(10);
		if (numCups == 6)
			powerArrayAI = GetPowerArrayAI(6);
		if (numCups == 4)
			powerArrayAI = GetPowerArrayAI(4);
		if (numCups == 3)
			powerArrayAI = GetPowerArrayAI(3);
		if (numCups == 2)
			powerArrayAI = GetPowerArrayAI(2);
	}
	
	public virtual Vector3 GetDrunkAccuracy () {
		Vector3 drunkVect;
		if (intelligenceAI == 10)
			drunkVect = new Vector3(0, 0, 0);
		else {
			float drunkRange = bloodAlcoholContent;
			// The spread is (BAC * 30) squared, so error grows quadratically. A BAC of 0.1 gives 3
			// squared = 9, and each axis then moves between -4.5 and 4.5.
			drunkRange = drunkRange * 3 * 10 * (drunkRange * 3 * 10);
			float x = Random.Range(0, drunkRange) - drunkRange * 0.5f;
			float y = Random.Range(0, drunkRange) - drunkRange * 0.5f;
			float z = Random.Range(0, drunkRange) - drunkRange * 0.5f;
			drunkVect = new Vector3(x, y, z);
		}
		return drunkVect;
	}
	
	public virtual void SetAIDifficulty (int hardness) {
		intelligenceAI = hardness;

		// The index is the difficulty, so it must be 0 to 10. Each step lowers the jitter by 5,
		// and 9 and 10 both remove it.
		int[] boxOffAI = new int[]{50, 45, 40, 35, 30, 25, 20, 15, 10, 0, 0};
		offsetBoxAI = boxOffAI[intelligenceAI];
	}
	
	public virtual void RemoveFromPowerArrayAI (GameObject cupRemoveObj) {
		if (cupRemoveObj == null)
			return;
		
		// The passed object is a child of the tagged cup, so the parent carries the tag and name
		// used below.
		cupRemoveObj = cupRemoveObj.transform.parent.gameObject;
		GameObject[] cups = null;
		if (cupRemoveObj.tag == "RightSideCup")
			cups = GameObject.FindGameObjectsWithTag("RightSideCup");
		else if (cupRemoveObj.tag == "LeftSideCup")
			cups = GameObject.FindGameObjectsWithTag("LeftSideCup");

		// Orders the cups by name ascending: any later cup whose name sorts before the one at pass
		// is swapped into pass.
		for (int pass = 0; pass < cups.Length; pass++) {
			for(int counter = 0; counter < cups.Length; counter++) {
			string value = cups[pass].name;
			string value2 = cups[counter].name;
				int result = string.Compare(value2, value);
				if (result < 0 && (pass < counter)) {
					GameObject temp = cups[pass];
					cups[pass] = cups[counter];
					cups[counter] = temp;
				}
			}
		}
		// Counts standing cups that sort before the removed one. The loop stops at the removed
		// cup, which is already sunk, so the count is that cup's slot within each block.
		int numStandingBefore = 0;
		for (int index = 0; index < cups.Length; index++) {
			GameObject cup = cups[index];
			CupController cont = cup.GetComponentInChildren(typeof(CupController)) as CupController;
			if (!cont.IsSank()) 
					numStandingBefore += 1;
			else if (cup.name == cupRemoveObj.name)
					break;
		}
		// startingCups - cupsSank + 1 is the block size before this removal, since cupsSank
		// already counts the cup. With 10 cups, one sunk and 3 standing before it, the indices are
		// 23, 13 and 3.
		int thirdBandIndex = ((startingCups - cupsSank) + 1) * 2 + numStandingBefore;
		int secondBandIndex = (startingCups - cupsSank) + 1 + numStandingBefore;
		int firstBandIndex = numStandingBefore;
		
		// Removes the highest index first so the lower indices are not shifted by earlier
		// removals.
		powerArrayAI.RemoveAt(thirdBandIndex);
		powerArrayAI.RemoveAt(secondBandIndex);
		powerArrayAI.RemoveAt(firstBandIndex);
	}
	
	public override void Update () {
		if (isAcrossNetwork)
			return;
		
		base.Update();
		// A new coroutine starts every frame, and the swatSeconds and canThrow guards in RunAI
		// keep all but one of them from acting.
		StartCoroutine(RunAI());
	}
	
	public virtual IEnumerator RunAI () {
		Vector3 offsetBox = new Vector3();
		
		// Swat attempt while the opponent's ball has bounced and is still in play. swatSeconds is
		// set to 1 before the wait so coroutines started in later frames skip this branch.
		if ((swatSeconds <= 0.01f) && (!isMyTurn) && (simpleBall.DidBounce()) && (!simpleBall.IsDone()) ) {
			if ( simpleBall.DidBounce()) {
				int shouldSwat = Random.Range(0, 101);
				swatSeconds = 1;
				yield return new WaitForSeconds(1);
				// A roll from 0 to 100 is checked against intelligence * 6.75. At difficulty 4,
				// rolls up to 27 swat, which is 28 of 101 outcomes.
				if ((shouldSwat ) <= intelligenceAI * 0.675f * 10 || intelligenceAI == 10) {
					if (!isMyTurn && !simpleBall.IsDone()) {
						Vector3 dir = new Vector3(0, 0, -715);
						bool shouldStillSwat = false;
						if (!isOnLeftSideOfTable)
							dir.z *= -(1);
						// Swats only while the ball is within 4 units of the centre line and
						// between 7 and 15 units along z on this player's side, mirrored for the
						// right side.
						if (isOnLeftSideOfTable)
							if (Mathf.Abs(simpleBall.GetPosition().x) < 4)
								if (simpleBall.GetPosition().z > 7)
										if (simpleBall.GetPosition().z < 15)
											shouldStillSwat = true;
						if (!isOnLeftSideOfTable)
							if (Mathf.Abs(simpleBall.GetPosition().x) < 4)
								if (simpleBall.GetPosition().z < -7)
									if (simpleBall.GetPosition().z > -15)
										shouldStillSwat = true;
						if (shouldStillSwat == true) {
							PlaySwatSound();
							SwatBall(dir);
						}
					}
				}
			}
			// The swat branch ends the coroutine and never goes on to throw.
			yield break;
		}
		
		if (!canThrow)
			yield break;
		
		// Cleared at once so coroutines started on following frames leave here.
		canThrow = false;
		// Integer jitter from -offsetBoxAI to offsetBoxAI on each axis; an offset of 35 gives -35
		// to 35.
		offsetBox.x = Random.Range(0, (offsetBoxAI * 2) + 1) - offsetBoxAI;
		offsetBox.y = Random.Range(0, (offsetBoxAI * 2) + 1) - offsetBoxAI;
		offsetBox.z = Random.Range(0, (offsetBoxAI * 2) + 1) - offsetBoxAI;
		// Trims the array for a cup sunk since the last throw, before any index into it is chosen.
		if (lastCupsSankAI != cupsSank) {
			RemoveFromPowerArrayAI(myLastCupSank);
			myLastCupSank = null;
		}
		yield return new WaitForSeconds(1);
		// Each wait is followed by a turn check, so a turn that ends during the delay cancels the
		// throw.
		if (!isMyTurn)
			yield break;
		
		if (canRemoveOpponentCup && testLevelB < 0)
			RemoveOpponentCupAI();
		
		// Picks one of the standing cups; the band choice below moves this slot into a block.
		int aimIndex = Random.Range(0, startingCups - cupsSank);
		int bandRoll = Random.Range(0, 10);
		lastShotAI = aimIndex;
		lastCupsSankAI = cupsSank;
		
		if (testLevelA >= 0 && testLevelB >= 0) { //for testing
			aimIndex = 0;
			if (testLevelB == 1)
				bandRoll = 0;
			if (testLevelB == 2)
				bandRoll = 5;
			if (testLevelB == 3)
				bandRoll = 9;
		}
		
		// && binds tighter than ||, so either a rerack is allowed in a game not started with 10
		// cups, or test level 1 forces it. The rerack then happens only when exactly 10 cups
		// stand, and the array is rebuilt to match the new layout.
		if (CanRerack() && startingCups != 10 || (testLevelA >= 1 && !rerackedTen))	
			if ((startingCups - cupsSank) == 10) {
				powerArrayAI = GetPowerArrayAI(10);
				Rerack(GetPositionArray(10), false);
			}

		// Same rule for 6 cups, and likewise for 4, 3 and 2 below, each also requiring cupsLeft at
		// or below the target.
		if (CanRerack() && cupsLeft <= 6 && startingCups != 6 || (testLevelA >= 2 && !rerackedSix))
			if ((startingCups - cupsSank) == 6) {
				powerArrayAI = GetPowerArrayAI(6);
				Rerack(GetPositionArray(6), false);
			}
		

		if (CanRerack() && cupsLeft <= 4 && startingCups != 4 || (testLevelA >= 3 && !rerackedFour))
			if ((startingCups - cupsSank) == 4) {
				powerArrayAI = GetPowerArrayAI(4);
				Rerack(GetPositionArray(4), false);
			}


		if (CanRerack() && cupsLeft <= 3 && startingCups != 3 || (testLevelA >= 4 && !rerackedThree))
			if ((startingCups - cupsSank) == 3) {
				powerArrayAI = GetPowerArrayAI(3);
				Rerack(GetPositionArray(3), false);
			}

		if (CanRerack() && cupsLeft <= 2 && startingCups != 2 || (testLevelA >= 5 && !rerackedTwo))
			if ((startingCups - cupsSank) == 2) {
				powerArrayAI = GetPowerArrayAI(2);
				Rerack(GetPositionArray(2), false);
			}
		
		yield return new WaitForSeconds(1);
		if (!isMyTurn)
			yield break;
		
		// aimIndex picks the cup slot and bandRoll picks the band. Values 0..4 take the first band, 5..8
		// the second and 9 the third. The minus-one and minus-two terms make these indices differ
		// from the exact band offsets.
		if (bandRoll <= 4)
			aimIndex = ((startingCups - cupsSank) + 1) * 0 + aimIndex;
		else if (bandRoll >= 5 && bandRoll <= 8)
			aimIndex = ((startingCups - cupsSank) + 1) * 1 + aimIndex - 1;
		else {
			// The third block also lifts the ball 5 units before the throw. With n standing, the
			// formulas give n + aimIndex and 2n + aimIndex. For example, 10 standing, slot 3 and
			// roll 6 give 11 + 3 - 1 = 13, the fourth entry of the second block.
			aimIndex = ((startingCups - cupsSank) + 1) * 2 + aimIndex - 2;
			Vector3 vec = simpleBall.GetPosition();
			vec.y = vec.y + 5;
			simpleBall.SetPosition(vec);
		}
		
		// In test modes the index is shifted again, by the second-block or third-block formula
		// depending on cup counts and side.
		if (testLevelA > 0 || testLevelB > 0)
			if ((totalCupsSank <= 10 && startingCups == 10) ||
				(totalCupsSank <= 6 && startingCups == 6) ||
				(totalCupsSank < 8 && startingCups == 3) ||
				(totalCupsSank < 15 && startingCups == 6) ||
				(!isOnLeftSideOfTable))
				aimIndex = ((startingCups - cupsSank) + 1) * 1 + aimIndex - 1;
			else aimIndex = ((startingCups - cupsSank) + 1) * 2 + aimIndex - 2;
		
		// Out-of-range indices end the coroutine without a throw.
		if (aimIndex < 0 || aimIndex >= powerArrayAI.Count || powerArrayAI.Count == 0)
			yield break;
		
		throwPower = powerArrayAI[aimIndex];
		// The tables aim toward negative z, so a player on the right side mirrors the depth.
		if (!isOnLeftSideOfTable)
			throwPower.z = -throwPower.z;
		
		// Final power is the table vector plus jitter plus drunk error.
		throwPower = throwPower + offsetBox + GetDrunkAccuracy();
		yield return new WaitForSeconds(2);
		if (!isMyTurn)
			yield break;
		ThrowBall(throwPower);
	}
	
	/// <summary>
	/// Builds three blocks of cups entries each and returns them in this order: the middle list (y
	/// 400 to 453), the high list (y 780), then the low list (y -200). Within each block, entries
	/// go row by row, with depth growing and x mirrored around 0. Counts other than 10, 6, 4, 3 and
	/// 2 return null.
	/// </summary>
	public virtual List<Vector3> GetPowerArrayAI (int cups) {
		if(cups == 10) {
			List<Vector3> p1 = null;
			List<Vector3> p2 = null;
			List<Vector3> p3 = null;
			p1 = new List<Vector3>();
			p1.Add(new Vector3(0, 780, -380));
			p1.Add(new Vector3(15, 780, -400));
			p1.Add(new Vector3(-15, 780, -400));
			p1.Add(new Vector3(25, 780, -420));
			p1.Add(new Vector3(0, 780, -420));
			p1.Add(new Vector3(-25, 780, -420));
			p1.Add(new Vector3(38, 780, -443));
			p1.Add(new Vector3(13, 780, -443));
			p1.Add(new Vector3(-13, 780, -443));
			p1.Add(new Vector3(-38, 780, -443));
			p2 = new List<Vector3>();
			p2.Add(new Vector3(0, 400, -675));
			p2.Add(new Vector3(23, 420, -685));
			p2.Add(new Vector3(-23, 420, -685));
			p2.Add(new Vector3(39, 433, -705));
			p2.Add(new Vector3(0, 433, -705));
			p2.Add(new Vector3(-39, 433, -705));
			p2.Add(new Vector3(60, 453, -710));
			p2.Add(new Vector3(22, 453, -710));
			p2.Add(new Vector3(-22, 453, -710));
			p2.Add(new Vector3(-60, 453, -710));
			p3 = new List<Vector3>();
			p3.Add(new Vector3(0, -200, -725));
			p3.Add(new Vector3(26, -200, -748));
			p3.Add(new Vector3(-26, -200, -748));
			p3.Add(new Vector3(48, -200, -775));
			p3.Add(new Vector3(0, -200, -775));
			p3.Add(new Vector3(-48, -200, -775));
			p3.Add(new Vector3(67, -200, -798));
			p3.Add(new Vector3(26, -200, -798));
			p3.Add(new Vector3(-26, -200, -798));
			p3.Add(new Vector3(-67, -200, -798));
			p2.AddRange(p1);
			p2.AddRange(p3);
			return p2;
		}
		else if(cups == 6) {
			List<Vector3> p4 = null;
			List<Vector3> p5 = null;
			List<Vector3> p6 = null;
			p4 = new List<Vector3>();
			p4.Add(new Vector3(0, 780, -400));
			p4.Add(new Vector3(13, 780, -420));
			p4.Add(new Vector3(-13, 780, -420));
			p4.Add(new Vector3(25, 780, -443));
			p4.Add(new Vector3(0, 780, -443));
			p4.Add(new Vector3(-25, 780, -443));
			p5 = new List<Vector3>();
			p5.Add(new Vector3(0, 420, -685));
			p5.Add(new Vector3(23, 433, -705));
			p5.Add(new Vector3(-23, 433, -705));
			p5.Add(new Vector3(38, 453, -710));
			p5.Add(new Vector3(0, 453, -710));
			p5.Add(new Vector3(-38, 453, -710));
			p6 = new List<Vector3>();
			p6.Add(new Vector3(0, -200, -748));
			p6.Add(new Vector3(26, -200, -775));
			p6.Add(new Vector3(-26, -200, -775));
			p6.Add(new Vector3(44, -200, -798));
			p6.Add(new Vector3(0, -200, -798));
			p6.Add(new Vector3(-44, -200, -798));
			p5.AddRange(p4);
			p5.AddRange(p6);
			return p5;
		}
		else if(cups == 4) {
			List<Vector3> p7 = null;
			List<Vector3> p8 = null;
			List<Vector3> p9 = null;
			p7 = new List<Vector3>();
			p7.Add(new Vector3(0, 780, -400));
			p7.Add(new Vector3(13, 780, -420));
			p7.Add(new Vector3(-13, 780, -420));
			p7.Add(new Vector3(0, 780, -443));
			p8 = new List<Vector3>();
			p8.Add(new Vector3(0, 420, -685));
			p8.Add(new Vector3(23, 433, -705));
			p8.Add(new Vector3(-23, 433, -705));
			p8.Add(new Vector3(0, 453, -710));
			p9 = new List<Vector3>();
			p9.Add(new Vector3(0, -200, -748));
			p9.Add(new Vector3(26, -200, -775));
			p9.Add(new Vector3(-26, -200, -775));
			p9.Add(new Vector3(0, -200, -798));
			p8.AddRange(p7);
			p8.AddRange(p9);
			return p8;
		}
		else if(cups == 3) {
			List<Vector3> p10 = null;
			List<Vector3> p11 = null;
			List<Vector3> p12 = null;
			p10 = new List<Vector3>();
			p10.Add(new Vector3(0, 780, -420));
			p10.Add(new Vector3(13, 780, -443));
			p10.Add(new Vector3(-13, 780, -443));
			p11 = new List<Vector3>();
			p11.Add(new Vector3(0, 433, -705));
			p11.Add(new Vector3(20, 453, -710));
			p11.Add(new Vector3(-20, 453, -710));
			p12 = new List<Vector3>();
			p12.Add(new Vector3(0, -200, -775));
			p12.Add(new Vector3(26, -200, -798));
			p12.Add(new Vector3(-26, -200, -798));
			p11.AddRange(p10);
			p11.AddRange(p12);
			return p11;
		}
		else if(cups == 2) {
			List<Vector3> p13 = null;
			List<Vector3> p14 = null;
			List<Vector3> p15 = null;
			p13 = new List<Vector3>();
			p13.Add(new Vector3(0, 780, -420));
			p13.Add(new Vector3(0, 780, -443));
			p14 = new List<Vector3>();
			p14.Add(new Vector3(0, 433, -702));
			p14.Add(new Vector3(0, 453, -710));
			p15 = new List<Vector3>();
			p15.Add(new Vector3(0, -200, -775));
			p15.Add(new Vector3(0, -200, -798));
			p14.AddRange(p13);
			p14.AddRange(p15);
			return p14;
		}
		else
			return null;
	}
	
	/// <summary>
	/// Keeps the rerack count locally after the base class applies it.
	/// </summary>
	public override void SetReracks (int numReracks) {
		base.SetReracks(numReracks);
		maxReracksAI = numReracks;
	}
	
	/// <summary>
	/// Sinks the opponent cup whose name sorts last among those still standing and charges it to
	/// its owner. It also counts the cup for this player without a throw and trims this player's
	/// power array.
	/// </summary>
	public virtual void RemoveOpponentCupAI () {
		if (canRemoveOpponentCup) {
			GameObject[] oppCups = null;
			if (isOnLeftSideOfTable)
				oppCups = GameObject.FindGameObjectsWithTag("RightSideCup");
			else
				oppCups = GameObject.FindGameObjectsWithTag("LeftSideCup");
		
			for (int pass = 0; pass < oppCups.Length; pass++) {
				for(int counter = 0; counter < oppCups.Length; counter++) {
				string value = oppCups[pass].name;
				string value2 = oppCups[counter].name;
					int result = string.Compare(value2, value);
					if (result < 0 && (pass < counter)) {
						GameObject temp = oppCups[pass];
						oppCups[pass] = oppCups[counter];
						oppCups[counter] = temp;
					}
				}
			}
			// Walks from the last name backward so the standing cup that sorts last is taken.
			for (int index = (oppCups.Length - 1); index >=0 ; index--) {
				GameObject cup = oppCups[index];
				CupController cont = cup.GetComponentInChildren(typeof(CupController)) as CupController;
				if (!cont.IsSank()) {
					cont.Sink();
					GameObject realOwner = cont.GetOwnerObj();
					Player realPlayer = realOwner.GetComponent(typeof(Player)) as Player;
					realPlayer.LostCup();
					// SankCup runs before the trim so that cupsSank already includes this cup, as
					// the block-size formula there requires.
					SankCup(false);
					RemoveFromPowerArrayAI(cont.gameObject);
					break;
				}
			}
		}
		
		// Cleared whether or not a cup was found, so the removal is used only once.
		canRemoveOpponentCup = false;
	}
	
	public virtual int GetAIDifficulty () {
		return intelligenceAI;
	}
	
	/// <summary>
	/// Records the cup so the next RunAI call can remove its entries from powerArrayAI.
	/// </summary>
	public override void SankCup(bool wasFromThrow, GameObject cup) {
		SankCup (wasFromThrow);
		myLastCupSank = cup;
	}
	
	public virtual void Main () {
	}
}
