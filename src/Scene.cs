/*
 * Holds the data passed to a scene and the layers enabled in it, in enable order. A back press
 * closes the most recent layer. Only when no layer remains does it ask SceneManager to pop, either
 * one scene back or down to a named scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene : MonoBehaviour {

	private Dictionary<string,object> mDatas;
	private List<Layer> mLayerList = new List<Layer>();

	public virtual void setDictionary(Dictionary<string,object> datas)
	{
		// Keeps the caller's dictionary itself and drops anything putData stored before.
		mDatas = datas;
	}
    

	public virtual void putData(string key,object value)
	{
		if(mDatas == null)
		{
			mDatas = new Dictionary<string, object>();
		}
		mDatas[key] = value;
	}

	/// <summary>
	/// Returns null both when no data was ever set and when the key is missing, so a stored null
	/// looks the same as an absent key.
	/// </summary>
	public virtual object getData(string key)
	{
		if(mDatas == null)
		{
			return null;
		}

		if(mDatas.ContainsKey(key))
		{
			return mDatas[key];
		}
		return null;
	}


	public virtual void addLayer(Layer layer)
	{
		mLayerList.Add(layer);
	}
	
	public virtual void removeLayer(Layer layer)
	{
		// List.Remove drops only the first occurrence of the layer.
		mLayerList.Remove(layer);
	}
    
	/**
	 * 손이나 키입력시 호출 되며 씬에서 처리해야하는 레이어, 또는 씬을 지정 해주면된다.
	 * 기본은 최상단에 있는 Layer가 삭제 되며 Layer가 없으면 Scene이 Pop 됨.
	 */
	public virtual void onBackPressed()
	{
		if(mLayerList.Count > 0)
		{
			mLayerList[mLayerList.Count-1].onEndLayer();
		}else
		{
            onEndScene();
		}
	}

    public virtual void onBackPressed(string SceneName)
    {
        if (mLayerList.Count > 0)
        {
            mLayerList[mLayerList.Count - 1].onEndLayer();
        }
        else
        {
            onEndScene(SceneName);
        }
    }

	public int getLayerCount()
	{
		return mLayerList.Count;
	}

	/**
	 * 현재 씬소멸 및 상위씬으로 이동.
	 */
	public virtual void onEndScene()
	{
		SceneManager.Instance.popScene();
	}

    public virtual void onEndScene(string sceneName)
    {
        SceneManager.Instance.popSceneForName(sceneName);
    }
}
