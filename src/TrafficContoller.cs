/*
 * Drives an AI car straight along the nearest compass axis and tracks its damage. Awake caches
 * CarControl, and Start prepares the damage particles, saves the texture, and starts the repeating
 * horn and, for police cars, the roll check. Each frame driveTrafficCar feeds throttle, brake and
 * small steering nudges into CarControl. Collisions and rolling lower carHealth and call
 * checkHealth, which picks smoke particles by health fraction and calls destroyCar once health is
 * below zero.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TrafficContoller : MonoBehaviour 
{

	protected CarControl m_CarControl;
	public GameObject GUIObject;
	public Texture blackTex;
	public Texture startTex;
	public GameObject policeMesh;
	public float startHealth;
	public float carHealth;
	public int[] healthAmount;
	public float damageConstant;
	public bool carDestroyed;
	public ParticleSystem explosionParticles;
	public ParticleSystem WLp;
	public ParticleSystem WRp;
	public ParticleSystem BLp;
	public ParticleSystem BRp;
	public ParticleSystem FLp;
	public ParticleSystem FRp;
	public bool braking;
	public GameObject[] policeCars;
	public Rigidbody rb;
	public Transform[] car;
	public float[] motorPower;

	public float brakeMultiplier = 1.0f;
	
	public bool police;
	public bool canMove;
	public Transform carToFollow;
	
	public float maxSteer = 15.0f;

	public int particles;

	public virtual void Start()
	{
		setUpParticles();
		rb = GetComponent<Rigidbody> ();
		// Saved here so destroyPolice can put it back after destroyCar swaps in blackTex.
		startTex = policeMesh.renderer.material.mainTexture;
		checkRotation ();
		particles = PlayerPrefs.GetInt("settings");
		GUIObject = GameObject.FindGameObjectWithTag ("mainGui");

		// The first horn comes after 3 to 9 whole seconds, since integer Random.Range excludes its
		// upper bound; toeter then reschedules itself.
		Invoke ("toeter",UnityEngine.Random.Range (3,10));
	}

	public  virtual void setUpParticles()
	{
		// Emission is off but the systems are playing, so checkHealth only has to switch emission
		// on to show smoke.
		WRp.enableEmission = false;
		WLp.enableEmission = false;
		
		BRp.enableEmission = false;
		BLp.enableEmission = false;
		
		FRp.enableEmission = false;
		FLp.enableEmission = false;
		
		WRp.Play ();
		WLp.Play ();
		BRp.Play ();
		BLp.Play ();
		FRp.Play ();
		FLp.Play ();
	}

	public  virtual void toeter()
	{
		gameObject.audio.pitch = UnityEngine.Random.Range (0.9f, 1.2f);
		gameObject.audio.Play ();
		Invoke ("toeter", UnityEngine.Random.Range (20,50));
	}

	public  virtual void Awake()
	{
		m_CarControl = GetComponent<CarControl>();
	}

	public  virtual void Update()
	{
		driveTrafficCar();
	}
	
	/// <summary>
	/// Near a compass axis (0, 90, 180, 270) the yaw gets a small nudge: within 15 degrees below
	/// the axis steer is +0.01, and within 15 degrees above it steer is -0.01, so yaw 80 gives
	/// +0.01 and yaw 100 gives -0.01. Exactly on an axis or farther off, steerInput keeps its last
	/// value.
	/// </summary>
	public  virtual void driveTrafficCar()
	{

		// A car that fell below y = -5 is stopped and deactivated, and the rest of this method
		// still runs for this frame.
		if (transform.position.y < -5)
		{
			braking = false;
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.SetActive(false);
		}

		// braking is set only by stopCar and cleared only by the fall check above.
		if (!braking)
		{
			m_CarControl.motorInput = 1.0f;  // simple, always full acceleration..
			m_CarControl.brakeInput = 0;
			m_CarControl.handbrakeInput = 0;
			m_CarControl.gearInput = 1;
		}
		else if (braking)
		{
			m_CarControl.motorInput = 0;
			m_CarControl.brakeInput = 1.0f;
			m_CarControl.handbrakeInput = 1.0f;
			m_CarControl.gearInput = 1;	
		}

		//* North
		if (rb.gameObject.transform.eulerAngles.y < 360 && rb.gameObject.transform.eulerAngles.y > 345)
			m_CarControl.steerInput = 0.01f;
		else if (rb.gameObject.transform.eulerAngles.y > 0 && rb.gameObject.transform.eulerAngles.y < 15)
			m_CarControl.steerInput = -0.01f;
		
		//* East
		if (rb.gameObject.transform.eulerAngles.y < 90 && rb.gameObject.transform.eulerAngles.y > 75)
			m_CarControl.steerInput = 0.01f;															
		else if (rb.gameObject.transform.eulerAngles.y > 90 && rb.gameObject.transform.eulerAngles.y < 105)
			m_CarControl.steerInput = -0.01f;
		
		//* South
		if (rb.gameObject.transform.eulerAngles.y < 180 && rb.gameObject.transform.eulerAngles.y > 165)
			m_CarControl.steerInput = 0.01f;
		else if (rb.gameObject.transform.eulerAngles.y > 180 && rb.gameObject.transform.eulerAngles.y < 195)
			m_CarControl.steerInput = -0.01f;
		
		//* West
		if (rb.gameObject.transform.eulerAngles.y < 270 && rb.gameObject.transform.eulerAngles.y > 255)
			m_CarControl.steerInput = 0.01f;															
		else if (rb.gameObject.transform.eulerAngles.y > 270 && rb.gameObject.transform.eulerAngles.y < 285)
			m_CarControl.steerInput = -0.01f;
	}

	public  virtual void giveSpeed(int speed)
	{
		GetComponent<CarControl>().maxSpeed = speed;
	}

	public  virtual void stopCar()
	{
		braking = true;
	}

	public  virtual void destroyCar()
	{
		// The guard makes the score and explosion happen once, even though checkHealth keeps
		// calling this while health stays below zero.
		if (!carDestroyed)
		{
			carDestroyed = true;
			policeMesh.renderer.material.mainTexture = blackTex;
			explosionParticles.Play();
			GUIObject.SendMessage("addScore", 10);
			Invoke("destroyPolice", 5);
		}

	}

	public  virtual void explodeCar()
	{
		explosionParticles.Play ();
	}

	public  virtual void destroyPolice()
	{
		gameObject.SetActive (false);
		policeMesh.renderer.material.mainTexture = startTex;
	}

	public  virtual void checkRotation()
	{
		// Non-police cars return without rescheduling, so for them the check runs once, from
		// Start.
		if (police)
		{
			// A z angle between 85 and 275 degrees means the car is tilted past 85 degrees either
			// way, and it loses 50 health every half second it stays so.
			if (gameObject.transform.eulerAngles.z > 85 && gameObject.transform.eulerAngles.z < 275)
				carHealth -= 50;

			checkHealth();
			
			Invoke ("checkRotation", 0.5f);
		}
	}

	public  virtual void checkHealth()
	{
		// Only with the settings preference at 0 (full effects) is emission changed, but the
		// destruction check below always runs.
		if (particles == 0)
		{
			// Below 0.1 of startHealth the F pair emits, below 0.25 the B pair, below 0.5 the W
			// pair, and otherwise none. Health 20 of 100 gives 0.2, so only BRp and BLp emit.
			if (carHealth/startHealth < 0.1f)
			{
				WRp.enableEmission = false;
				WLp.enableEmission = false;
			
				BRp.enableEmission = false;
				BLp.enableEmission = false;
			
				FRp.enableEmission = true;
				FLp.enableEmission = true;
			}
			else if (carHealth/startHealth < 0.25f)
			{
				WRp.enableEmission = false;
				WLp.enableEmission = false;
			
				BRp.enableEmission = true;
				BLp.enableEmission = true;
			
				FRp.enableEmission = false;
				FLp.enableEmission = false;
			}
			else if (carHealth/startHealth < 0.5f)
			{
				WRp.enableEmission = true;
				WLp.enableEmission = true;
			
				BRp.enableEmission = false;
				BLp.enableEmission = false;
			
				FRp.enableEmission = false;
				FLp.enableEmission = false;
			}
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
		// The test is strictly below zero, so a car at exactly 0 health survives.
		if (carHealth < 0)
			destroyCar();
	}
		
		
	
	public virtual void OnCollisionEnter(Collision other)
	{
		// Hits at a relative speed of 10 or less, and hits from tags not listed below, do no
		// damage.
		if (other.relativeVelocity.magnitude > 10)
		{
			if (other.gameObject.tag == "_policeCar")
			{
				// Damage is damageConstant times impact speed times a tag factor: 0.8 for police,
				// 1 for swat and obstacles, 1.2 for army jeeps, and 2 for tanks and the main car.
				// With damageConstant 1, a tank hit at 15 gives 30.
				carHealth -= damageConstant * 0.8f * other.relativeVelocity.magnitude;
				checkHealth();
			}
			else if (other.gameObject.tag == "_swat")
			{
				carHealth -= damageConstant * 1f * other.relativeVelocity.magnitude;
				checkHealth();
			}
			else if (other.gameObject.tag == "_tank")
			{
				carHealth -= damageConstant * 2f * other.relativeVelocity.magnitude;
				checkHealth();
			}
			else if (other.gameObject.tag == "_armyJeep")
			{
				carHealth -= damageConstant * 1.2f * other.relativeVelocity.magnitude;
				checkHealth();
			}
			else if (other.gameObject.tag == "obstacle")
			{
				carHealth -= damageConstant * other.relativeVelocity.magnitude;
				checkHealth();
			}
			else if (other.gameObject.tag == "mainCar")
			{
				carHealth -= damageConstant * 2 * other.relativeVelocity.magnitude;
				checkHealth();
			}
		}
	}
}
