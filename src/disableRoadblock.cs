/*
 * Deactivates its own object once it has fallen below y -5.
 */
using UnityEngine;

public class disableRoadblock : MonoBehaviour {


    void Update()
    {
        if (transform.position.y < -5)
        {
            gameObject.SetActive(false);
        }
    }
}
