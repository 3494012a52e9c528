using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWManager : MonoBehaviour
{
	//singleton
	private static WWWManager current;
	public static WWWManager Instance
	{
		get {
			// Only the static field is checked, so the first access always creates a new
			// GameObject named WWWManager, even if one already exists in the scene.
			if(current == null)
			{
				container = new GameObject();
				container.name = "WWWManager";
				current = container.AddComponent(typeof(WWWManager)) as WWWManager;
			}
			return current;
		}
	}

	static GameObject container;
	public delegate void HttpRequestDelegate(int id, WWW www);
	/// <summary>
	/// Every request reports through this single event; listeners tell requests apart by the id
	/// given to get or post.
	/// </summary>
	public event HttpRequestDelegate OnHttpRequest;

	/// <summary>
	/// GET http method
	/// </summary>
	/// <param name="id">network id. (unique id)</param>
	/// <param name="url">绝对网络请求地址</param>
	public void get ( int id , string url)
	{
		WWW www = new WWW(url);						//新建一个web网络请求对象
		StartCoroutine(WaitForRequest(id, www));	//不阻塞主线程  协同等待http 请求返回
	}

	/// <summary>
	/// POST http method
	/// </summary>
	/// <param name="id">network id. (unique id)</param>
	/// <param name="url">绝对网络请求地址</param>
	public void post (int id , string url,IDictionary<string, string> data)
	{

		WWWForm form = new WWWForm();
		// data must not be null; each pair becomes one form field.
		foreach(KeyValuePair<string,string>  pair in data)
		{
			form.AddField (pair.Key,pair.Value);
		}
        
		WWW www = new WWW(url, form);			//调用WWW类的form重载，可以添加自己需要发送的http字段内容，上传到http服务器的指定位置
        
		StartCoroutine(WaitForRequest(id, www));	//协同等待http 返回情况，不堵塞主线程
	}

	//Wait for HTTP response
	private IEnumerator WaitForRequest(int id, WWW www)
	{
		yield return www;										//retrieves www response.

		bool hasCompleteListener = (OnHttpRequest != null);

		if (hasCompleteListener)
		{
			OnHttpRequest(id,www);								//invokes if any listeners.
		}
		// The WWW is disposed as soon as the listeners return, so they must read what they need
		// before returning and must not keep it.
		www.Dispose();											//Dispose the request. 回收
	}
}
