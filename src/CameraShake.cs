/*
 * Shakes a transform around the local position it had when enabled, for as long as shake stays
 * positive, then snaps it back; shake 1 with decreaseFactor 1 lasts about one second.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;
	
	public float shake = 0;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	
	Vector3 originalPos;
	
	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}
	
	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}
	
	void Update()
	{
		if (shake > 0)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			
			shake -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			shake = 0f;
			camTransform.localPosition = originalPos;
		}	
	}
}
