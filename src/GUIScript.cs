using UnityEngine;
using System.Collections;

/// <summary>
/// The game's GUI: the score and stars of the run, pause, and the busted or wasted screen.
/// </summary>
public class GUIScript : MonoBehaviour {

	public bool GameOver;
	public bool loading;
	public bool hideGui;
	public bool settings;
	public bool everPlayMenu;
	public bool start;
	public bool paused;
	public int score;
	public int sterren;
	public string gameOverText;
	public GUIStyle styleScore;
	public GUIStyle styleMsg;
	int X, Y;

	void Start () {
		X = Screen.width;
		Y = Screen.height;
	}

	public void addScore (int amount) {
		score += amount;
	}

	public void addSter () {
		sterren++;
	}

	//takes the start screen away
	public void moveOut () {
		start = true;
	}

	//sent by the main car with "busted" or "wasted"
	public void gameOver (string text) {
		GameOver = true;
		gameOverText = text;
		Camera.main.GetComponent<cameraScript>().stopMovement();
		GameObject.FindGameObjectWithTag("admob").SendMessage("showAd");
	}

	public IEnumerator RestartLevel () {
		//fade out, and load the level again once the fade is done
		float fadeTime = Camera.main.GetComponent<cameraScript>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel("bootScene");
	}

	public void togglePause () {
		paused = !paused;
		Time.timeScale = paused ? 0 : 1;
	}

	void OnGUI () {
		if (!hideGui) {
			GUI.Box(new Rect(X / 50, Y / 50, X / 4, Y / 12), "Score: " + score, styleScore);
			GUI.Box(new Rect(X - X / 4 - X / 50, Y / 50, X / 4, Y / 12), "Stars: " + sterren, styleScore);
			if (GameOver || paused) {
				GUI.Box(new Rect(-X / 100, Y / 2 - Y / 20, X * 1.05f, Y / 10), GameOver ? gameOverText : "paused", styleMsg);
			}
			if (loading) {
				GUI.Box(new Rect(-X / 100, Y - Y / 5, X * 1.05f, Y / 10), "loading", styleMsg);
			}
		}
	}
}
