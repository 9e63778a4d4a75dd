/*
 * A payload that does nothing, shared through one lazily created instance, whose serialized form
 * is a fixed tag. Its static Deserialize reads the tag before the first '|' and hands the whole
 * string to the matching payload type's Deserialize. Unknown tags log an error and fall back to
 * the shared empty instance.
 */
using UnityEngine;

public class EmptyPayload : IPayload{

   


    private EmptyPayload()
    {

    }

    static IPayload instance = null;

    public string Serialize()
    {
        return "EmptyPayload";
    }
    public static object Deserialize(string s)
    {
       
        // A string with no '|' yields itself as args[0], so the bare tag written by Serialize
        // still matches.
        string[] args = s.Split('|');
        switch (args[0])
        {
            case "EmptyPayload":
                return EmptyPayload.Instance;
            case "IncomePayload":
                {
                    return IncomePayload.Deserialize(s);
                }
            case "ExpensePayload":
                {
                    return ExpensePayload.Deserialize(s);
                }
            // Matching is case-sensitive, so this tag must start with a lowercase letter.
            case "smokerExpensePayload":
                {
                    return SmokerExpensePayload.Deserialize(s);
                }
            default:
                {
                    Debug.LogError("Unknown payload, returning empty payload");
                    return EmptyPayload.Instance;
                }
        }

    }

    public static IPayload Instance
    {
        get
        {
            // The instance is created on the first access, and later accesses return that same
            // object.
            if (instance == null)
            {
                instance = new EmptyPayload();
            }
            return instance;
        }
    }

    public bool IsDelivered
    {
        get
        {
            // It always reports not delivered and not charged, and Reserve, Apply, Revert and
            // Destroy below do nothing.
            return false;
        }
    }

    public bool IsCharged
    {
        get { return false; }
    }

    public void Reserve()
    {
    }

    public void Apply()
    {
    }

    public void Revert()
    {
    }

    public void Destroy()
    {
    }
}
