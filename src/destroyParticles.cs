using UnityEngine;

/// <summary>
/// Destroys its object once every particle has died.
/// </summary>
public class destroyParticles : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!particleSystem.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
