/*
 * Bobs every transform in munt up and down. muntDown and muntUp re-invoke each other every 0.3 s,
 * swapping muntYtarget between 0.8 and 1.3. Update eases the shared target height toward it and
 * applies that height to all of them, keeping x and z.
 */
using UnityEngine;

public class animalScript : MonoBehaviour {

public Transform[] munt;

float posx;
float muntYtarget;

	void Start () {
        setMunt();
	}
	
	void Update () {
        // With a factor of deltaTime*5, about 8% of the gap closes per frame at 60 fps, so in 0.3
        // s the height covers roughly 80% of the way to either bound.
        target = Mathf.Lerp(target, muntYtarget, Time.deltaTime * 5);
        for ( int i = 0; i < munt.Length; i++)
        {
            munt[i].transform.position = new Vector3 (munt[i].transform.position.x, target, munt[i].transform.position.z);
        }
	}

    float target;
    /// <summary>
    /// Starts the muntDown/muntUp chain; each call adds another chain.
    /// </summary>
    public void setMunt() {
        muntYtarget = 0.8f;
        muntDown();
    }

    void muntDown() {
        muntYtarget = 0.8f;
        Invoke("muntUp", 0.3f);
    }

    void muntUp() {
        muntYtarget = 1.3f;
        Invoke("muntDown", 0.3f);
    }
}
