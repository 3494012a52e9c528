using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/*
 * Scene Manager는 어렵지 않습니다.
 * 
 * Layer는 해당 Layer위에 있는 씬을 onBackPressed() 호출시 삭제 시킬수 있음.
 * 
 * Scene은 각 씬 or 오브젝트에 Scene을 붙혀서 SceneManager.Instance.pushScene(namw)씬을 호출하면 
 * 현재 씬은 숨김처리 되면서 차례대로 쌓아두고 SceneManager.Instance.popScene()을 호출 하면 
 * 이전 씬으로 UI가 이동 됨.
 * 1 -> 2 -> 3 -> 4  -> 5 일때   pop() 시 4번씬으로 이동.
 * 
 * Scene공통 함수 onBackPressed()
 * Layer공통 함수 onEndLayer()  -> 레이어를 이동시킬때 사용하는 함수
 * 
 * pushScneAdd() -> 기존 스택꺼는 비워두고 새로 Push를 시킴.
 * 
 *ex)
 *SceneManager.Instance.pushScene("Scene/MainProjiectLayer", null);
 *SceneManager.Instance.pushSceneAdd("Scene/MainProjiectLayer",null);
 * 
*/
public class SceneManager : Singleton<SceneManager> {

	/// <summary>
	/// The mscene temp.
	///  해당 씬은 숨기고 재활용 한다.
	/// </summary>
	private Dictionary<string, GameObject> mSceneTemp = new Dictionary<string, GameObject>();

    /// <summary>
    /// The m scene manager.
    /// ui scene 관리 
    /// </summary>
    public Stack<string> mSceneManager = new Stack<string>();

    /// <summary>
    /// false일 시 씬 상관없이 리소스가 해제되지않음
    /// </summary>
    public bool resourceAutoUnLoad = true;

	public const int ACTION_NONE = 0;   //
	public const int ACTION_BACKKEY = 1;  //이전 버턴을 누를 시
	public const int ACTION_PUSH = 10;  // 다음 씬으로 이동
	public const int ACTION_PUSHFORADD = 11;  // 다음 씬으로 이동
	public const int ACTION_REPLACE = 20; //해당 씬으로 이동 
	public const int ACTION_POP = 30;  //뒤로 가버리는 action
    public const int ACTION_POPFORNAME = 31; //뒤로 가버리는 action
  
	private const int TYPE_ACTIVE = 1;
	private const int TYPE_INACTIVE = 2;
	private const int TYPE_DESTROY = 3;

	int mNextAction = ACTION_NONE;
	string mNextSceneName;
	Dictionary<string, object> mNextData;
	bool mIsLoading;


	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!mIsLoading)
			{
				// 스택 맨 아래는 부트 씬이므로 그 위에 씬이 있을 때만 받는다
				if(mSceneManager.Count > 1)
				{
					mNextAction = SceneManager.ACTION_BACKKEY;
				}
			}
		}

		if(mNextAction != ACTION_NONE && !mIsLoading)
		{
			mIsLoading = true;

			int action = mNextAction;
			mNextAction = SceneManager.ACTION_NONE;
			StartCoroutine(this.actionProcess(action));
		}
	}
	/// <summary>
	/// Actions the process.
	/// </summary>
	/// <returns>The process.</returns>
	/// <param name="action">Action.</param>
	private IEnumerator actionProcess(int action)
	{
		try
		{
			switch(action)
			{
			case SceneManager.ACTION_BACKKEY:
				lastScene().onBackPressed();
	            mIsLoading = false;
				break;
			case SceneManager.ACTION_PUSH:
			case SceneManager.ACTION_PUSHFORADD:
				int curType = action == SceneManager.ACTION_PUSH ? TYPE_INACTIVE : TYPE_ACTIVE;
				GameObject cur = mSceneManager.Count > 0  ? mSceneTemp.ContainsKey(lastSceneName()) ? mSceneTemp[lastSceneName()] : GameObject.Find(lastSceneName()) : null;

	                // 마지막에 있는 호출한 씬이 없다 = 현재 씬 정보가 없다 일땐 예외처리
	            if (cur == null)
	            {
	                mIsLoading = false;
	                yield break;
	            }

				mSceneTemp[lastSceneName()] = cur;
				// 새 씬이 열리면서 띄우는 팝업(Layer)이 lastScene()으로 새 씬을 찾도록 먼저 쌓는다
				mSceneManager.Push(mNextSceneName);

				yield return StartCoroutine(pushSceneForCoroutine(curType == TYPE_INACTIVE ? cur : null, mNextSceneName, TYPE_INACTIVE, mNextData));
	            mIsLoading = false;
	            
				break;
			case SceneManager.ACTION_REPLACE:
				var last = mSceneManager.Count > 0 ? mSceneTemp.ContainsKey(lastSceneName()) ? mSceneTemp[lastSceneName()] : GameObject.Find(lastSceneName()) : null;
				yield return StartCoroutine(pushSceneForCoroutine(last, mNextSceneName, TYPE_DESTROY, mNextData));
				if (mSceneManager.Count > 0)
				{
					mSceneManager.Pop();
				}
				mSceneManager.Push(mNextSceneName);
				break;
			case SceneManager.ACTION_POP:
	            // 마지막 한 씬은 빼지 않는다: 그 아래 보여줄 씬이 없다
	            if (mSceneManager.Count > 1)
	            {
	                GameObject sceneObject = mSceneManager.Count > 0 ? GameObject.Find(mSceneManager.Peek()) : null;

	                if (sceneObject != null)
	                {
	                    GameObject.Destroy(sceneObject);
	                    mSceneManager.Pop();
	                }

	                mNextSceneName = lastSceneName(); //변경

	                yield return StartCoroutine(pushSceneForCoroutine(null, mNextSceneName, TYPE_ACTIVE, mNextData));
	                mIsLoading = false;
	            }
	            else
	            {
	                mIsLoading = false;
	            }

	            break;

	        case SceneManager.ACTION_POPFORNAME:
	            yield return StartCoroutine(popSceneForNameCoroutine(mNextSceneName, mNextData));
				break;
			}
		}
		finally
		{
			mIsLoading = false;
		}
	}

	/// <summary>
	/// 가장 하단에 있는 Scene을 리턴하는 함수
	/// </summary>
	/// <returns>The scene name.</returns>
	public string lastSceneName()
	{
		return mSceneManager.Peek();
	}

    /// <summary>
    /// 현재 카운트를 리턴하는 함수
    /// </summary>
    /// <returns></returns>
    public int countScene()
    {
        return mSceneManager.Count;
    }

	/// <summary>
	/// 가장 하단에 있는 Scene 컴포넌트를 리턴하는 함수
	/// </summary>
	/// <returns>The scene.</returns>
	public Scene lastScene()
	{
		return GameObject.Find(mSceneManager.Peek()).GetComponent<Scene>();
	}

	/// <summary>
	/// Action the specified action, sceneName and datas.
	/// </summary>
	/// <param name="action">Action.</param>
	/// <param name="sceneName">Scene name.</param>
	/// <param name="datas">Datas.</param>
	public void action(int action , string sceneName = null, Dictionary<string, object> datas = null)
	{
		mNextSceneName = sceneName;
		mNextData = datas;
		mNextAction = action;
	}

	/// <summary>
	/// sence에 가지고 있는 INformation을 key, value 값으로 넘겨 줄수 있으며
	/// Scene은 다음과 같이 getData를 호출 해서 가져 오면 됩니다.
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	/// <param name="datas">Datas.</param>
	public void pushScene(string sceneName, Dictionary<string, object> datas = null)
	{
		action(SceneManager.ACTION_PUSH, sceneName,datas); 
	}

	public void pushSceneForAdd(string sceneName, Dictionary<string, object> datas = null)
	{
		action(SceneManager.ACTION_PUSHFORADD, sceneName,datas); 
	}

	/// <summary>
	/// Replaces the scene.
	/// 스택에서 마지막에 있는 씬을 빼고 해당 씬을  deactivate 끄고 새로 불러온다.
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	/// <param name="datas">Datas.</param>
	public void replaceScene(string sceneName, Dictionary<string, object> datas = null)
	{
		action(SceneManager.ACTION_REPLACE, sceneName,datas); 
	}

	/// <summary>
	/// Pop the specified action, scenename and data.
	/// 현재 해당 씬을 없애고 바로 이전에 있던 씬을 떠올림.
	/// A -> B  B에서 Pop를 시키게 되면 B는 destroy 되고 A가 가운데 화면에 떠오릅니다. 
	/// </summary>
	/// <param name="data">Data.</param>
	public void popScene(Dictionary<string, object> datas = null)
	{
		action(SceneManager.ACTION_POP, null,datas); 

	}

	public void popSceneForName(string sceneName, Dictionary<string, object> datas = null)
	{
		action(SceneManager.ACTION_POPFORNAME, sceneName,datas); 
	}

	/// <summary>
	/// Pushes the scene for co routine.
	/// </summary>
	/// <param name="cur">Cur.</param>
	/// <param name="sceneName">Scene name.</param>
	/// <param name="type">Type.</param>
	/// <param name="datas">Datas.</param>
	private IEnumerator pushSceneForCoroutine(GameObject cur, string sceneName, int type ,Dictionary<string, object> datas = null)
	{
		//이미메모리에 해당 씬이 없음 
		if(type == TYPE_ACTIVE && !mSceneTemp.ContainsKey(sceneName))
		{	
			mIsLoading = false;
			Debug.LogError("Check your sceneName");
			yield break;
		}

		if(onFadeIn != null)
		{
			yield return StartCoroutine(onFadeIn());
		}

		switch(type)
		{
		case TYPE_INACTIVE:
			if(cur != null)
			{
				cur.SetActive(false);
			}
			break;

		default:
			if(cur != null)
			{
				GameObject.Destroy(cur);
			}
			break;
		}

		if(onSceneChanged != null)
		{
			onSceneChanged(sceneName);
		}

		#if !UNITY_EDITOR
        if (resourceAutoUnLoad)
        {
            Resources.UnloadUnusedAssets();
        }
		#endif
       switch(type)
        {
	        case TYPE_ACTIVE:

				mSceneTemp[sceneName].SetActive(true);
				mSceneTemp.Remove(sceneName);
	            break;
      		default:
	            AsyncOperation operation = Application.LoadLevelAdditiveAsync(sceneName);
	            while(!operation.isDone) yield return new WaitForEndOfFrame();
	            break;
        }


		if(datas != null)
		{
			GameObject sceneObject = GameObject.Find(sceneName);
			if(sceneObject != null)
			{
				sceneObject.GetComponent<Scene>().setDictionary(datas);
			}
		}

		if(onFadeOut != null)
		{
			yield return StartCoroutine(onFadeOut());
		}


       
	}
    
    private IEnumerator popSceneForNameCoroutine(string sceneName, Dictionary<string, object> datas = null)
    {
		if(onFadeIn != null)
		{
			yield return StartCoroutine(onFadeIn());
		}
		if(onSceneChanged != null)
		{
			onSceneChanged(sceneName);
		}

        while (mSceneManager.Count > 0)
        {
            string lastSceneName = mSceneManager.Peek();

            if(sceneName.Equals(lastSceneName)) 
            {
            	#if !UNITY_EDITOR
            	if(resourceAutoUnLoad)
				{
					Resources.UnloadUnusedAssets();
				}
				#endif
                if(mSceneTemp.ContainsKey(lastSceneName))
                {         
					mSceneTemp[sceneName].SetActive(true);
                	mSceneTemp.Remove(sceneName);
                }else
                {
                	AsyncOperation operation = Application.LoadLevelAdditiveAsync(sceneName);
                	while(!operation.isDone) 
                    {
                        yield return new WaitForEndOfFrame();  
                    }
                }
               
                if (datas != null)
                {
                    GameObject sceneObject = GameObject.Find(sceneName);

                    if (sceneObject != null)
                    {
                        sceneObject.GetComponent<Scene>().setDictionary(datas);
                    }
                }

                break;
            }else
            {
            	if(mSceneTemp.ContainsKey(lastSceneName)) 
            	{
            		Destroy(mSceneTemp[lastSceneName]);
            		mSceneTemp.Remove(lastSceneName);
            	}else
            	{
                	GameObject sceneObject = GameObject.Find(lastSceneName);
                    if (sceneObject != null)
                    {
                        GameObject.Destroy(sceneObject);
                    }
                }
            }

            mSceneManager.Pop();
        }


		if(onFadeOut != null)
		{
			yield return StartCoroutine(onFadeOut());
		}
    }


	/// <summary>
	/// 돌기 전에 노란 화면이 보이는? 진행중 페이드 인
	/// 돌아 온 후 돌아가는 화면이 사라짐 : 페이드 아웃 
	/// </summary>
	public delegate IEnumerator OnNotificationCoroutine ();
	public OnNotificationCoroutine onFadeIn { get; set; }
	public OnNotificationCoroutine onFadeOut { get; set; }


    /**씬을 이동시 전 씬에서 이벤트 처리를 하고자 하는 일이 있을때 사용된다. ex) 쿠키런의 Button관리*/
    public delegate void OnNotification ();
    public OnNotification onExit { get; set; }


    /**초기값 Set : 딜레이주되 씬 이동을 일어나는 시점에서 새로운 씬의 카메라에 있는 캔버스로 바꿔 줍니다. 아신지 ?*/
	public delegate void OnSceneChanged (string newSceneName);
	public OnSceneChanged onSceneChanged { get; set; }
}
