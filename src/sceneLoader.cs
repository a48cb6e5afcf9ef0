using UnityEngine;

/// <summary>
/// GetInt returns 0 when hasChosen was never stored, so a first run shows the age canvas.
/// </summary>
public class sceneLoader : MonoBehaviour 
{
	public GameObject canvasToDisable;
	public GameObject smashyGUI;

	// Use this for initialization
	void Start () 
	{
		//check to see if we are run the first time
		if(PlayerPrefs.GetInt("hasChosen") == 1)
		{
			// continue on to the main screen as they have chosen already.
			Application.LoadLevel("bootScene");
		}
		else 
		{
			//this is the first time running, they need to choose
			canvasToDisable.SetActive(true);

			smashyGUI.GetComponent<bootGUI>().showGUI = false;
		} 
	}

}
