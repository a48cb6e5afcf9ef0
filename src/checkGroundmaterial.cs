/*
 * Switches surface particles from what wheel colliders RR and RL touch, and only while the
 * particle setting read from prefs at start is 0. For each wheel, the hit collider's tag turns on
 * either the sand or the grass emitter and turns the other off; water and unlisted tags turn both
 * off. RR also starts SH1 to SH4 on tags sh1 to sh4, and only RR's unlisted-tag branch stops them.
 * OnEnable clears the ground and sand emitters when the object becomes active.
 */
using UnityEngine;

public class checkGroundmaterial : MonoBehaviour
{
	WheelHit getInfo1, getInfo2;
	public WheelCollider RR, RL;
	public ParticleSystem RRg,RLg,RRs,RLs,RRw,RLw, RRg2,RLg2,RRs2,RLs2,RRw2,RLw2,SH1,SH2,SH3,SH4;
	public int particles;
	
	void Start () 
	{
		particles=PlayerPrefs.GetInt("settings");
	}
	
	void OnEnable () 
	{
		RRg.enableEmission = false;
		RLg.enableEmission = false;
		RRg2.enableEmission = false;
		RLg2.enableEmission = false;
		RRs.enableEmission = false;
		RLs.enableEmission = false;
		RRs2.enableEmission = false;
		RLs2.enableEmission = false;
	}

	void Update ()
	{
		if(particles==0)
		{
			RR.GetGroundHit(out getInfo1);
			RL.GetGroundHit(out getInfo2);
			
			// With no ground contact nothing changes, so a wheel in the air keeps its last
			// emitters.
			if(getInfo1.collider)
			{
				if (getInfo1.collider.gameObject.tag == "sand")
				{
					RRs2.enableEmission=true;
					RRg2.enableEmission=false;
				}
				else if (getInfo1.collider.gameObject.tag == "grass")
				{
					RRg2.enableEmission=true;
					RRs2.enableEmission=false;
				}
				else if (getInfo1.collider.gameObject.tag == "water")
				{
					RRg2.enableEmission = false;
					RRs2.enableEmission = false;
				}
				else if (getInfo1.collider.gameObject.tag == "sh1")
				{
					if(!SH1.isPlaying) SH1.Play();
					SH1.enableEmission=true;
				}
				else if (getInfo1.collider.gameObject.tag == "sh2")
				{
					if(!SH2.isPlaying) SH2.Play();
					SH2.enableEmission=true;
				}
				else if (getInfo1.collider.gameObject.tag == "sh3")
				{
					if(!SH3.isPlaying) SH3.Play();
					SH3.enableEmission=true;
				}
				else if (getInfo1.collider.gameObject.tag == "sh4")
				{
					if(!SH4.isPlaying) SH4.Play();
					SH4.enableEmission=true;
				}
				else
				{
					RRg2.enableEmission = false;
					RRs2.enableEmission = false;
					SH1.enableEmission = false;
					SH2.enableEmission = false;
					SH3.enableEmission = false;
					SH4.enableEmission = false;
				}
			}
			
			if(getInfo2.collider)
			{
				if (getInfo2.collider.gameObject.tag == "sand")
				{
					RLs2.enableEmission = true;
					RLg2.enableEmission = false;
				}
				else if (getInfo2.collider.gameObject.tag == "grass")
				{
					RLg2.enableEmission = true;
					RLs2.enableEmission = false;
				}
				else if (getInfo2.collider.gameObject.tag == "water")
				{
					RLg2.enableEmission = false;
					RLs2.enableEmission = false;
				}
				else
				{
					RLg2.enableEmission = false;
					RLs2.enableEmission = false;
				}
			}
		}
	}
}
