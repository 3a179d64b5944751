/// <summary>
/// Contract for objects that are told the current and previous game state names.
/// </summary>
public interface ReceiveGameStates {
	
	void SetGameState(string currentState, string lastState);
}
