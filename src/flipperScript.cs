/*
 * When a police car, swat or army jeep enters the trigger, lifts this object for half a second and
 * pushes every rigidbody within 10 units away, except the main car.
 */
using UnityEngine;

public class flipperScript : MonoBehaviour 
{
 
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="_policeCar" || other.tag=="_swat" || other.tag=="_armyJeep")
		{
			setPosition();
			Vector3 explosionPos = transform.position;
			Collider[] colliders = Physics.OverlapSphere(explosionPos, 10F);
			foreach (Collider hit in colliders) 
			{
				Rigidbody rb = hit.GetComponent<Rigidbody>();
				if (rb != null && hit.tag!="mainCar")
				{
					rb.AddExplosionForce(1000000.0F, explosionPos, 10F, 3.0F);
				}
			}
		}
	}
	
	void setPosition()
	{
		transform.localPosition=new Vector3(-0.025f,0.5f,1.375f);
		Invoke("resetPosition", 0.5f);

	}
	void resetPosition()
	{
		transform.localPosition=new Vector3(-0.025f,.25f,1.375f);

	}
	

}
