/// <summary>
/// Holds one public flag, mRaycasting, which starts true.
/// </summary>
public class Raycaster : UnityEngine.MonoBehaviour {
        public bool mRaycasting = true;
}
