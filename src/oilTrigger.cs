/*
 * Oil slick that spreads toward a 3 by 1 by 3 scale and removes itself after five seconds. Police,
 * swat and army jeep cars that enter it lose all sideways grip and their speed cap for a moment. A
 * coroutine running on the car's CarControl restores the original values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class oilTrigger : MonoBehaviour 
{
	
	public virtual void Start()
	{
		Invoke ("destroyOil", 5);
	}

	public virtual void Update()
	{
		Vector3 targetScale = new Vector3(3, 1, 3);
		// Lerp by Time.deltaTime closes about that fraction of the remaining gap each frame, so
		// the slick grows fast at first and slows near the target.
		gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, targetScale, Time.deltaTime );
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "_policeCar" || other.tag == "_swat" || other.tag == "_armyJeep")
		{
			// The current values are read before zeroing so resetValues can restore them.
			float frontSidewaysGrip = other.GetComponent<CarControl>().frontSidewaysGrip;
			float rearSidewaysGrip =  other.GetComponent<CarControl>().rearSidewaysGrip;
			float maxSpeed = other.GetComponent<CarControl>().maxSpeed;
			// A car still on a slick has them zeroed already; its running reset brings them back.
			if (maxSpeed == 0) return;
			
			if (other.tag == "_policeCar")
			{
				other.GetComponent<CarControl>().frontSidewaysGrip = 0;
				other.GetComponent<CarControl>().rearSidewaysGrip = 0;
				other.GetComponent<CarControl>().maxSpeed = 0;
				// Police cars stay without grip for 1 second, while swat and army jeep cars
				// recover after 0.5.
				other.GetComponent<CarControl>().StartCoroutine(resetValues(1f, other, frontSidewaysGrip, rearSidewaysGrip, maxSpeed));
			}
			if (other.tag == "_swat")
			{
				other.GetComponent<CarControl>().frontSidewaysGrip = 0;
				other.GetComponent<CarControl>().rearSidewaysGrip = 0;
				other.GetComponent<CarControl>().maxSpeed = 0;
				other.GetComponent<CarControl>().StartCoroutine(resetValues(0.5f, other,frontSidewaysGrip, rearSidewaysGrip, maxSpeed));
			}
			if (other.tag == "_armyJeep")
			{
				other.GetComponent<CarControl>().frontSidewaysGrip = 0;
				other.GetComponent<CarControl>().rearSidewaysGrip = 0;
				other.GetComponent<CarControl>().maxSpeed = 0;
				other.GetComponent<CarControl>().StartCoroutine(resetValues(0.5f, other,frontSidewaysGrip, rearSidewaysGrip, maxSpeed));
			}
		}
	}

	public virtual IEnumerator resetValues(float waitTime, Collider other, float frontGrip, float backGrip, float speedMax)
	{
		// This coroutine runs on the car, so it still ends after the slick is destroyed.
		yield return new WaitForSeconds(waitTime);
		other.GetComponent<CarControl>().frontSidewaysGrip = frontGrip;
		other.GetComponent<CarControl>().rearSidewaysGrip = backGrip;
		other.GetComponent<CarControl>().maxSpeed = speedMax;
	}

	public virtual void destroyOil()
	{
		Destroy(transform.gameObject);
	}
}
