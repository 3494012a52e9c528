/*
 * Gives each subclass one static instance: Instance finds an existing one lazily, and Awake
 * destroys any later duplicate's GameObject, so Init runs only on the kept one.
 */
using UnityEngine;

public abstract class MonoSingleton <T> : MonoBehaviour where T : MonoSingleton<T>
{
	protected static T _instance;
	public static T Instance
	{
		get
		{
			if (_instance == null) 
			{
				_instance = FindObjectOfType(typeof(T)) as T;
			}
			return _instance;
		}
	}
	void Awake()
	{
		if(_instance == null)
		{
			_instance = this as T;
		}else if(_instance != (this as T))
		{
			Destroy(this.gameObject);
			return;
		}
		Init();
	}
	public virtual void Init(){}
}
