/*
 * Provides one shared component per type. Instance returns the cached one if set. Otherwise it
 * finds an existing component, and failing that adds one to a GameObject named after the type's
 * full name, creating that object when absent. OnApplicationQuit clears the cache, and SetParent
 * moves the object under a named parent, creating that parent if needed.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
 {
         
         private static T _instance = null;
         
         public static T Instance {
             get {
                 if(_instance == null) 
                 {
                     _instance = (T)FindObjectOfType(typeof(T));
                     if(_instance == null)
                     {
                         string instanceName = typeof(T).ToString();
			      	     GameObject instanceGO = GameObject.Find (instanceName);
						if (instanceGO == null) 
						{
							instanceGO = new GameObject();
							instanceGO.name = instanceName;
						}
						_instance = instanceGO.AddComponent<T>();
                     }
                 }
                 return _instance;
             }
         }
 
         public virtual void OnApplicationQuit() 
         {
             _instance = null;
         }
 
         protected void SetParent (string parentGOName)
         {
             // A null name leaves the object where it is.
             if (parentGOName != null) 
             {
                 GameObject parent = GameObject.Find (parentGOName);
                 if(parent == null)
                 {
                     parent = new GameObject();
                     parent.name = parentGOName;
                 }
                 transform.parent = parent.transform;
             }
         }
}
