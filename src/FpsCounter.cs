using UnityEngine;

public class FpsCounter : MonoBehaviour {
    int frame; // frameCount
    double frameStartTime;
    float fps;
    bool bShow;

    // Use this for initialization
    void Start () {
        frameStartTime = Time.realtimeSinceStartup;
        bShow = true;
    }
    
    // Update is called once per frame
    void Update () {
        ++frame;
        // Counts frames over a window just over one second, so fps ends up as a whole frame count
        // per window, not an exact rate; at 60 frames per second it reads about 60.
        if (Time.realtimeSinceStartup - frameStartTime > 1) {
            fps = frame;
            frame = 0;
            frameStartTime = Time.realtimeSinceStartup;
        } 
        // F1키를 누르면  FPS값을표시하거나 숨김
        if (Input.GetKeyDown(KeyCode.F1)) {
            if (bShow) { bShow = false; }
            else       { bShow = true; }
        }
    }
    
    void OnGUI() {
        if (bShow) { GUILayout.Label("" + fps.ToString("f2")); }
    }
}
