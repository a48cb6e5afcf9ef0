using UnityEngine;

//the car's start, the values set when the run starts, and the time travel itself
public partial class CarExternalInput
{
	public virtual void Start ()
	{
		//sounds that are played by this car
		boemSound = GameObject.FindGameObjectWithTag("boemSound");
		thunderSound = GameObject.FindGameObjectWithTag("thunderSound");
		//the effects are used when the settings are on the full effects
		particles = PlayerPrefs.GetInt("settings") == 0;
		
		if (!police)
		{
			//the car the player chose, only that model is shown
			carNr = PlayerPrefs.GetInt("car");
			carCollection = PlayerPrefs.GetInt("collection");
			for (int i = 0; i < car.Length; i++)car[i].gameObject.SetActive(carCollection == 0 && i == carNr);
			for (int i = 0; i < car2.Length; i++)car2[i].gameObject.SetActive(carCollection == 1 && i == carNr);
			for (int i = 0; i < car3.Length; i++)car3[i].gameObject.SetActive(carCollection == 2 && i == carNr);
		}
		setUpParticles();
		checkRotation();
	}
	
	//sent by the eventManager when the run starts
	public virtual void setValues ()
	{
		gameStarted = true;
		//the time machine and the oil car get their abilities
		if (carNr == 27 && carCollection == 1)setupDelorean();
		else if (carNr == 27 && carCollection == 2)dropOil();
	}
	
	//travel through time: thunder, a flash of lightning, and wait before it can be done again
	public virtual void travelTime ()
	{
		canTravelTime = false;
		timeTravelTime = 0;
		past = !past;
		for (int i = 0; i < vonkjes.Length; i++)vonkjes[i].enableEmission = false;
		thunderSound.audio.Play();
		bliksemLight.SetActive(true);
		Invoke("bliksemOff", 0.2f);
		Invoke("resetTimeTravel", 5);
	}
}
