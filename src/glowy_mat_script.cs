/*
 * Blinks this object's material between green and yellow every half second, forever, because the
 * coroutine restarts itself by name at the end of each cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class glowy_mat_script : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine("changeclor");
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    IEnumerator changeclor()
    {
        GetComponent<MeshRenderer>().material.color = Color.green;
        yield return new WaitForSeconds(0.5f);
        GetComponent<MeshRenderer>().material.color = Color.yellow;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("changeclor");
    }
}
