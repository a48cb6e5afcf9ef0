/*
 * On Start, instantiates the admob and unibill prefabs only when no object with the matching tag
 * already exists, so loading this scene again doesn't create extra copies.
 */
using UnityEngine;

public class admobCreator : MonoBehaviour {

public Transform admob;
public Transform unibill;

	void Start () {
        if (!GameObject.FindGameObjectWithTag("admob")) {
                Instantiate(admob);
            }
        if (!GameObject.FindGameObjectWithTag("unibill")) {
                Instantiate(unibill);
            }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
