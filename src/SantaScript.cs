/*
 * Animates a thrower riding on a moving body. Start begins two self-rescheduling loops: one swaps
 * which of two arms is raised every second, and one spawns a random present prefab every second.
 * Each present takes the velocity of the grandparent's Rigidbody and is then pushed forward,
 * sideways at random and upward.
 */
using UnityEngine;

public class SantaScript : MonoBehaviour {

public GameObject[] arm;
bool leftUp = false;
public GameObject[] kadoPrefab;
public float gooiKracht = 1f;


	void Start () {
        switchArm();
        gooiKado();
	}

    void gooiKado() {
        // Random.Range with int bounds excludes the maximum, so ra is 0–3 and kadoPrefab needs at
        // least four entries.
        int ra = Random.Range(0,4);
        var shootedObject = Instantiate(kadoPrefab[ra], transform.up * 2 + gameObject.transform.position + gameObject.transform.forward * 1.5f, Quaternion.identity) as GameObject;
        // The carrier's velocity is copied first so the present moves with it before the throw
        // forces are added.
        shootedObject.GetComponent<Rigidbody>().velocity = gameObject.transform.parent.transform.parent.GetComponent<Rigidbody>().velocity;
        shootedObject.GetComponent<Rigidbody>().AddForce(transform.forward * gooiKracht);
        shootedObject.GetComponent<Rigidbody>().AddForce(transform.right * Random.Range(-100,100));
        shootedObject.GetComponent<Rigidbody>().AddForce(transform.up * 500f);
        Invoke("gooiKado", 1);
    }

    void switchArm() {
        leftUp = !leftUp;
        if(leftUp) {
            // The arms alternate between 90 and 0 degrees about local X.
            arm[0].transform.localEulerAngles = new Vector3(90,0,0);
            arm[1].transform.localEulerAngles = new Vector3(0,0,0);
        } else {
            arm[0].transform.localEulerAngles = new Vector3(0,0,0);
            arm[1].transform.localEulerAngles = new Vector3(90,0,0);
        }
        Invoke("switchArm", 1);
    }
    
}
