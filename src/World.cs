[System.Serializable]
public class World : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Static, so every script reaches one shared sea and base.
    /// </summary>
    public static UnityEngine.Transform sea;
    public static UnityEngine.Transform @base;

    public void Main() {
    }
}
