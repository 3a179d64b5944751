/// <summary>
/// Contract for objects that expose a parameterless Reset method.
/// </summary>
public interface Resets {
	void Reset();
}
