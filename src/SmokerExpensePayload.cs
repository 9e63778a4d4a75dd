/// <summary>
/// Gold (and stones) taken out of a temple's ("smoker") bank rather than the player's stock.
/// Saved as "smokerExpensePayload|gold|stones|egg|state|smokerID".
/// </summary>
public class SmokerExpensePayload : ExpensePayload
{
	/// <summary>
	/// The temple is kept by unique id and looked up at each change, so a payload restored from a
	/// save needs no object reference.
	/// </summary>
	int mSmokerID;

	public SmokerExpensePayload(Building smoker, int gold, int stones)
	{
		mSmokerID = smoker.GetUniqueID();
		mGold = gold;
		mStones = stones;
		mEggType = EggType.None;
		Reserve();
	}

	SmokerExpensePayload()
	{
	}

	protected override void Change(int sign)
	{
		// The sign picks the direction: gold goes to the temple's bank and stones to the player's
		// shared stock.
		ChangeBank(sign * mGold);
		ResourceManager.Instance().ChangeStoneRessource(sign * mStones);
	}

	void ChangeBank(int gold)
	{
		Building smoker = BuildingManager.Instance().GetBuildingByID(mSmokerID);
		Building.BankingFunctionnality bank;
		// When the temple is gone or has no banking function, the gold part of the change is
		// dropped without notice.
		if (smoker != null && Building.BaseFunctionnality.GetThisFunctionnality(smoker.BuildingFunctionnality, out bank))
		{
			bank.CurrentSmokerGoldTotal += gold;
		}
	}

	public override string Serialize()
	{
		// Putting "smoker" before the base text gives the type tag from the format above, with the
		// id appended as the sixth field.
		return "smoker" + base.Serialize() + "|" + mSmokerID;
	}

	public static new object Deserialize(string s)
	{
		string[] args = s.Split('|');
		SmokerExpensePayload payload = new SmokerExpensePayload();
		payload.Restore(args);
		payload.mSmokerID = (int)TypeConverter.ConvertType(args[5], typeof(int));
		return payload;
	}
}
