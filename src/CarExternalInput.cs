using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
//this code is in charge of all the things related to a car and the way it should behave like, turning left and right, slip when turning sharp etc.
[Serializable]
public partial class CarExternalInput : MonoBehaviour
{
	
	//car controller that receives all the driving input
	protected CarControl m_CarControl;	
	
	//whether the damage particles are used, and the particle systems for the time travel feature
	public bool particles= false; 
	public ParticleSystem[] vonkjes;

	
	
	
	private float timeTravelTime =0;
	private bool canTravelTime = false;
	private bool past = false;

	private GameObject thunderSound;
	public GameObject bliksemLight;
	public GameObject forceField;
	private bool launchedRocket= false;
	private bool rocketLaunching= false;

	
	//oil drop ability
	public Transform oilDrop;
	public AudioSource blubSound; //the sound that he makes
	private bool hasBoomed = false;
	private bool isBooming = false;
	
	//textures to be used when the car looses all the heajlth
	public Texture blackTex; //this is the texture of the car once its health is 0
	public Texture startTex; //starting texture for the police car
	
	//mehs of the police car
	public GameObject policeMesh;
	
	// all the variables for handling the health and particles of the car
	public float startHealth;
	public float carHealth;
	//these are the hit that need to happen in order to reach the constant at your base car health =  lv 1
	public int[] healthAmount;
	//car health = lv 2
	public int[] healthAmount2;
	//super tank = lv 3
	public int[] healthAmount3;
	//damage multiple for the swat, tank and jeep
	public float damageConstant; //damage caused on car when hit 
	//variabel for seeing if the car has been destroyed
	public bool carDestroyed = false;
	public ParticleSystem explosionParticles;
	//particle systems for each new wheel
	public ParticleSystem WLp;
	public ParticleSystem WRp;
	public ParticleSystem BLp;
	public ParticleSystem BRp;
	public ParticleSystem FLp;
	public ParticleSystem FRp;



	//this is the gameobject that receives the score and gameover messages
	public GameObject guiObject;

	//all the variabels for correct handling of the gameover check
	public bool GameOver = false;
	public GameObject[] policeCars;
	
	//rigidbody of the car
	public Rigidbody rb;
	public bool counting =false;
	public bool gameoverCounting =false;
	public float timer;
	public float gameoverTimer;
	public bool turnCar;
	public bool noTouch;
	
	//all the transforms for the car -----------------------------------
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;
	public Transform FR;
 	public Transform FL;
 	public Transform RR;
 	public Transform RL;
 	public bool gameStarted =false;


	

	//variabels dedicated to the player's cars:
	//transform of main camera
	public Transform mainCam;
	
	//different pick up possibilities
	public Transform[] car;
	public Transform[] car2;
	public Transform[] car3;
	
	//transforms of the meshes
	public Transform[] carMesh;
	public Transform[] car2Mesh;
	public Transform[] car3Mesh;
	
	//drive power per car
	public float[] motorPower;
	public float[] motorPower2;
	public float[] motorPower3;
	
	//sound per car
	public float[] engineSound;
	public float[] engineSound2;
	public float[] engineSound3;
	
	//attributes needed for controlling the car:
	public float brakeMultiplier = 1;
	
	//PolicePart ------------------------------------------------------
	public bool police; // is the car is police or not
	public bool canMove = false; //cant move until activated by the controller on the level
	public Transform carToFollow;
	public float maxSteer = 15;
	public AudioSource policeCarAudio; //policesiren
	//for steering
	//these are variables for how long the ray should be drawn
	public float sensorLength =5;
 	public float frontSensorStartPoint =5;
 	public float frontSensorSideDistance =1;
 	public float frontSensorAngle = 30;
 	public float sideWaySensorLenght =2;
 	public float avoidSpeed = 1;
 	private int flag ; //check if the front sensors have been trigerred
	private GameObject boemSound; //sound using at NPC head on
	public bool hekFalse = false; //dummy to be able to give player points for hitting enemy oncew
	
	//selected car variables
	public int carNr;
	public int carCollection;
	public int numberCar;
	public bool dontActivatePolice = false;
	
	public virtual void OnEnable ()
	{
		//sets the police cars off!
		if (police && !dontActivatePolice)Invoke("activatePolice",1.3f);
	}
	
	//activates the police cars so that they can move towards the player.
	public virtual void activatePolice ()
	{
		canMove = true;
		//sets the sound off
		if (policeCarAudio.enabled)policeCarAudio.Play();
	}
	public virtual void Awake ()
	{
		m_CarControl = GetComponent<CarControl>();
		
	}
	
	//setup car after the player chose the cars
	public virtual void setupDelorean ()
	{
		canTravelTime = true;
		//turns off the time travel particles, cause we are not on the time travelling gamemode
		for (int i =0;i<vonkjes.Length;i++)vonkjes[i].enableEmission =false;
	
	}
	
	public virtual void dropOil ()
	{
		//log that oil is being dropped
		Debug.Log("dropping oil");
		//car makes soundplay
		blubSound.audio.Play();
		//spawns an oil drop behind the car
		Instantiate(oilDrop,transform.position+transform.forward *-2, Quaternion.identity);
		//drop the next oil after two seconds
		Invoke("dropOil",2);
	}
	
	public virtual void bliksemOff ()
	{
		//turn off the lightning light
		bliksemLight.SetActive(false);
	}
	//allow the time travel again
	public virtual void resetTimeTravel ()
	{
		canTravelTime= true;
	}
	
	//set up the particles for physical effects during the ride for both sideway movement or brakes.
	public virtual void setUpParticles ()
	{
		//turn off all the particles.
		WRp.enableEmission = false;
		WLp.enableEmission = false;
		BRp.enableEmission = false;
		BLp.enableEmission = false;
		FRp.enableEmission = false;
		FLp.enableEmission = false;
		
		//start the particle systems if the player likes particles
		if (particles)
		{
			WRp.Play();
			WLp.Play();
			BRp.Play();
			BLp.Play();
			FRp.Play();
			FLp.Play();
		}

	}
	
	//second controling phase, cause we want to switch side controll
	
	//1st collection that holds all the vehicles turning left if pushing on screen, driving forward
	public virtual void driveCollection1 ()
	{
		//gets to know how many times the screen is touches by using an forloop
		Touch[] myTouches = Input.touches;
		// Every touch writes the same car-control fields, so with several fingers the last touch
		// in the array wins for this frame.
		for (int i = 0, len = myTouches.Length;i < len;i ++)
		{
			//if we press the left side of the screen, turn left
			if (myTouches[i].position.x < Screen.width /2 && gameStarted)
			{
				
				// From speed 15 upward the steer is cut to half of the car's power instead of 0.8,
				// giving wider turns at speed.
				if (rb.velocity.magnitude >= 15)m_CarControl.steerInput = -motorPower[carNr]*0.5f;
				else m_CarControl.steerInput = -motorPower[carNr]*0.8f;
				
				// The brake is divided by brakeMultiplier and the handbrake multiplied by it. With
				// power 1 and multiplier 2, brake is 0.1 and handbrake 0.4. A multiplier of 0
				// makes the brake infinite.
				m_CarControl.brakeInput = motorPower[carNr]*0.2f * (1/brakeMultiplier);
				//sterke rem
				m_CarControl.handbrakeInput = motorPower[carNr]*0.2f * brakeMultiplier;
				
			}
			//right side of the screen, turn right
			if (myTouches[i].position.x > Screen.width / 2 && gameStarted)
			{
				//turn right
				if (rb.velocity.magnitude >= 15)m_CarControl.steerInput = motorPower[carNr]*0.5f;
				else m_CarControl.steerInput = motorPower[carNr]*0.8f;
				
				//if going to fast it will turn the steering of the car so it will have more stability to the turn, breaks
				m_CarControl.brakeInput = motorPower[carNr]*0.2f * (1/brakeMultiplier);
				//more powerfull handbrake
				m_CarControl.handbrakeInput = motorPower[carNr]*0.2f * brakeMultiplier;

		
		
			}
			
			//reverse at high aount of fingers on screen
			if (Input.touchCount >1)
			{
				// The two-finger check runs once per touch. Below speed 10 the car reverses, and
				// above it the car brakes hard with the wheels straight.
				if (rb.velocity.magnitude < 10)m_CarControl.motorInput = -1 * motorPower[carNr];
				else
				{
					m_CarControl.steerInput = 0;
					m_CarControl.brakeInput = motorPower[carNr]*0.3f * (1/brakeMultiplier);
					//more powerfull handbrake
					m_CarControl.handbrakeInput = motorPower[carNr]*0.2f * brakeMultiplier;
				}
			}
			}
	}
	
	public virtual void driveCollection2 ()
	{
		Touch[] myTouches = Input.touches;
		for (int i = 0, len = myTouches.Length;i < len;i ++)

			{
				//if we press the left side of the screen, turn left
				if (myTouches[i].position.x < Screen.width /2 && gameStarted)
				{
					//turn left
					if (rb.velocity.magnitude >= 15)m_CarControl.steerInput = -motorPower2[carNr]*0.5f;
					else m_CarControl.steerInput = -motorPower2[carNr]*0.8f;
					
					//if going to fast it will turn the steering of the car so it will have more stability to the turn, breaks
					m_CarControl.brakeInput = motorPower2[carNr]*0.2f * (1/brakeMultiplier);
					//sterke rem
					m_CarControl.handbrakeInput = motorPower2[carNr]*0.2f * brakeMultiplier;


					
				}
				
				//right side of the screen, turn right
				if (myTouches[i].position.x > Screen.width / 2 && gameStarted)
				{
					//turn right
					if (rb.velocity.magnitude >= 15)m_CarControl.steerInput = motorPower2[carNr]*0.5f;
					else m_CarControl.steerInput = motorPower2[carNr]*0.8f;
					
					//if going to fast it will turn the steering of the car so it will have more stability to the turn, breaks
					m_CarControl.brakeInput = motorPower2[carNr]*0.2f * (1/brakeMultiplier);
					//sterke rem
					m_CarControl.handbrakeInput = motorPower2[carNr]*0.2f * brakeMultiplier;

			
			
				}
				
				//reverse at high aount of fingers on screen
				if (Input.touchCount >1)
				{
					// Collection 2 reverses at twice its power, collection 1 at once and
					// collection 3 at 1.5 times.
					if (rb.velocity.magnitude < 10)m_CarControl.motorInput = -2 * motorPower2[carNr];
					else
				{
					m_CarControl.steerInput = 0;
					m_CarControl.brakeInput = motorPower2[carNr]*0.3f * (1/brakeMultiplier);
					//sterke rem
					m_CarControl.handbrakeInput = motorPower2[carNr]*0.2f * brakeMultiplier;
				}
				}
			}
	}

	
	public virtual void driveCollection3 ()
	{
		Touch[] myTouches = Input.touches;
		for (int i = 0, len = myTouches.Length;i < len;i ++)

			{
				//if we press the left side of the screen, turn left
				if (myTouches[i].position.x < Screen.width /2 && gameStarted)
				{
					//turn left
					if (rb.velocity.magnitude >= 15)m_CarControl.steerInput = -motorPower3[carNr]*0.5f;
					else m_CarControl.steerInput = -motorPower3[carNr]*0.8f;
					
					//if going to fast it will turn the steering of the car so it will have more stability to the turn, breaks
					m_CarControl.brakeInput = motorPower3[carNr]*0.2f * (1/brakeMultiplier);
					//sterke rem
					m_CarControl.handbrakeInput = motorPower3[carNr]*0.2f * brakeMultiplier;

				
				}
				
				//right side of the screen, turn right
				if (myTouches[i].position.x > Screen.width / 2 && gameStarted)
				{
					//turn right
					if (rb.velocity.magnitude >= 15)m_CarControl.steerInput = motorPower3[carNr]*0.5f;
					else m_CarControl.steerInput = motorPower3[carNr]*0.8f;
					
					//if going to fast it will turn the steering of the car so it will have more stability to the turn, breaks
					m_CarControl.brakeInput = motorPower3[carNr]*0.2f * (1/brakeMultiplier);
					//sterke rem
					m_CarControl.handbrakeInput = motorPower3[carNr]*0.2f * brakeMultiplier;


			
			
				}
				
				//reverse at high aount of fingers on screen
				if (Input.touchCount >1)
				{
					// Reverse uses 1.5 times the power of this collection's car.
					if (rb.velocity.magnitude < 10)m_CarControl.motorInput = -1.5f * motorPower3[carNr];
					else
				{
					m_CarControl.steerInput = 0;
					m_CarControl.brakeInput = motorPower3[carNr]*0.3f * (1/brakeMultiplier);
					//sterke rem
					m_CarControl.handbrakeInput = motorPower3[carNr]*0.2f * brakeMultiplier;
				}
				}
			}
	}
	
	
	//function for the way the car will move by the player of who plays it
	public virtual void driveCar ()
	{		
			//check if the game is gameOver
			if (!GameOver && !rocketLaunching && !isBooming)
		{
			//check if the car fell down or not
			if (transform.position.y >= -5)
			{
				
			// carCollection picks the array set (0, 1 or 2). Any other value leaves motorInput as
			// it was.
			if (carCollection == 0){
				// While turnCar is set, the car drives backwards at full power to free itself.
				if (!turnCar)m_CarControl.motorInput = motorPower[carNr];
				else m_CarControl.motorInput = -motorPower[carNr];
			}
			else if (carCollection ==1){
				if (!turnCar)m_CarControl.motorInput = motorPower2[carNr];
				else m_CarControl.motorInput = -motorPower2[carNr];
			}
			else if (carCollection ==2){
				if (!turnCar)m_CarControl.motorInput = motorPower3[carNr];
				else m_CarControl.motorInput = -motorPower3[carNr];
			}
			
			//fixed worldspace coordinates for go right and forward	
			m_CarControl.brakeInput = 0;
			m_CarControl.handbrakeInput = 0;
			m_CarControl.gearInput =1;
			}
			//if y is < -5 then he is gameOver anyway
			else
			{
				destroyCar();
			}
		}
		//gameOver
		else 
		{
			//car stops
			m_CarControl.motorInput = 0;
			// Game over, a rocket launch and a boom all hold the car with full brake and
			// handbrake.
			m_CarControl.gearInput = 1;
			m_CarControl.brakeInput = 1;
			m_CarControl.handbrakeInput = 1f;
		}
		
		// The touch handlers run after the forward drive values are set, so their steer and brake
		// values replace those values for this frame.
		if (carCollection ==0)driveCollection1();
		else if (carCollection ==1)driveCollection2();
		else if (carCollection ==2)driveCollection3();
		
		
		//auto turn to zero
		if (Input.touchCount == 0)
		{
			// Without touches the steer is centred first, and then a tiny nudge may override it.
			m_CarControl.steerInput =0;
			noTouch = true;
		}
		else{noTouch = false;}
		if(noTouch)
		{
			//al the checks for turning the car straight again when no key is pressed
			if (rb.gameObject.transform.eulerAngles.y < 360 && rb.gameObject.transform.eulerAngles.y > 345)m_CarControl.steerInput=0.01f; 
			else if (rb.gameObject.transform.eulerAngles.y > 0 && rb.gameObject.transform.eulerAngles.y < 15)m_CarControl.steerInput=-0.01f; 
		
			if (rb.gameObject.transform.eulerAngles.y < 90 && rb.gameObject.transform.eulerAngles.y > 75)m_CarControl.steerInput=0.01f; 
			else if (rb.gameObject.transform.eulerAngles.y > 90 && rb.gameObject.transform.eulerAngles.y < 105)m_CarControl.steerInput=-0.01f; 
		
			if (rb.gameObject.transform.eulerAngles.y < 180 && rb.gameObject.transform.eulerAngles.y > 165)m_CarControl.steerInput=0.01f; 
			else if (rb.gameObject.transform.eulerAngles.y > 180 && rb.gameObject.transform.eulerAngles.y < 195)m_CarControl.steerInput=-0.01f; 
						
			if (rb.gameObject.transform.eulerAngles.y < 270 && rb.gameObject.transform.eulerAngles.y > 255)m_CarControl.steerInput=0.01f; 
			else if (rb.gameObject.transform.eulerAngles.y > 270 && rb.gameObject.transform.eulerAngles.y < 285)m_CarControl.steerInput=-0.01f; 
			
		}
		
		if (!gameStarted)
		{
			// Before the start, only a 10 degree window around heading 0 is corrected.
			if (rb.gameObject.transform.eulerAngles.y < 360 && rb.gameObject.transform.eulerAngles.y > 350)m_CarControl.steerInput=0.01f; 
			else if (rb.gameObject.transform.eulerAngles.y > 0 && rb.gameObject.transform.eulerAngles.y < 10)m_CarControl.steerInput=-0.01f; 
		}
	
	
		
	}
	
	
	//drives a police car
	public virtual void drivePolice ()
	{
		//first checking the distance between him and the main car
		float getDistance = Vector3.Distance (transform.position,carToFollow.transform.position);
		//checks if car fell down, then can move is set to false and he will dissapear
		if (transform.position.y < -5)
		{
			canMove =false;
			gameObject.rigidbody.velocity = Vector3.zero;
			//for oprimization turned of the gameobject aswell
			gameObject.SetActive(false);
		}
		
		
		//distance the car is at
		if (getDistance <5)counting = false;
		
		//adding a checked for the destroyed car, to make it stop
		if (canMove && !carDestroyed)
		{
		// This equals 1.35 * (1 - 1.5 / distance). At 15 units it gives 1.215, at 3 units 0.675,
		// and at 1.5 units 0. Closer than that it turns negative, and a distance of 0 divides by
		// zero.
		if (!turnCar)m_CarControl.motorInput = 1.35f*((getDistance /1.5f)-1)/(getDistance /1.5f);
		else m_CarControl.motorInput = -1;
			
		//the getdistace counts the distance the police car is away from the car he is following
		//brakes at a certain distance from him
		m_CarControl.brakeInput = 1-(getDistance-1)/getDistance;
		
		m_CarControl.handbrakeInput = 0;
		
		//fixed worldspace coordinates for go right and forward	
		m_CarControl.gearInput =1;
		
		// These brake values are assigned last, so they are the ones the car controller sees this
		// frame.
		m_CarControl.brakeInput = motorPower[carNr]*0.2f;
		m_CarControl.handbrakeInput = motorPower[carNr]*0.2f;
	
		}
		//car was destroyed
		if (carDestroyed)
		{
			//cant drivce anymore
			m_CarControl.motorInput = 0;
			m_CarControl.brakeInput = 1;
		}
		// Sensors are skipped while reversing. In Update, GetSteer only runs when no sensor fired,
		// so avoidance takes priority over chasing.
		if (!turnCar)Sensors();
		
		
	}
	
	//using sensors to point out the right way for the police car(so that they will not crash)
	public virtual void Sensors ()
	{
		//finding out if one of the sensors are interupted by another car
		flag = 0;
		//map distance
		float avoidSensitivity = 0;
		//postion that the disance sensor will be placed at
		Vector3 sensorStartPos = new Vector3();
		//varible when an object is hit
		RaycastHit hit = new RaycastHit();
		
		//angle of a sensor is
		var leftAngle = Quaternion.AngleAxis( -frontSensorAngle, transform.up ) * transform.forward;
		var rightAngle = Quaternion.AngleAxis( frontSensorAngle, transform.up ) * transform.forward;
		
		//front center sensor
		sensorStartPos = transform.position;
		// All front rays start frontSensorStartPoint units ahead of the pivot, so the car's own
		// collider is not hit.
		sensorStartPos +=  transform.forward* frontSensorStartPoint;
		
 		//raycast for front sensors
		if (Physics.Raycast(sensorStartPos,transform.forward, out hit, sensorLength))
		{
			// The first centre ray counts any collider but leaves the steer unchanged. It only
			// blocks chase steering.
			flag++;
			Debug.DrawLine(sensorStartPos,hit.point, Color.white);
		}
		//in the map u wont see the sensors in the play when game is running
		
		//front, right sensor
		sensorStartPos +=transform.right * frontSensorSideDistance;
		if(Physics.Raycast(sensorStartPos,transform.forward, out hit, sensorLength))
		{
			if (hit.transform.tag == "obstacle" || hit.transform.tag == "_policeCar" || hit.transform.tag == "_armyJeep" || hit.transform.tag == "_swat" || hit.transform.tag == "_tank" || hit.transform.tag == "_trafficCar" )
			{
				flag ++;
				// A hit on the right gives a negative sensitivity, which steers left. The angled
				// ray is tried only when the straight one misses, and weighs half as much.
				avoidSensitivity -= 1.0f;
				Debug.DrawLine(sensorStartPos,hit.point, Color.white);
			}
		}
		else if (Physics.Raycast(sensorStartPos, rightAngle, out hit, sensorLength))
		{
			if (hit.transform.tag == "obstacle" || hit.transform.tag == "_policeCar" || hit.transform.tag == "_armyJeep" || hit.transform.tag == "_swat" || hit.transform.tag == "_tank" || hit.transform.tag == "_trafficCar")
			{
				flag ++;
				avoidSensitivity -= 0.5f;
				Debug.DrawLine(sensorStartPos,hit.point, Color.white);
			}
		}
		

		
		//right side sensor
		if (Physics.Raycast(transform.position,transform.right, out hit, sideWaySensorLenght))
		{
			if (hit.transform.tag == "obstacle" || hit.transform.tag == "_policeCar" || hit.transform.tag == "_armyJeep" || hit.transform.tag == "_swat" || hit.transform.tag == "_tank" || hit.transform.tag == "_trafficCar")
			{
				flag ++ ;
				avoidSensitivity -= 0.5f;
				Debug.DrawLine(transform.position,hit.point, Color.white);
			}
		}
		
		
		// front left sensor	
		sensorStartPos -=transform.right * frontSensorSideDistance * 2;
		if (Physics.Raycast(sensorStartPos,transform.forward, out hit, sensorLength))
		{
			if (hit.transform.tag == "obstacle" || hit.transform.tag == "_policeCar" || hit.transform.tag == "_armyJeep" || hit.transform.tag == "_swat" || hit.transform.tag == "_tank" || hit.transform.tag == "_trafficCar")
			{
				flag++;
				// A hit on the left gives a positive sensitivity, which steers right.
				avoidSensitivity += 1.0f;
				Debug.DrawLine(sensorStartPos,hit.point, Color.white);
			}
			
		}
		else if (Physics.Raycast(sensorStartPos, leftAngle, out hit, sensorLength))
		{
			if (hit.transform.tag == "obstacle" || hit.transform.tag == "_policeCar" || hit.transform.tag == "_armyJeep" || hit.transform.tag == "_swat" || hit.transform.tag == "_tank" || hit.transform.tag == "_trafficCar")
			{
				flag ++;
				avoidSensitivity += 0.5f;
				Debug.DrawLine(sensorStartPos,hit.point, Color.white);
			}
		}
		
		//left side sensor
		if (Physics.Raycast(transform.position,-transform.right, out hit, sideWaySensorLenght))
		{
			if (hit.transform.tag == "obstacle" || hit.transform.tag == "_policeCar" || hit.transform.tag == "_armyJeep" || hit.transform.tag == "_swat" || hit.transform.tag == "_tank" || hit.transform.tag == "_trafficCar")
			{
				flag ++;
				avoidSensitivity += 0.5f;
				Debug.DrawLine(transform.position,hit.point, Color.white);
			}
		}
		
		
		// center sensor
		sensorStartPos = transform.position;
		sensorStartPos +=  transform.forward* frontSensorStartPoint;
		// The centre sensor only decides a direction when the left and right sensors cancelled out
		// or found nothing. The sign of the world-space normal x picks the side.
		if (avoidSensitivity == 0 && Physics.Raycast(sensorStartPos,transform.forward, out hit, sensorLength))
		{
			if (hit.transform.tag == "obstacle" || hit.transform.tag == "_policeCar" || hit.transform.tag == "_armyJeep" || hit.transform.tag == "_swat" || hit.transform.tag == "_tank" || hit.transform.tag == "_trafficCar")
			{
				if (hit.normal.x < 0)avoidSensitivity = -1;
				else avoidSensitivity = 1;
				Debug.DrawLine(sensorStartPos,hit.point, Color.white);
			}
		}
		//check and uspdate the flag when its changed after all the hit attempts
		if (flag != 0)AvoidSteer(avoidSensitivity);
		
		
	}
	
	//where the steer is made for all the possible steering options with a flag as input
	public virtual void AvoidSteer (float sensitivity)
	{
		// The sensitivity sums to the range -2 to 2 before the centre ray. With avoidSpeed 1, a
		// right straight hit plus a right side hit gives -1.5.
		m_CarControl.steerInput = avoidSpeed* sensitivity;

	}
	
	//custom update made by us
	public virtual void Update ()
	{
		
		if (!police)
		{
			//the main way a car will move if its controlled by a player
			driveCar();
			
			
			if (carNr ==27 && carCollection ==1)
			{
				if (rb.velocity.magnitude >23 && canTravelTime )
				{
					//turn on emission of the vonkjes
					for (int i = 0; i < vonkjes.Length; i++) {
						vonkjes[i].enableEmission=true;
				}
				
						//do the particles thing and time lock
				timeTravelTime+=Time.deltaTime;
				// The speed has to stay above 23 for more than one second of frames in a row.
				// Dropping below it resets the counter below.
				if (timeTravelTime > 1f)travelTime();
				}
				else
				{
					
					for (int i = 0; i < vonkjes.Length; i++) {
						vonkjes[i].enableEmission=false;
					}
										timeTravelTime =0;

				}
			}
		}
			else
			{
				//same as above function, but then only local for the police cars
				//follow this car
				drivePolice();
				//only sterring if the car wouldnt hit anything in the near future
				if (flag == 0)GetSteer();
			}
		
 		
 		// A car moving under 0.5 on both x and z is treated as stuck. After 0.15 seconds checkTime
 		// flips it into reverse.
 		if (Mathf.Abs(rb.velocity.x) < 0.5f && Mathf.Abs(rb.velocity.z) < 0.5f )
 		{
 			if (!counting)
 			{
 				timer = Time.time;
 				counting = true;
 			}
 			checkTime();
 		}
 		else{counting = false;}
 		
 				
 		//gameOver check
		if(!police)
		{
 		// The player counts as stopped below 3 on both x and z. Only after 1.3 seconds of this are
 		// pursuers checked for an arrest.
 		if (Mathf.Abs(rb.velocity.x) < 3 && Mathf.Abs(rb.velocity.z) < 3)
 		{
 			if (!gameoverCounting)
 			{
 				gameoverTimer = Time.time;
 				gameoverCounting = true;
 			}
 			
 			//catching it, so a wrong check right after the game started wont immediatly kil him
 			checkGameOver();
 		}
 		else{gameoverCounting = false;}
		}
 		
	}
	
	//higher the diff, the more he needs to steer
	public virtual void GetSteer ()
	{
		//finds the directions he need to go to		
		Vector3 diff = transform.InverseTransformPoint(new Vector3(carToFollow.position.x,transform.position.y,carToFollow.position.z));
		float steer = diff.x/diff.magnitude;
		if (!turnCar)m_CarControl.steerInput = steer;
		else m_CarControl.steerInput = -steer*3;
	}
	
	//controcting all the police cars made obstacles and destroying if near player
	public virtual void checkGameOver ()
	{
		//small double check to see if the gameOver hasnt happend immediate to perform a double action
 		if (Time.time - gameoverTimer > 1.3f && !GameOver)
 		{
 			//collecting all the police cars at the level
			policeCars = GameObject.FindGameObjectsWithTag("_policeCar");
			// AddArrays joins the arrays in this order: police, SWAT, jeep and tank. Every object
			// found must carry a CarExternalInput, because the cast below relies on it.
			policeCars = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject),policeCars, GameObject.FindGameObjectsWithTag("_swat"));
			policeCars = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject),policeCars, GameObject.FindGameObjectsWithTag("_armyJeep"));
			policeCars = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject),policeCars, GameObject.FindGameObjectsWithTag("_tank"));
		
			//cheking every single police car
			foreach (GameObject police in policeCars)
			{
				//if the distance between the policecar and the player is smaller than 3
				if (Vector3.Distance(gameObject.transform.position,police.transform.position) < 3 && !police.GetComponent<CarExternalInput>().carDestroyed && !GameOver)
				{
					//if the player is the bus and the rocket is not launched yet
					if (carNr ==28 && carCollection == 1 && !launchedRocket)
					{
						//check if the bus is upside down
						if (gameObject.transform.eulerAngles.z > 85 && gameObject.transform.eulerAngles.z < 275)
						{
							//normal death
							gameOver( "busted");
						}
						else
						{
							//launch the rocket
							Animator myAnim = GameObject.FindGameObjectWithTag("rocketLauncher").GetComponent<Animator>();
							myAnim.SetTrigger("launchRocket");
							// The driving lock clears after 2 seconds, but the move only counts as
							// used after 5 seconds.
							Invoke("setLaunchedTrue",5);
							rocketLaunching = true;
							Invoke("setRocketLaunchingFalse",2);
						}
					}
					else if(carNr ==28 && carCollection == 2 && !hasBoomed)
					{
						//check if the bus is upside down
						if (gameObject.transform.eulerAngles.z > 85 && gameObject.transform.eulerAngles.z < 275)
						{
							//normal death
							gameOver( "busted");
						}
						else
						{
							//start the boom animation
							Animator myAnim = GameObject.FindGameObjectWithTag("boomBus").GetComponent<Animator>();
							myAnim.SetTrigger("boomBus");
							Invoke("setBoomingTrue",5);
							isBooming = true;
							Invoke("setBoomingFalse",2);
						}
					}
					else{gameOver( "busted");}
				}
				
			}
		}
	}
	public virtual void setRocketLaunchingFalse ()
	{
		rocketLaunching = false;
	}
	
	public virtual void setLaunchedTrue ()
	{
		launchedRocket = true;
	}
	
	public virtual void setBoomingFalse ()
	{
		isBooming = false;
	}
	
	public virtual void setBoomingTrue ()
	{
		hasBoomed = true;
	}
	
	//sending gameover message to adjust the score and the level replayment screen
	public virtual void gameOver (string text)
	{
		GameOver = true;
		Debug.Log("sending gameover message");
		//depending on the situation send either busted or wasted to the score
		if (text == "busted")guiObject.SendMessage("gameOver","busted");
		else guiObject.SendMessage("gameOver","wasted");
	}
	
	//conference the cars for turning around
	public virtual void checkTime ()
	{
		// Each stall check after 0.15 seconds restarts the one-second reverse.
		if (Time.time - timer > 0.15f)
		{
			//conferecing again if hes still stopping
			turnCarAround();
		}
		
	}
	
	//make a true bool to indicate the cars don't move from their road
	public virtual void turnCarAround ()
	{
		turnCar = true;
		// Reversing lasts one second unless another stall check restarts it.
		Invoke("stopTurn",1);
	}
	
	//make the bool false to stop the code
	public virtual void stopTurn ()
	{
		turnCar = false;
	}
	
	//with this function a car gets destroyed if its driven into something
	public virtual void destroyCar ()
	{
		//only activate the function if the player hasnt been destroyed yet
		
		if (!carDestroyed)
		{
			//when its the player
			if (!police)
			{

						
					//exlode it after a delay in a seperate function to prevent the car flipping
				Invoke("explodeCar",0.5f);
				//blacken the car colour
				if (carCollection ==  0)car[carNr].gameObject.renderer.material.mainTexture = blackTex;
				else if (carCollection ==  1)car2[carNr].GetComponentInChildren<Renderer>().material.mainTexture = blackTex;
				else if (carCollection ==  2)car3[carNr].gameObject.renderer.material.mainTexture = blackTex;
				
				
				
				
				//playsound
				boemSound.audio.Play();
			}
			else
			{
				//if it's a police car
				
				//if sound is really loud around the headon collisions its listenable from further away, so the sound will slow dwon and fade to make it realistic.
				if (gameObject.active)StartCoroutine(pitchDown());
				//alter the score of the player
				guiObject.SendMessage("addScore",30);
				//mark the car as destroyed
				carDestroyed = true;
				//make black
				policeMesh.renderer.material.mainTexture = blackTex;

				//dont sends the gameover message, so the player can keep on killing the po-po!
				//exploison
				explosionParticles.Play();
				// After 5 seconds the wreck is reset and deactivated, so it can be reused.
				Invoke("destroyPolice", 5);
				
				//if the player is close enough, then sound should be playing as well
				if (Vector3.Distance(transform.position,carToFollow.transform.position) < 10)boemSound.audio.Play();

			}
			// Only the player's destruction ends the game, and only once.
			if (!GameOver && !police)
			{
				//its gameover man
				gameOver("wasted");
			}
			
		}

	}
	
	//explode the car after a delay, to prevent the car flipping
	public virtual void explodeCar ()
	{
		// Being marked destroyed here blocks destroyCar from running again for the player.
		carDestroyed = true;
		//play it again sam
		explosionParticles.Play();
	}
	
	//deacitve the cars and reset health, then readying it for use
	public virtual void destroyPolice ()
	{
		
		//reset all the vairabels and prepare for reuse in the polling system
		carDestroyed = false;
		canMove = false;
		policeMesh.renderer.material.mainTexture = startTex;
		if (policeCarAudio != null)policeCarAudio.pitch = 1;
		// Health is restored here, so a reused police car starts at full health.
		carHealth = startHealth;				
		gameObject.SetActive(false);
	}
	//used to play a soundsample with a decreasing pitch
	public virtual IEnumerator pitchDown ()
	{
		// The pitch drops by 0.1 every 0.1 seconds, so from 1 it reaches zero in about a second.
		// The loop ends once the pitch is 0 or below.
		while (policeCarAudio.pitch > 0)
		{
			policeCarAudio.pitch = policeCarAudio.pitch - 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	//checks the rotation of the car, changing the health if upsidedown
	public virtual void checkRotation ()
	{
		// Upside down costs 50 health every half second. The method reschedules itself, so once
		// started it keeps running.
		if (gameObject.transform.eulerAngles.z > 85 && gameObject.transform.eulerAngles.z < 275)carHealth -= 50;
		
		
		checkHealth();
		Invoke("checkRotation",0.5f);
	}
	
		//see if the health has been decreased and act accordingly with the particles
		public virtual void checkHealth ()
		{
		//starts checking per several health levels, checking if the player likes particles, if so, play them.
		if (particles)
		{
			//health below 10 percent
			if (carHealth/startHealth < 0.1f)
			{
				WRp.enableEmission = false;
				WLp.enableEmission = false;
				BRp.enableEmission = false;
				BLp.enableEmission = false;
				FRp.enableEmission = true;
				FLp.enableEmission = true;
			}
			//health below 25 percent
			else if (carHealth/startHealth < 0.25f)
			{
				WRp.enableEmission = false;
				WLp.enableEmission = false;
				BRp.enableEmission = true;
				BLp.enableEmission = true;
				FRp.enableEmission = false;
				FLp.enableEmission = false;
			}
			//health below 50 percent
			else if (carHealth/startHealth < 0.50f)
			{
				WRp.enableEmission = true;
				WLp.enableEmission = true;
				BRp.enableEmission = false;
				BLp.enableEmission = false;
				FRp.enableEmission = false;
				FLp.enableEmission = false;
			}
			//health still high
			else
			{
				WRp.enableEmission = false;
				WLp.enableEmission = false;
				BRp.enableEmission = false;
				BLp.enableEmission = false;
				FRp.enableEmission = false;
				FLp.enableEmission = false;
			}
		
		}
		//destroy the car once the health is gone
		if (carHealth < 0 && !carDestroyed)
			{
				destroyCar();
			}
		
		}
	
		//for catching the false hek TVC's head on collisions, call this function with invoke
		public virtual void makeFalseHek ()
		{
			hekFalse = false;
		}
	
		//for damaging the cars enz., reduce the healt of the smaller cars with the velocity times a constant value (some cars are more sturdier than others)
		public virtual void OnCollisionEnter (Collision other)
		{		
			//only if not gameover yet and the collision is hard enough
			if (!GameOver)
			if(other.relativeVelocity.magnitude > 10)
			{
				//according with the otherobjects velocity, the affect will be of.
				if (other.gameObject.tag == "_policeCar")
				{
					// hekFalse allows one score per 0.1 seconds, so the several contacts of one
					// crash score only once.
					if (!police && !hekFalse)
					{
						hekFalse = true;
						//adding some points for rear
						guiObject.SendMessage("addScore",15);
						Invoke("makeFalseHek",0.1f);
					}
					// The damage is damageConstant × factor × impact speed. For example, 2 × 0.8 ×
					// 12 gives 19.2. Tanks use factor 2, jeeps 1.2, SWAT 1, and the main car 3.
					carHealth -= damageConstant*0.8f*other.relativeVelocity.magnitude;
					checkHealth();
				}
				else if (other.gameObject.tag == "_swat")
				{
					//adding points
					if (!police && !hekFalse)
					{
						hekFalse = true;
						guiObject.SendMessage("addScore",15);
						Invoke("makeFalseHek",0.1f);
					}
					carHealth -= damageConstant*1.0f*other.relativeVelocity.magnitude;
					checkHealth();
				}
				else if (other.gameObject.tag == "_tank")
				{
					//adding points
					if (!police && !hekFalse)
					{
						hekFalse = true;
						guiObject.SendMessage("addScore",15);
						Invoke("makeFalseHek",0.1f);
					}
					carHealth -= damageConstant*2.0f*other.relativeVelocity.magnitude;
					checkHealth();
				}
				else if (other.gameObject.tag == "_armyJeep")
				{
					//adding points
					if (!police && !hekFalse)
					{
						hekFalse = true;
						guiObject.SendMessage("addScore",15);
						Invoke("makeFalseHek",0.1f);
					}
					carHealth -= damageConstant*1.2f*other.relativeVelocity.magnitude;
					checkHealth();
				}
				//obstacles only cause damage, no points
				else if (other.gameObject.tag == "obstacle")
				{
					carHealth -= damageConstant*other.relativeVelocity.magnitude;
					checkHealth();
				}
				//if player hits maincar
				else if (other.gameObject.tag == "mainCar")
				{
					carHealth -= damageConstant*3.0f*other.relativeVelocity.magnitude;
					checkHealth();
				}
				else if (other.gameObject.tag == "hek")
				{
					//-- you are hitting a hek, add points
					if (!police && !hekFalse)
					{
						hekFalse = true;
						// Fences give score only and cause no damage: 2 points, or 10 for big
						// ones.
						guiObject.SendMessage("addScore",2);
						Invoke("makeFalseHek",0.1f);
					}
				}
					//other types of heks, add points too
					else if (other.gameObject.tag == "hekBig")
					{
						if (!police && !hekFalse)
						{
							hekFalse = true;
							guiObject.SendMessage("addScore",10);
							Invoke("makeFalseHek",0.1f);
						}
				}
			}
		}
}
