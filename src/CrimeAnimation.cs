/*
 * Hides its game object one second after CrimeAnimationEnd runs.
 */
using UnityEngine;
using System.Collections;

public class CrimeAnimation : MonoBehaviour {
	
	void Start () {
	
	}
	

	void Update () {
	
	}

	void CrimeAnimationEnd(){
		StartCoroutine(gameObjectEnd());
	}

	IEnumerator gameObjectEnd(){
		// Scaled time: a zero Time.timeScale stalls this wait.
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
}
