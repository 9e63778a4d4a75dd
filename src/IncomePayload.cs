/// <summary>
/// Gold and stones a character carries home. Apply adds them to ResourceManager once; Revert and
/// Destroy lose them. Saved as "IncomePayload|gold|stones|state".
/// </summary>
public class IncomePayload : IPayload
{
	enum PayloadState
	{
		Carried,
		Applied,
		Lost
	}

	int mGold;
	int mStones;
	PayloadState mState = PayloadState.Carried;

	public IncomePayload(int gold, int stones)
	{
		mGold = gold;
		mStones = stones;
	}

	public int Gold
	{
		get { return mGold; }
	}

	public int Stones
	{
		get { return mStones; }
	}

	public bool IsCharged
	{
		get { return mState == PayloadState.Carried && (mGold > 0 || mStones > 0); }
	}

	public bool IsDelivered
	{
		get { return mState == PayloadState.Applied; }
	}

	/// <summary>
	/// Income is not taken from anywhere, so there is nothing to reserve.
	/// </summary>
	public void Reserve()
	{
	}

	public void Apply()
	{
		if (mState == PayloadState.Carried)
		{
			mState = PayloadState.Applied;
			ResourceManager.Instance().ChangeFoodRessource(mGold);
			ResourceManager.Instance().ChangeStoneRessource(mStones);
		}
	}

	public void Revert()
	{
		if (mState == PayloadState.Carried)
		{
			mState = PayloadState.Lost;
		}
	}

	public void Destroy()
	{
		Revert();
	}

	public string Serialize()
	{
		return "IncomePayload|" + mGold + "|" + mStones + "|" + mState;
	}

	public static object Deserialize(string s)
	{
		string[] args = s.Split('|');
		IncomePayload payload = new IncomePayload((int)TypeConverter.ConvertType(args[1], typeof(int)), (int)TypeConverter.ConvertType(args[2], typeof(int)));
		payload.mState = (PayloadState)TypeConverter.ConvertType(args[3], typeof(PayloadState));
		return payload;
	}
}
