/*
 * Makes its object explode on its first collision. Every Rigidbody within radius gets an explosion
 * force, then the particle system is moved under the object and played. Update destroys the object
 * once the particles finish. canDestroy latches after the first hit, so later collisions are
 * ignored.
 */
using UnityEngine;

public class boomScript : MonoBehaviour {

	public float radius = 5.0F;
	public float power = 10.0F;
    private bool canDestroy;
    public ParticleSystem ps;
    public bool cantSelf;

	void Start () {
        // Particles start inactive so nothing shows until the collision.
        ps.transform.gameObject.SetActive(false);
	}

    void Update() {
        if (canDestroy) {
            // IsAlive goes false once emission has stopped and all particles have died, so the
            // object is removed only after the effect plays out.
            if(!ps.IsAlive()) {
                Destroy(transform.gameObject);
            }
        }
    }
	
    void OnCollisionEnter(Collision other) {
        if (canDestroy) return;
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders) {
            Rigidbody rb = hit.GetComponent<Rigidbody>();
           
            if (rb != null) {
                // With cantSelf set, bodies tagged mainCar are left out of the blast.
                if(cantSelf) {
                    if(hit.transform.tag != "mainCar") {
                        // An upwards modifier of 3 lifts targets as if the blast were 3 units
                        // lower.
                        rb.AddExplosionForce(power, explosionPos, radius, 3.0F);
                    }
                } else {
                    rb.AddExplosionForce(power, explosionPos, radius, 3.0F);
                }
            }
        }

        // The effect is placed at height 1, whatever the object's own y.
        ps.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
        ps.transform.gameObject.SetActive(true);
        ps.Play();
        canDestroy = true;
    }
}
