using UnityEngine;

/// <summary>
/// The pressed look comes from moving btnChild between y 0.75 (up) and y -2.25 (down), a 3-unit
/// drop, with x and z reset to 0 each time.
/// </summary>
public class btnSelectScript : MonoBehaviour {

	//these are children of our gameobjects which represent the art of the buttons
	public Transform btnChild;

    GameObject gameManager;

    //simple list of sfx which we want to access at anytime in the game - we could also turn this into a list of prefabs, and have these prefabs play from their own user scripts, but essentially the same thing
    AudioSource btnPressSound;
    /// <summary>
    /// These sources are looked up in the scene, not owned per button, so every button plays
    /// through the same three sources.
    /// </summary>
    AudioSource btnPressErrorSound;
    AudioSource btnReleaseSound;

    /// <summary>
    /// Each of the btnPress, btnPressError and btnRelease tags must be on an object with an
    /// AudioSource in the scene, or these lookups fail before the art is set.
    /// </summary>
    void Start()
    {
        //locate the _A_GameObjECT tagged as follows - then we quickly grab the component to use elsewhere down below
        btnPressSound = GameObject.FindGameObjectWithTag("btnPress").GetComponent<AudioSource>();
        btnPressErrorSound = GameObject.FindGameObjectWithTag("btnPressError").GetComponent<AudioSource>();
        btnReleaseSound = GameObject.FindGameObjectWithTag("btnRelease").GetComponent<AudioSource>();

        //lets setup the art for the buttons
        btnChild.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0.75f, 0f); // just set the top value, make the button appear unpressed
    }

    // this function gets called when the button is selected (call this function using from our btn game object directly with the associated component <UI.EventTrigger> and <OnEvent.PointerDown> and then add the object method: <btnSelectScript.onBtnSelect>
    public void onBtnSelect()
    {
        //our press button pressed here
        btnPressSound.GetComponent<AudioSource>().Play(); // its listed on all buttons, but if you disable one, it will not play its sound effect. go set the error/unselected sound effect on those buttons

        //lets press the art for the button now
        btnChild.GetComponent<RectTransform>().localPosition = new Vector3(0f, -2.25f, 0f); // moves to the bottom of the button
    }

    // you can call this function if the button is disabled
    public void onBtnSelectError()
    {
        //our press button pressed here
        btnPressErrorSound.GetComponent<AudioSource>().Play(); // this button is disabled (error, unavailable, etc), so it plays a different sfx

        //lets press the art for the button now
        btnChild.GetComponent<RectTransform>().localPosition = new Vector3(0f, -2.25f, 0f); // moves to the bottom of the button
    }


    // this function gets called when the button is released up (call this function using from our btn game object directly with the associated component <UI.EventTrigger> and <OnEvent.PointerUp> and then add the object method: <btnSelectScript.onBtnRelease>
    public void onBtnRelease()
    {
        //our release btn pressed here (release btn pressed)
        btnReleaseSound.GetComponent<AudioSource>().Play();

        //lets release the buttons art
        btnChild.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0.75f, 0f); // just set the top value, make the button appear unpressed
    }

    // this function gets called when a disabled button is released up (call this function using from our btn game object directly with the associated component <UI.EventTrigger> and <OnEvent.PointerUp> and then add the object method: <btnSelectScript.onBtnReleaseError>
    public void onBtnReleaseError()
    {
        // currently we set the sound in the above function evoked on Error based buttons
    }
    
   
}
