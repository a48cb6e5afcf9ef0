/*
 * A bush that reacts when a collider tagged carTrigger or policeCar enters its trigger. It hides
 * its mesh for ten seconds and plays particles when the settings preference is 0. For carTrigger
 * only, it also adds 5 to the score through GUIScript and plays a sound. enableAgain then restores
 * the mesh and reactivates the particle object.
 */
using UnityEngine;

public class bushTrigger : MonoBehaviour
{

    public GameObject treeMesh;
    public ParticleSystem bushParticles;
    int particles;

    GameObject GuiObject;
    GameObject bushSound;

    void Start() {
        GuiObject = GameObject.FindGameObjectWithTag("mainGui");
        bushSound = GameObject.FindGameObjectWithTag("bushSound");
        //score / particles
        particles = PlayerPrefs.GetInt("settings");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "carTrigger" || other.tag == "policeCar") {
            if(other.tag == "carTrigger") {
                GuiObject.GetComponent<GUIScript>().addScore(5);
                bushSound.audio.Play();
            }
            treeMesh.GetComponent<MeshRenderer>().enabled = false;
            // Entering again while hidden schedules another enableAgain, so the bush reappears ten
            // seconds after the first entry.
            Invoke("enableAgain", 10);
            if(particles == 0) {
                bushParticles.Play();
                Invoke("disableParticles", 2);
            }
        }
    }

    void disableParticles() {
        // Deactivating the particle object ends the effect after 2 s; enableAgain turns it back on
        // so the next hit can play it.
        bushParticles.transform.gameObject.SetActive(false);
    }

    void enableAgain() {
        treeMesh.GetComponent<MeshRenderer>().enabled = true;
        bushParticles.transform.gameObject.SetActive(true);
    }
}
