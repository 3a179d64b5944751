/// <summary>
/// Contract for objects whose input handling can be switched on or off.
/// </summary>
public interface UsesInput {
	void SetIsInputEnabled(bool use);
}
