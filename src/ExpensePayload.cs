/// <summary>
/// A cost paid for an order: gold, stones and possibly one egg. Making it reserves the cost (takes
/// it from ResourceManager), Apply keeps it spent, Revert gives it back, and Destroy drops it with
/// no effect. Saved as "ExpensePayload|gold|stones|egg|state".
/// </summary>
public class ExpensePayload : IPayload
{
	protected enum PayloadState
	{
		New,
		Reserved,
		Applied,
		Reverted,
		Destroyed
	}

	protected int mGold;
	protected int mStones;
	protected EggType mEggType;
	protected PayloadState mState = PayloadState.New;

	public ExpensePayload(int gold, int stones) : this(gold, stones, EggType.None)
	{
	}

	public ExpensePayload(int gold, int stones, EggType eggType)
	{
		mGold = gold;
		mStones = stones;
		mEggType = eggType;
		Reserve();
	}

	/// <summary>
	/// For subclasses that must set their own fields before reserving.
	/// </summary>
	protected ExpensePayload()
	{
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
		get { return mState == PayloadState.Reserved && (mGold > 0 || mStones > 0 || mEggType != EggType.None); }
	}

	public bool IsDelivered
	{
		get { return mState == PayloadState.Applied; }
	}

	public void Reserve()
	{
		if (mState == PayloadState.New)
		{
			mState = PayloadState.Reserved;
			Change(-1);
		}
	}

	public void Apply()
	{
		if (mState == PayloadState.Reserved)
		{
			mState = PayloadState.Applied;
		}
	}

	public void Revert()
	{
		if (mState == PayloadState.Reserved)
		{
			mState = PayloadState.Reverted;
			Change(1);
		}
	}

	public void Destroy()
	{
		mState = PayloadState.Destroyed;
	}

	/// <summary>
	/// Takes the cost from the stock (sign -1) or gives it back (sign 1).
	/// </summary>
	protected virtual void Change(int sign)
	{
		ResourceManager.Instance().ChangeFoodRessource(sign * mGold);
		ResourceManager.Instance().ChangeStoneRessource(sign * mStones);
		if (mEggType != EggType.None)
		{
			ResourceManager.Instance().ChangeEggTypeCount(mEggType, sign);
		}
	}

	public virtual string Serialize()
	{
		return "ExpensePayload|" + mGold + "|" + mStones + "|" + mEggType + "|" + mState;
	}

	/// <summary>
	/// Gives back the saved payload as it was; the saved resources already count its reservation.
	/// </summary>
	public static object Deserialize(string s)
	{
		ExpensePayload payload = new ExpensePayload();
		payload.Restore(s.Split('|'));
		return payload;
	}

	protected void Restore(string[] args)
	{
		mGold = (int)TypeConverter.ConvertType(args[1], typeof(int));
		mStones = (int)TypeConverter.ConvertType(args[2], typeof(int));
		mEggType = (EggType)TypeConverter.ConvertType(args[3], typeof(EggType));
		mState = (PayloadState)TypeConverter.ConvertType(args[4], typeof(PayloadState));
	}
}
