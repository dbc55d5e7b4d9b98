/*
 * Each frame, sets the attached light's intensity on a sine wave between 0.9 and 1.1.
 */
using UnityEngine;

public class lightScript : MonoBehaviour {

	private Light lightObj;

	void Start () {

		lightObj = gameObject.GetComponent<Light>();

	}
	

	void Update () {

		//small light pulsation.
		lightObj.intensity = (Mathf.Sin(Time.time * 3) * 0.1f) + 1;

	}

}
