/*
 * Sets off a blast. Start looks up two sound objects by tag. playParticles plays both sounds and
 * the particle system and pushes every Rigidbody within 10 units, other than those tagged mainCar,
 * with a very large explosion force.
 */
using UnityEngine;

public class boombusScript : MonoBehaviour {

    GameObject explosionSound;
    GameObject hooraySound;
    public ParticleSystem boomParticles;

	// Use this for initialization
	void Start () {
        // Looked up once, so the tagged objects with audio sources must exist when Start runs.
        explosionSound = GameObject.FindGameObjectWithTag("boemSound");
        hooraySound = GameObject.FindGameObjectWithTag("openSound");
	}
	
	void playParticles () {
        explosionSound.audio.Play();
        hooraySound.audio.Play();
        Debug.Log("playing boom partciles");
        boomParticles.Play();
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, 10);
        foreach (Collider hit in colliders) {
            Rigidbody rb = hit.GetComponent<Rigidbody>();
            
            if (rb != null && hit.transform.tag != "mainCar")
            rb.AddExplosionForce(3000000.0F, explosionPos, 10.0F, 3.0F);   
        }
	}
}
