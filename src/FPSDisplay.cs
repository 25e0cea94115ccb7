/*
 * Shows a smoothed frame time and FPS label in debug builds and keeps it alive across scene loads.
 * In other builds it deactivates itself on Start.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {

    private float deltaTime = 0.0f;

    private void Start()
    {
        if (Debug.isDebugBuild == false)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

	void Update () {
        // Exponential moving average: each frame moves 10% toward the latest delta, e.g. an
        // average of 0.020 and a frame of 0.030 give 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

    void OnGUI()
    {
        float w = SafeAreaScreen.width, h = SafeAreaScreen.height;
        Rect safeAreaRect = SafeAreaScreen.safeArea;

        GUIStyle style = new GUIStyle();
        // The label height and font size are both 2% of the safe-area screen height.
        Rect rect = new Rect(safeAreaRect.xMin, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = Mathf.RoundToInt(h*2 / 100);
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
