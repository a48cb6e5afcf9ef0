/*
 * While showGUI is set, draws two centred boxes with empty text, styled by styleText1 and
 * styleText2 and sized from the screen height captured in Start.
 */
using UnityEngine;

public class bootGUI : MonoBehaviour {

    public GUIStyle styleText1;
    public GUIStyle styleText2;
    public bool showGUI;
    int X, Y;
    
	void Start () {
        X = Screen.width;
        Y = Screen.height;
	}

    void OnGUI () {
        if(showGUI) {
            // On 1920x1080 the first box is 360x90 at (780, 277) and the second is 270x90 at (825,
            // 360), just below it.
            GUI.Box(new Rect(X/2 - Y/6, Y/3 - Y/13, Y/3, Y/12), string.Empty, styleText1);
            GUI.Box(new Rect(X/2 - Y/8, Y/3, Y/4, Y/12), string.Empty, styleText2);
        }
    }
}
