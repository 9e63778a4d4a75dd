using UnityEngine;
using System.Diagnostics.CodeAnalysis;

//Attach this to a gameobject in the levels you want to play them isolated for testing

public class ParamObjectLoader : MonoBehaviour
{
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void Start()
    {
        // Lets a level run on its own by ensuring the params object exists even without coming
        // through the menu.
        LoadLevelHelper.GetOrCreateParamObject();
    }
}
