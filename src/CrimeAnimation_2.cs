/*
 * Deactivates its game object one second after CrimeAnimationEnd runs.
 */
using UnityEngine;
using System.Collections;

public class CrimeAnimation_2 : MonoBehaviour {
	
	void Start () {
	
	}
	

	void Update () {
	
	}

	void CrimeAnimationEnd(){
		StartCoroutine(gameObjectEnd());
	}

	IEnumerator gameObjectEnd(){
		// Counts scaled time, so a zero Time.timeScale stalls it.
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
}
