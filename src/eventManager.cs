/*
 * Sets up the scene and routes input around a run. Start creates the objects tagged unibill, admob
 * and gpgs only when none exist yet, and uses a coarser physics step when the settings or battery
 * pref is 1. Escape restarts after game over, pauses during a run, and quits otherwise. The first
 * qualifying tap starts the run on the car, camera, GUI, police car and traffic manager.
 */
using UnityEngine;

public class eventManager : MonoBehaviour 
{

	public Transform unibill;
	public Transform admob;
	public Transform GPGS;
	public Transform omgevingManager;
	public Transform GUIObject;
	public Transform policeCar;
	public Transform mainCamera;
	public Transform mainCar;
	public Transform trafficManager;
	public bool gameStarted;
	int X;
	int Y;
	public GameObject promoCan;

	void Start () 
	{
		// X and Y are ints, so margins use integer division: 1080x1920 gives 154+38=192.
		X=Screen.width;
		Y=Screen.height;
		if(!GameObject.FindGameObjectWithTag("unibill")){Instantiate(unibill);}
		if(!GameObject.FindGameObjectWithTag("admob")){Instantiate(admob);}
		if(!GameObject.FindGameObjectWithTag("gpgs")){Instantiate(GPGS);}
		if(PlayerPrefs.GetInt("settings")==1 || PlayerPrefs.GetInt("battery")==1)
		{
			// A 0.03 s step is about 33 physics steps per second instead of 50.
			Time.fixedDeltaTime=0.03f;
		}
		else
		{
			Time.fixedDeltaTime=0.02f;
		}

	}	

	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{		
			if(GUIObject.GetComponent<GUIScript>().GameOver==true)
			{
				GUIObject.GetComponent<GUIScript>().loading=true;
				StartCoroutine(GUIObject.GetComponent<GUIScript>().RestartLevel());		
			}
			else if(omgevingManager.GetComponent<omgevingManager>().gameStarted==true)
			{
				GUIObject.GetComponent<GUIScript>().togglePause ();
			}
			else 
			{
				Application.Quit();
			}
		}
		if(omgevingManager.GetComponent<omgevingManager>().gameStarted==false && GUIObject.GetComponent<GUIScript>().hideGui==false)
		{
			if(Input.touchCount > 0)
			{
				for(int i=0; i<Input.touchCount; i++)
				{
					Touch touch=Input.GetTouch (i);
					// The tap must land between the side margins of X/7+Y/50 or above a bottom
					// band, so it does not count taps on the corner buttons.
					if(touch.phase == TouchPhase.Began &&
					   ((touch.position.x> X/7+Y/50  && touch.position.x<X-(X/7+Y/50))  ||
						touch.position.y> X/14+Y/50) 
						&& GUIObject.GetComponent<GUIScript>().settings==false && GUIObject.GetComponent<GUIScript>().everPlayMenu==false)
					{
						gameStarted=true;
						omgevingManager.GetComponent<omgevingManager>().gameStarted=true;
						mainCar.SendMessage("setValues");
						if(GUIObject.GetComponent<GUIScript>().start==false)
						{	
							GUIObject.GetComponent<GUIScript>().moveOut();
							GUIObject.GetComponent<GUIScript>().addSter();
						}
						mainCamera.GetComponent<cameraScript>().startGame();
						policeCar.gameObject.SetActive(true);
						// The police car starts at the main car's z plus 35.
						policeCar.position=new Vector3(policeCar.position.x,policeCar.position.y,mainCar.position.z+35f);
						trafficManager.GetComponent<trafficManager>().gameStarted=true;
						// Leaving after the first qualifying touch runs the start sequence once.
						break;
									
					}
				}
			}
		}
	}
}
