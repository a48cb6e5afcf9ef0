using UnityEngine;

/// <summary>
/// Manages the traffic; eventManager marks the run as started here.
/// </summary>
public class trafficManager : MonoBehaviour
{
	public bool gameStarted;
}
