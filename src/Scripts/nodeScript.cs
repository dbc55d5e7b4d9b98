using UnityEngine;

public class nodeScript : MonoBehaviour {

	[SerializeField]
	private int m_nodeNumber;

	[SerializeField]
	private GameObject m_prevNode;

	private GameObject[] nodes;
	private nodeScript nodeSpt;

	private RaycastHit hit;
	[SerializeField]
	private bool m_isRaycasting;


	/// <summary>
	/// Instantiated copies get "(Clone)" added to their name, so the previous node is looked up as
	/// node_&lt;n-1&gt;(Clone); node 0 finds none and must not raycast.
	/// </summary>
	void Start () {

		nodes = GameObject.FindGameObjectsWithTag("node");

		//finds object with the name "node_" and the previous number.
		m_prevNode = GameObject.Find("node_" + (m_nodeNumber - 1).ToString() + "(Clone)");

	}
	

	/// <summary>
	/// The ray is cast back toward the previous node and is limited to their distance, so it only
	/// covers the segment between them. Only the first collider hit is checked, and a zero distance
	/// skips the cast.
	/// </summary>
	void Update () {

		//raycasts from one node to another.
		//if a node hits an enemy, destroy it.
		if (m_isRaycasting)
			if (Vector3.Distance(transform.position, m_prevNode.transform.position) > 0f)
				if (Physics.Raycast(transform.position, m_prevNode.transform.position - transform.position, out hit, 
						Vector3.Distance(transform.position, m_prevNode.transform.position)) &&
						hit.collider.gameObject.name == "enemy(Clone)")
					Destroy(hit.collider.gameObject);

	}


	public void setNodeNumber (int nodeNumber) {

		m_nodeNumber = nodeNumber;

	}


	public int getNodeNumber () {

		return m_nodeNumber;

	}



	//not used.
	void findPreviousNode () {

		//gets each node and gets their script component.
		foreach (GameObject node in nodes) {

			nodeSpt = node.GetComponent<nodeScript>();

			//if the node is found, asign it to m_prevNode.
			if (nodeSpt.getNodeNumber() == m_nodeNumber - 1)
				m_prevNode = node;

		}

	}



	/// <summary>
	/// playerScript sets this on the prefab before cloning, and passes false only for node 0.
	/// </summary>
	public void makeNodeConnection (bool raycasting) {

		m_isRaycasting = raycasting;

	}



	//destroys enemy if collided.
	void OnCollisionEnter (Collision col) {

		// Matched by name, so only clones of the enemy prefab count.
		if (col.gameObject.name == "enemy(Clone)")
			Destroy(col.gameObject);

	}



}
