using UnityEngine;

public class enemyScript : MonoBehaviour {

	private GameObject safeHouse;
	private GameObject player;
	private float step;
	private bool hurtPlayer;


	void Start () {

		player = GameObject.Find("player");
		safeHouse = GameObject.Find("safeHouse");

		step = 5f;

		hurtPlayer = false;

	}
	

	void Update () {

		//goes towards safeHouse.
		transform.position = Vector3.MoveTowards(transform.position, 
				safeHouse.transform.position, step * Time.deltaTime);

		//if enemy reaches safeHouse, player hurt.
		if (Vector3.Distance(transform.position, safeHouse.transform.position) < 0.5f) {

			player.GetComponent<playerScript>().takeDamage(10);
			// Set before Destroy so that OnDestroy, which runs on this destroy, does not also
			// award a point.
			hurtPlayer = true;
			Destroy(gameObject);

		}


	}




	/// <summary>
	/// Any other destruction, such as by a node, scores one point.
	/// </summary>
	void OnDestroy () {

		//if destroyed and hurtPlayer is false, increase player's score.
		if (!hurtPlayer) {
		
			player.GetComponent<playerScript>().increaseScore(1);

		}

	}



}
