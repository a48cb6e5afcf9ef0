/*
 * Reads the slider value and, at 13 or above, stores "canCollectPi" as 1, then marks the choice as
 * made, hides the canvas, shows the boot GUI and loads "bootScene".
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadSceneToMain : MonoBehaviour 
{
	public Slider sliderObject; // Slider
	public GameObject canvasToDisable; // Canvas

	public GameObject smashyGUI;

	public void confirmButton()
	{
		if (sliderObject.value < 13)
		{
			Debug.Log("Dont collect PI");

			//No PI collected
		}
		else 
		{
			Debug.Log("person is at least at an age of 13, continue as is");
			PlayerPrefs.SetInt("canCollectPi", 1);
		}

		// sceneLoader checks this flag and skips this choice on later runs.
		PlayerPrefs.SetInt("hasChosen", 1);
		//set our canvas done
		canvasToDisable.SetActive(false);

		//load our bootscene
		smashyGUI.GetComponent<bootGUI>().showGUI = true;
		Application.LoadLevel("bootScene");
	}
}
