using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the last maxCurrent timestamped samples as x, y, z with seconds since level load in w, and
/// interpolates a position at any time through them.
/// </summary>
[Serializable]
public class Predictor
{
	/// <summary>
	/// These lists are only drawn by Update when they hold more than two objects.
	/// </summary>
	List<GameObject> testObjs,  testObjs2; //just for testing
	bool debug = false;
	public int maxCurrent = 3;
	/// <summary>
	/// Must be set by Reset before AddVector4 or PredictAt is called, or the list access fails.
	/// </summary>
	public List<Vector4> history; //packets waiting to move into current
	public List<Vector4> current;

	/// <summary>
	/// Counts skipped samples; with maxRecordSwitch at 1, only every second call to AddVector4 is
	/// recorded.
	/// </summary>
	public int recordSwitch = 0;
	public int maxRecordSwitch = 1;

	/// <summary>
	/// DebugPredictions draws this many steps, and early and late widen the drawn span by this many
	/// steps before and after the samples.
	/// </summary>
	public float predictions  = 15;
	public float early = -20;
	public float late = 25;
	
	public virtual void  Start (){}
	
	public virtual void  Update ()
	 {
		int a;
		
		
		if (testObjs != null && testObjs.Count > 2) 
		 {
			for (  a = 1; a < testObjs.Count; a++) 
			 {
				Debug.DrawLine( testObjs[a-1].transform.position,testObjs[a].transform.position);
			 }
		 }
		
		if (testObjs2 != null && testObjs2.Count > 2) 
		 {
			for (  a = 1; a < testObjs2.Count; a++) 
			 {
				Debug.DrawLine( testObjs2[a-1].transform.position,testObjs2[a].transform.position);
			 }
		 }
		
	 }
	
	public virtual void  Reset (){
		current = new List<Vector4>();
		history = new List<Vector4>();
	}
	
	public virtual void  AddVector4 ( Vector4 position )
	 {


		// Thins incoming samples so the curve is fitted over a longer stretch of time.
		if (recordSwitch < maxRecordSwitch) {recordSwitch++;}
		else 
		{ 
			recordSwitch = 0;
			// Every kept sample goes to history, even while it is also being used to fill current.
			history.Add(new Vector4(position.x, position.y, position.z, Time.timeSinceLevelLoad)); 
			// The first maxCurrent kept samples seed current, so those samples sit in both lists
			// and are consumed again later from history.
			if (current.Count < maxCurrent) {current.Add(new Vector4(position.x, position.y, position.z, Time.timeSinceLevelLoad));}
		}
	 }
	 
	 /// <summary>
	 /// Prediction needs a full window of maxCurrent points; fewer points give a lower-degree
	 /// curve.
	 /// </summary>
	 public virtual bool CanPredict() { return current.Count >= maxCurrent;}
	 
	 public virtual Vector3 PredictNow()
	 {
			return PredictAt( Time.timeSinceLevelLoad );
	 }
	 
	 //returns current transform predictions
	 public virtual Vector3 PredictAt( float timeCheck )
	 {
		// With a full window the curve is fitted; with one or more points the latest one is
		// returned as is; with none the result is zero.
		if (current.Count >= maxCurrent) //we have enough to predict
		{

			Vector3 predicted = PredictPositionAtTime(timeCheck, current);
			
			if (debug) {DebugPredictions();} //draws the points and the connecting lines where the prediction went
			
			//once the time passes the second packet, shift the next packet from history into current
			if(timeCheck > current[1].w && history.Count > 1)
			 {
				current.RemoveAt(0);
				current.Add(history[0]);
				history.RemoveAt(0);
			 }
			
			return predicted;
		} else if (current.Count > 0){ //if we have one packet just send it
			// The w of the Vector4 is dropped by the implicit conversion to Vector3.
			return current[current.Count-1];
		} else {
			return Vector3.zero;
		}
		
	 }

	 //where we are going
	 public virtual void  DebugPredictions (){

		List<Vector4> vectors = current; //declaritive..would have to copy:/ and it doenst change here so I think its fine

		// Example: samples spanning 1.0 to 1.3 with predictions at 15 give a step of 0.02, so
		// early at -20 puts s at 0.6 and late at 25 puts e at 1.8.
		float range = vectors[vectors.Count-1].w - vectors[0].w;
		float divBy = range / predictions;

		float s = vectors[0].w  + (early*divBy);


		float e = vectors[vectors.Count-1].w  + (late*divBy);

		float range2 = e - s;
		float divBy2 = range2 / predictions;

		int i = 1;
		Vector3 np = PredictPositionAtTime (s, vectors);
		Vector3 nextP;
		// Draws the fitted curve over the span from s to e in segments of range2 / predictions.
		for ( float endT = s + divBy2; endT < e; endT+= divBy2) 
		{
			nextP = PredictPositionAtTime(endT, vectors);
			Debug.DrawLine( np, nextP );
			np = nextP;
			i++;
		}
	 }
	 
	 /// <summary>
	 /// Builds sample sets after a delay and scales their times by 100; the sets are left local and
	 /// not stored.
	 /// </summary>
	 public virtual IEnumerator  Test ( int type ,   float wait  ){
			
			yield return new WaitForSeconds(wait);

			List<Vector4> vectors = new List<Vector4>();

			if (type == 1)
			{ //test vectors

				testObjs = new List<GameObject>();
				
				//  x   y    z   time 
				vectors.Clear();
				vectors.Add(new Vector4( -0.2351826f ,   8.836656f   ,     -20.12799f   ,      11.27513f    ));
				vectors.Add(new Vector4( -0.3008434f,    9.581803f  ,      -18.99239f  ,      11.36625f    ));
				vectors.Add(new Vector4( -0.3402399f,      9.981804f  ,        -18.31104f  ,      11.4214f     ));
				vectors.Add(new Vector4( -0.3665042f,      10.22885f    ,      -17.8568f    ,      11.4736f     ));
				vectors.Add(new Vector4( -0.4190328f,    10.67586f  ,       -16.94832f   ,       11.54661f    ));

			} else {
			//my vects
				
				testObjs2 = new List<GameObject>();
				
				//  x   y    z   time 
				vectors.Clear();
				vectors.Add(new Vector4( 0 ,   10   ,     2   ,      0    ));
				vectors.Add(new Vector4( 0.5f,    5  ,      3  ,      0.05f    ));
				vectors.Add(new Vector4( 1,      0  ,        4  ,      0.1f     ));
				vectors.Add(new Vector4( 1.5f,      2.5f    ,       5    ,      0.15f     ));
				vectors.Add(new Vector4( 2,    5  ,       6   ,       0.2f    ));
				vectors.Add(new Vector4( 2.5f,    2.5f  ,       7   ,       0.25f    ));
				vectors.Add(new Vector4( 3,    0  ,       8   ,       0.3f    ));
				vectors.Add(new Vector4( 3.5f,    1.25f  ,       9   ,       0.35f    ));
				vectors.Add(new Vector4( 4,    2.5f  ,       10   ,       0.4f    ));

			}
				
				//time fix
				for  (  int x  = 0;x < vectors.Count; x++ ) {
					vectors[x] = new Vector4(vectors[x].x, vectors[x].y, vectors[x].z, vectors[x].w * 100);
				}
			
			yield break;
	 }
	 
	 //lerps btwn using a weight, but im using time
	 public virtual Vector3 WeightedLerp (float time, List<Vector4> vectors)
	 {
	 	Vector3 total = PredictPositionAtTime (time, vectors);
	 	return new Vector3();
	 }
	 
	 //returns a massaged array by neville's algorith with time as "x"
		public virtual Vector3 PredictPositionAtTime ( float time,   List<Vector4>samples  )
		 {
			// Works on a copy so the sort below does not reorder the caller's list.
			List<Vector4>  vectors= CopyList(samples);
			List<Vector2> x = new List<Vector2> ();
			List<Vector2> y = new List<Vector2> ();
			List<Vector2> z =  new List<Vector2>();
			// Puts the sample nearest in time first; Neville's result is the same for any point
			// order, so this only affects rounding.
			vectors = SortByCloseness(time, vectors);
			
			for (int i = 0; i < vectors.Count; i++) {
				x.Add (new Vector2(vectors[i].w, vectors[i].x));
				y.Add (new Vector2(vectors[i].w, vectors[i].y));
				z.Add (new Vector2(vectors[i].w, vectors[i].z));
			}

			return new Vector3(NevillesAlgorithm(time, x), NevillesAlgorithm(time, y), NevillesAlgorithm(time, z));
		}
		
		public virtual float NevillesAlgorithm( float newX, List<Vector2> vectors ){
			return P (0, vectors.Count -1, newX, vectors);
		}
		
		/// <summary>
		/// Neville's recursion: the value at x of the polynomial through points i to i+j. The call
		/// count doubles with each extra point, and two points with equal x divide by zero.
		/// </summary>
		public virtual float P ( int i, int j, float x, List<Vector2> v)
		 {
			// A single point gives a constant polynomial, so its y is the answer.
			if (j == 0) {return v[i].y;}
			float Q; //geting rid of this would be faster but wouldnt help debugging.
			Q = (( x - v[i].x ) * P(i +1, j -1, x, v) + ( v[i+ j].x - x)*P(i, j -1, x, v)) / (v[i + j].x - v[i].x);
			return Q;

		}
		
		

		public virtual List<Vector4>  CopyList (List<Vector4> inArray ){
			List<Vector4> copy = new List<Vector4>();
			for (int i = 0; i < inArray.Count; i++) {
				copy.Add( new Vector4( inArray[i].x ,  inArray[i].y, inArray[i].z, inArray[i].w ));
			}
			return copy;
		}
		public virtual List<Vector2> CopyList( List<Vector2> inArray ){
			List<Vector2> copy = new List<Vector2>();
			for (int i = 0; i < inArray.Count; i++) {
				copy.Add( new Vector2( inArray[i].x ,  inArray[i].y ));
			}
			return copy;
		}
		
		//sorts the vector (and its time corespondings) needed for neville's algorithm
		public virtual List<Vector4> SortByCloseness ( float wTest,  List<Vector4> inArray )
		{
			Vector4  tempVect = new Vector4();
			for (int i = 0; i < inArray.Count; i++) { //we can be fancy if we want, but for = 10ish, this should work.
				//the vector corresponding to wTest will be in the first spot
				//step 1 compare every other index to the one we are on
				for (int j = 0; j < inArray.Count; j++) { 
					//compare the index of i to the index of j in reference to wTest
					//by (swap if: is wTest - vi = abs(wTest - vj) AND i is less than j i.e. dont switch with ourselves
					if (Mathf.Abs(wTest - inArray[i].w) > Mathf.Abs(wTest - inArray[j].w) && i < j)
					 {
						
						
						tempVect = inArray[i];
						inArray[i] = inArray[j];
						inArray[j] = tempVect;
					 }
				 }
			 }
			return inArray;
		}

		/// <summary>
		/// Sorts the given array in place by distance of x from xTest.
		/// </summary>
		public virtual Vector2[] SortByCloseness ( float xTest,  Vector2[] inArray)
		{
			for (int i = 0; i < inArray.Length; i++) { //we can be fancy if we want, but for = 10ish, this should work.
				//the vector corresponding to xTest will be in the first spot
				//step 1 compare every other index to the one we are on
				for (int j = 0; j < inArray.Length; j++) { 
					//compare the index of i to the index of j in reference to xTest
					//by (swap if: is xTest - vi = abs(xTest - vj) AND i is less than j i.e. dont switch with ourselves
					if (Mathf.Abs(xTest - inArray[i].x) > Mathf.Abs(xTest - inArray[j].x) && i < j){
						Vector2 tempVect = inArray[i];
						inArray[i] = inArray[j];
						inArray[j] = tempVect;
					}
				}
			}
			return inArray;
		}

		/// <summary>
		/// An empty list returns null rather than an empty string.
		/// </summary>
		public virtual string  ArrayToString ( List<Vector4> arr){
			string output = null;
			for (int i = 0; i < arr.Count; i++) {
				output += "("+ arr[i].x +"," + arr[i].y +","+ arr[i].z +","+ arr[i].w +") ";
			}
			return output;
		}

		public virtual string ArrayToString( Vector4[] arr){
			string output = null;
			for (int i = 0; i < arr.Length; i++) {
				output += "("+ arr[i].x +"," + arr[i].y +","+ arr[i].z +","+ arr[i].w +") ";
			}
			return output;
		}

		public virtual string ArrayToString( Vector2[] arr){
			string output = null;
			for (int i = 0; i < arr.Length; i++) {
				output += "("+ arr[i].x +"," + arr[i].y +") ";
			}
			return output;
		}
		
		public virtual string ArrayToString ( float[] arr){
			string output = null;
			for (int i = 0; i < arr.Length; i++) {
				output +=  arr[i] + " " ;
			}
			return output;
		}
	
	public virtual void  Main (){
		
	}
}
