using UnityEngine;

public class Layer : MonoBehaviour {

	public bool isStatic = false;
	public bool defaultDestroy = false;

	public virtual void OnEnable()
	{
		if(isStatic)
		{
			Scene scene =  SceneManager.Instance.lastScene();
			scene.addLayer(this);
		}else
		{
			GetComponentInParent<Scene>().addLayer(this);
		}
		
	}
	
	public virtual void OnDisable()
	{
		if(isStatic)
		{
			Scene scene =  SceneManager.Instance.lastScene();
			scene.removeLayer(this);
		}else
		{
			GetComponentInParent<Scene>().removeLayer(this);
		}
	}

	/// <summary>
	/// Raises the end layer event.
	/// </summary>
	public virtual void onEndLayer()
	{
		if(defaultDestroy)
		{
			Destroy(gameObject);
		}else
		{
			gameObject.SetActive(false);
		}
	}
}
