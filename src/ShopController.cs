/// <summary>
/// Component with an empty per-frame update and no state.
/// </summary>
[System.Serializable] public class ShopController : UnityEngine.MonoBehaviour {
public virtual void Update() {}
}
