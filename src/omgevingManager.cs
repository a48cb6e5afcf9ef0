using UnityEngine;

/// <summary>
/// Manages the surroundings; eventManager marks the run as started here.
/// </summary>
public class omgevingManager : MonoBehaviour
{
	public bool gameStarted;
}
