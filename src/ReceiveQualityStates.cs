/// <summary>
/// Contract for objects that are given an integer quality level through SetQuality.
/// </summary>
public interface ReceiveQualityStates {
	void SetQuality(int state);
}
