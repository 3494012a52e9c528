/*
 * Registers the component with a Scene while enabled, so a back press can close the newest layer.
 * A static layer joins the SceneManager's top scene and remembers it, so OnDisable removes it from
 * that same scene. Other layers join their nearest parent Scene.
 */
using UnityEngine;

public class Layer : MonoBehaviour {

	public bool isStatic = false;
	public bool defaultDestroy = false;
	private Scene mStaticScene;

	public virtual void OnEnable()
	{
		if(isStatic)
		{
			Scene scene =  SceneManager.Instance.lastScene();
			scene.addLayer(this);
			mStaticScene = scene;
		}else
		{
			GetComponentInParent<Scene>().addLayer(this);
		}
		
	}
	
	public virtual void OnDisable()
	{
		if(isStatic)
		{
			// 씬이 바뀌는 중에도 추가했던 씬에서 뺀다
			Scene scene =  mStaticScene;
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
