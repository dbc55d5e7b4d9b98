/*
 * Each frame, shows the player's health, score and whole-second reload timer in the attached
 * GUIText, one world unit above the player, and draws a box above-left of the player that widens
 * as the timer refills.
 */
using UnityEngine;

public class UIScript : MonoBehaviour {

	private GameObject playerObj;
	private playerScript player;

	private float screenOffset;
	private float iconOffset;

	private Vector3 textPosition;
	private Vector3 iconPosition;


	void Start () {
		playerObj = GameObject.Find("player");
		player = playerObj.GetComponent<playerScript>();

	}
	

	void Update () {

		guiTextDisplay();

		//player's icon.
		screenOffset = (Screen.width + Screen.height) * 0.1f;
		iconOffset = -32;

	}



	void guiTextDisplay () {

		//routine displays player's health and score.
		guiText.text = "Health: " + 
				player.getHealth().ToString() + "\nScore: " + 
				player.getScore().ToString() + "\n" +
				(int)player.getReloadTimer();

		//position where text will be displayed.
		textPosition = player.transform.position;
		textPosition += new Vector3(0, 1, 0);
		// GUIText positions use viewport coordinates, from 0 to 1.
		textPosition = Camera.main.WorldToViewportPoint(textPosition);
		guiText.transform.position = textPosition;

	}



	void OnGUI () {

		//turns player's position into screen space.
		iconPosition = Camera.main.WorldToScreenPoint(player.transform.position);
		// GUI y grows downward from the top, so screen y is flipped, then raised 48 pixels.
		iconPosition.y = (Screen.height - iconPosition.y) - 48;
		// On a 1000-pixel-wide screen with the timer at 3, the box is 10 * 3 + 6 = 36 pixels wide.
		iconPosition += new Vector3(iconOffset, iconOffset, 0);

		//displays icon.
		GUI.Box(new Rect(iconPosition.x, iconPosition.y, 
						(Screen.width * 0.01f) * player.getReloadTimer() + 6, 
						(Screen.height * 0.01f)), string.Empty);

	}


}
