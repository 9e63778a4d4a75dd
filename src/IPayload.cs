/// <summary>
/// Contract for a payload: reserve, apply, revert or destroy it, and query charged and delivered
/// state.
/// </summary>
public interface IPayload 
{
	bool IsCharged
	{
		get;
	}
	
	bool IsDelivered
	{
		get;
	}
	
	void
	Reserve ();
	void
	Apply ();
	void
	Revert ();
	
	void
	Destroy ();
}
