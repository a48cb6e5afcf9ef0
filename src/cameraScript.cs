/*
 * Drives an orthographic camera and a full-screen fade. In the main scene, Update keeps the camera
 * at an offset from the object tagged mainCar and zooms out as it speeds up. After startGame,
 * Update also eases the offset from the begin values toward afstandX and afstandZ. OnGUI fades the
 * fadeOutTexture overlay in the direction set by BeginFade and, unless muted, links AudioListener
 * volume to the fade.
 */
using UnityEngine;

public class cameraScript : MonoBehaviour {

    public float fadeSpeed = 0.8f; 
    private int drawDepth = 1000; 
    /// <summary>
    /// alpha starts at 1 (screen covered) and fadeDir at -1, so the scene begins by fading in.
    /// </summary>
    private float alpha = 1.0f; 
    private int fadeDir = -1; 
    public Texture2D fadeOutTexture;
    
    public bool followCar = true;
    float startTime;
    float timePassed;
    bool mute;

    public float targetSize = 8.0f;
    public float zoomSpeed = 10.0f;
    bool gameStarted;

    public float afstandXbegin = -17.0f;
    public float afstandZbegin = 17.0f;
    public float afstandX;
    public float afstandZ;

    Transform mainCar;
    Transform mainCarTarget;
    public bool mainScene;

    public bool stopAdjust;

    void Start () {
        if(mainScene) {
            findGameObjects();
        }

        // Audio starts silent; OnGUI raises it as alpha drops, unless mute is set.
        AudioListener.volume = 0;

        if (PlayerPrefs.GetInt("mute") == 1) {
            mute = true;
        }
	}

    void findGameObjects() {
        mainCar = GameObject.FindGameObjectWithTag("mainCar").transform;
        mainCarTarget = GameObject.FindGameObjectWithTag("mainCarTarget").transform;
    }
	
	void Update () {
        if(mainScene) {
            if (followCar) {
                // The begin offsets are subtracted, so with the defaults the camera sits 17 units
                // along +x and 17 along -z from the car.
                transform.position = new Vector3(mainCar.position.x - afstandXbegin, transform.position.y, mainCar.position.z - afstandZbegin);
                // The zoom target grows by speed/8, so at 16 units/s the size heads for 10 with
                // the default targetSize of 8.
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, targetSize + mainCar.GetComponent<Rigidbody>().velocity.magnitude / 8, Time.deltaTime * zoomSpeed);

            } else {
                //zoom out
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, targetSize, Time.deltaTime * zoomSpeed);
            }

            //lerp rot over time if not triggered
            if (gameStarted && afstandXbegin > afstandX+0.01f) {
                // The guard checks only the X offset: both offsets stop easing once afstandXbegin
                // is within 0.01 of afstandX, and none happens if afstandX is above the begin
                // value.
                afstandXbegin = Mathf.Lerp(afstandXbegin, afstandX, Time.deltaTime / 2);
                afstandZbegin = Mathf.Lerp(afstandZbegin, afstandZ, Time.deltaTime / 2);
            }
        }
    }

    public float BeginFade (int direction) {
        fadeDir = direction; 
        return (fadeSpeed); //return the fadeSpeed variable so it is easy to time the Application.LoadLevel();
    }
    
    void OnLevelWasLoaded () {
        // A newly loaded scene fades in again.
        BeginFade (-1); 
    }

    public void stopMovement() {
        followCar = false;
    }

    public void startGame() {
        gameStarted = true;
    }

    void OnGUI () {

        // Fade in or out
        if (!stopAdjust || fadeDir == 1) {
            if(!mute) {
                AudioListener.volume = 1 - alpha;
                if(alpha <= 0.01f) {
                    stopAdjust = true;
                }
            }
        }
        alpha += fadeDir * fadeSpeed * Time.deltaTime;	
        // Clamped to 0–1 so alpha stays between fully clear and fully covered; with fadeSpeed 0.8
        // a full fade takes 1.25 s.
        alpha = Mathf.Clamp01(alpha);	
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);        
        GUI.depth = drawDepth; 
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }
}
