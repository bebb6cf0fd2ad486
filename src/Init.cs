[System.Serializable]
public class Init : UnityEngine.MonoBehaviour {
    public UnityEngine.GUIText txt;

    public void Update() {
        // Progress reaches exactly 1 only once level 1 is fully streamed, so the exact comparison
        // waits for complete download.
        float num = UnityEngine.Application.GetStreamProgressForLevel(1);
        if (num == 1) {
            UnityEngine.Application.LoadLevel(1);
        } else {
            // A progress of 0.456 shows as "46%".
            txt.text = Boo.Lang.Runtime.RuntimeServices.op_Addition((object)UnityEngine.Mathf.RoundToInt(num * 100), "%");
        }
    }

    public void Main() {
    }
}
