using UnityEngine;
using System.Collections;

public class playerScript : MonoBehaviour {

	private LineRenderer lineRenderer;
	private Vector3 mousePos;
	private int vertexCount;
	private int index;
	private int m_delay;

	[SerializeField]
	private float m_speed;
	[SerializeField]
	private float m_maxSpeed;
	[SerializeField]
	private float m_reloadTimer;
	[SerializeField]
	private float m_maxReloadTime;

	[SerializeField]
	private bool m_speedDown;
	[SerializeField]
	private bool m_moveUp, m_moveDown, m_moveLeft, m_moveRight;
	[SerializeField]
	private bool m_moving;
	[SerializeField]
	private bool m_reloading;

	private GameObject[] nodes;
	private GameObject enemy;
	private GameObject node;
	private GameObject safeHouse;

	private nodeScript nodeSpt;

	[SerializeField]
	private int m_score;
	[SerializeField]
	private int m_health;


	void Start () {

		index = 0;
		// One vertex and one node are added per frame while the button is held, so a stroke holds
		// at most 60 points.
		vertexCount = 60;
		// This is the first spawn interval in seconds; reduceDelay lowers it by one every 10
		// seconds, reaching 1 after 50 seconds.
		m_delay = 6;

		m_health = 100;

		m_maxSpeed = 7f;
		m_speed = 0f;
		m_speedDown = false;
		m_moving = false;

		m_reloading = false;
		m_maxReloadTime = 3f;
		m_reloadTimer = m_maxReloadTime;


		//Adds line renderer component.
		lineRenderer = gameObject.AddComponent<LineRenderer>();

		lineRenderer.enabled = false;
		lineRenderer.SetVertexCount(vertexCount);
		lineRenderer.SetWidth(0.2f, 0.2f);
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(Color.green, Color.green);

		enemy = Resources.Load("enemy") as GameObject;
		node = Resources.Load("node") as GameObject;

		StartCoroutine(delay());
		StartCoroutine(reduceDelay());

	}
	

	void Update () {

		//movement.
		move();

		//Converts mouse position to world points to use as coordinates.
		mousePos = Input.mousePosition;
		// Only x and y are used later; z is replaced by 0 wherever points and nodes are placed.
		mousePos = Camera.main.ScreenToWorldPoint(mousePos);

		//Left mouse is held, more nodes are created.
		if (Input.GetKey(KeyCode.Mouse0) && index < vertexCount && !m_reloading)
			renderLines();
		//if not, revert back to original values.
		else if (!Input.GetKey(KeyCode.Mouse0))
			de_renderLines();

		//makes for smooth movement when no wasd is pressed.
		moveSmooth();

		//reloading routine.
		if (m_reloading && m_reloadTimer < m_maxReloadTime) {

			// Refills at one unit per second, so an empty timer is full again after 3 seconds.
			m_reloadTimer += 1f * Time.deltaTime;

		}

		// The cast truncates, so reloading ends once the timer reaches 3.0 or goes slightly over
		// it.
		if ((int)m_reloadTimer == m_maxReloadTime) {

			m_reloading = false;

		}

		if (m_health <= 0) {

			// timeScale 0 halts every deltaTime movement and WaitForSeconds timer.
			dead();

		}


	}


	void renderLines () {

		//enable the line renderer.
		lineRenderer.enabled = true;

		//keeps renderer at last length at current vertex - 1.
		for (int i = index + 1; i < vertexCount; i++) {

			// Vertices not yet drawn are collapsed onto the cursor, so the line ends there.
			lineRenderer.SetPosition(i, new Vector3(mousePos.x, mousePos.y, 0));

		}

		//draw as index reaches 60.
		if (index < vertexCount) {

			lineRenderer.SetPosition(index, new Vector3(mousePos.x, mousePos.y, 0));

			//create a node along the trail.
			createCollision();

			//Increase index.
			index++;

		}

		//if limit is reached, destroy every node.
		if (index == vertexCount) {

			lineRenderer.enabled = false;

			// A full stroke ends like a release: the nodes are cleared and reload begins. index
			// stays at 60, so drawing stays blocked until release resets it.
			nodes = GameObject.FindGameObjectsWithTag("node");

			for (int i = 0; i < nodes.Length; i++) {

				Destroy(nodes[i]);

			}

			m_reloadTimer = 0;
			m_reloading = true;

		}

	}

	/// <summary>
	/// This runs every frame while the button is up. Reload restarts only if a stroke was drawn,
	/// and after a full stroke it restarts from zero on release.
	/// </summary>
	void de_renderLines () {
	
		//makes index 0.
		if (index != 0) {

			m_reloadTimer = 0;
			m_reloading = true;

		}

		index = 0;

		//disable line renderer.
		lineRenderer.enabled = false;

		//finds all nodes and destroy them.
		nodes = GameObject.FindGameObjectsWithTag("node");

		for (int i = 0; i < nodes.Length; i++)
			Destroy(nodes[i]);


	}

	/// <summary>
	/// The prefab asset itself is modified before Instantiate, so each clone copies this number,
	/// flag and name.
	/// </summary>
	void createCollision () {

		//creates a node and sends node script component as variable.
		nodeSpt = node.GetComponent<nodeScript>();

		//sets node number.
		nodeSpt.setNodeNumber(index);

		//changes name and makes node connection if it equals to 0.
		node.name = "node_" + index;
		// Node 0 has no previous node to cast toward.
		if (index != 0)
			nodeSpt.makeNodeConnection(true);
		else
			nodeSpt.makeNodeConnection(false);

		Instantiate(node, new Vector3(mousePos.x, mousePos.y, 0), node.transform.rotation);

	}



	/// <summary>
	/// When opposite keys are held, the moves cancel, but only the later key's flag stays set for
	/// coasting.
	/// </summary>
	void move () {
	
		//movement code.
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || 
			Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)) {
			
			//used to make smoothing.
			m_moving = true;
			m_speedDown = false;
			m_speed = m_maxSpeed;

			//w key was pressed.
			if (Input.GetKey(KeyCode.W)) {

				transform.position += 
					new Vector3(0, m_speed, 0) * Time.deltaTime;

				m_moveUp = true;
				m_moveDown = false;
			//if up key was never pressed.
			} else {

				m_moveUp = false;

			}
			
			//s key was pressed.
			if (Input.GetKey(KeyCode.S)) {

				transform.position += 
					new Vector3(0, -m_speed, 0) * Time.deltaTime;

				m_moveDown = true;
				m_moveUp = false;
			//never pressed down.
			} else {
			
				m_moveDown = false;

			}

			//a key pressed.
			if (Input.GetKey(KeyCode.A)) {

				transform.position += 
					new Vector3(-m_speed, 0, 0) * Time.deltaTime;

				m_moveLeft = true;
				m_moveRight = false;

			//never pressed left.
			} else {

				m_moveLeft = false;

			}

			//D key pressed.
			if (Input.GetKey(KeyCode.D)) {

				transform.position += 
					new Vector3(m_speed, 0, 0) * Time.deltaTime;

				m_moveRight = true;
				m_moveLeft = false;

			//never pressed right, just left.
			} else {
			
				m_moveRight = false;

			}



		//when no wasd key is pressed, start to smoothly move the player.
		} else if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S) &&
			!Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D)) {

		// After release the player coasts along the last flags while moveSmooth lowers the speed.
		if (m_moving) {

			m_speedDown = true;

			//follows player's last direction and having the player move a 
			//certain direction at a slower rate in a straight path.
			if (m_speedDown) {

				if (m_moveUp) {

					transform.position += 
						new Vector3(0, m_speed, 0) * Time.deltaTime;

				}

				if (m_moveDown) {

					transform.position += 
						new Vector3(0, -m_speed, 0) * Time.deltaTime;

				}

				if (m_moveLeft) {

					transform.position += 
						new Vector3(-m_speed, 0, 0) * Time.deltaTime;

				}

				if (m_moveRight) {

					transform.position += 
						new Vector3(m_speed, 0, 0) * Time.deltaTime;

				}
			}
		}
		}


	}



	void moveSmooth () {

		//lower m_speed to 0.
		if (m_speedDown) {

			if (m_speed > 0) {

				// The speed drops 10 units per second, so from 7 it falls below 1 in about 0.6
				// seconds and then snaps to 0.
				m_speed -= 10f * Time.deltaTime;

				//at 0, player stops moving and the booleans associated with 
				//movement will go back to false.
				if (m_speed < 1) {

					m_speed = 0;
					m_moveUp = false; m_moveDown = false; m_moveLeft = false; m_moveRight = false;
					m_speedDown = false;
					m_moving = true;

				}

			}

		}

	}


	public void takeDamage (int damage) {
	
		// Health is not clamped and can go below zero; Update treats any value of 0 or less as
		// death.
		m_health -= damage;

	}


	public void increaseScore (int scorePoint) {

		m_score += scorePoint;

	}


	public int getHealth () {

		return m_health;

	}



	public int getScore () {

		return m_score;

	}


	public float getReloadTimer () {

		return m_reloadTimer;

	}



	IEnumerator delay () {
	
		while (true) {
			makeEnemies();
			// m_delay is read on each loop, so reductions apply from the next wait; the first
			// enemy spawns immediately.
			yield return new WaitForSeconds(m_delay);
		}

	}


	IEnumerator reduceDelay () {
	
		while (true) {
			if (m_delay > 1) {

				m_delay--;

			}
			yield return new WaitForSeconds(10);
		}

	}


	void dead () {

		//stops play.
		Time.timeScale = 0;

	}



	void makeEnemies () {

		Instantiate(enemy, new Vector3(0, 6, 0), enemy.transform.rotation);

	}


}
