/// <summary>
/// Contract for objects that are told whether networking is switched on or off.
/// </summary>
public interface ReceiveNetworkStates {
	void SetNetworkState(bool on);
}
