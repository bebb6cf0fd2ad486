/// <summary>
/// Each frame, checks how much of level 1 has streamed in, loads that level once fully streamed,
/// and otherwise shows the rounded percentage in txt.
/// </summary>
[System.Serializable]
public class Init : UnityEngine.MonoBehaviour {
    public UnityEngine.GUIText txt;

    public void Update() {
        float progress = UnityEngine.Application.GetStreamProgressForLevel(1);
        if (progress == 1) {
            UnityEngine.Application.LoadLevel(1);
        } else {
            // For example, a progress of 0.456 displays as "46%".
            txt.text = UnityEngine.Mathf.RoundToInt(progress * 100) + "%";
        }
    }

    public void Main() {
    }
}
