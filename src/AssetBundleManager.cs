/*
 * Downloads Unity asset bundles through the WWW cache and keeps each loaded bundle in a pool keyed
 * by its path. Later requests for the same path skip the download, and getObject can search every
 * loaded bundle. Callers run assetBundleRequest or assetBundleRequestArray as coroutines and learn
 * the outcome through the progress, complete and failed delegates. Setting isStop during a
 * download aborts it after the current frame, and unloadPool releases every bundle and empties the
 * pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO; 

//ab번들을 매니징할 class
public class AssetBundleManager : Singleton<AssetBundleManager>
{

    //다운로드 시작 -> 진행중 
	public delegate void OnDownLoadProgress (float f,int index ,int totalSize);
	/// <summary>
	/// Called only while the current bundle's progress is above zero, with that fraction, the
	/// bundle's 1-based position and the batch size.
	/// </summary>
	public OnDownLoadProgress downloadProgress { get; set; }
    
    //다운로드가 완료됐을 때
	public delegate void OnDownLoadNotification ();
	public OnDownLoadNotification downloadComplete { get; set; }

	//다운로드 실패
	public OnDownLoadNotification downloadFailed { get; set; }

	/// <summary>
    /// Pool -> path: string	assetBund :AssetBundle
    /// </summary>
	Dictionary<string,AssetBundle> assetPool = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// Reset at the start of each request and checked only after each frame of an unfinished
	/// download, so a bundle that completes without waiting a frame is never interrupted.
	/// </summary>
	public bool isStop = false;	// 강제 종료를 시도할수 있으니 체크
	/// <summary>
	/// AssetBundle 다운로드
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="version">Version.</param>
    // 다운로드
	public IEnumerator assetBundleRequest(string path, int version)
	{
		// Waits for the cache system so LoadFromCacheOrDownload can use the version number.
		while (!Caching.ready)
		{
			yield return null;
		}
		isStop = false;
		// A path already in the pool still fires downloadComplete, so callers get the same signal
		// as after a real download.
		if (assetPool.ContainsKey(path)) 
		{
			// 이미 받은 번들도 완료를 알린다 (배열 버전과 같이)
			if(downloadComplete != null)
			{
				downloadComplete();
			}
			yield break;
		}


		using (WWW asset = WWW.LoadFromCacheOrDownload(path, version))
		{
			//로딩이 완료될때 까지
			while (!asset.isDone)
			{
				float p = asset.progress;
				if(p > 0)
				{
					if(downloadProgress != null)
					{
						// A single request always reports itself as bundle 1 of 1; halfway
						// through, listeners get (0.5, 1, 1).
						downloadProgress(p, 1,1);
					}
				}
						
				yield return null; 

				if (isStop)
				{
					if(downloadFailed != null)
					{
						downloadFailed();
					}
					yield break;
				}
			}
            //download
			yield return asset;
            
			if (asset.error != null)
			{
				Debug.Log("error: " + asset.error);
                if (downloadFailed != null)
                {
                    downloadFailed();
                }
                yield break;
            }

			// The bundle is taken out before the using block disposes the WWW object.
			this.assetPool.Add(path, asset.assetBundle);
		}

		if(downloadComplete != null)
		{
			downloadComplete();
		}
	}

	/// <summary>
	/// AssetBundle 다운로드(여러개)
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="version">Version.</param>
	public IEnumerator assetBundleRequestArray(string[] path, int version)
	{
		while (!Caching.ready)
		{
			yield return null;
		}

        isStop = false;

		// Paths are fetched one after another. A stop or an error ends the whole batch with
		// downloadFailed and no downloadComplete, and bundles loaded earlier stay in the pool. An
		// empty array goes straight to downloadComplete.
		for (int i=0 ; i < path.Length ; i++ )
		{
				
			// A pooled path, including one repeated earlier in the same array, is skipped without
			// any progress call.
			if (assetPool.ContainsKey(path[i])) 
			{
				Debug.Log ("먹ㅁ거?");
			} 
			else 
			{
				using (WWW asset = WWW.LoadFromCacheOrDownload(path[i], version))
				{
					//로딩이 완료될때 까지
					while (!asset.isDone)
					{
						float p = asset.progress;
						if(p > 0)
						{
							if(downloadProgress != null)
							{
								// With three paths, the second bundle at 40% reports (0.4, 2, 3).
								downloadProgress(p, i+1, path.Length);
							}
						}
								
						yield return null; 

						if (isStop)
						{
							if(downloadFailed != null)
							{
								downloadFailed();
							}
							yield break;
						}
					}
                
					yield return asset;
                
					if (asset.error != null)
					{
						Debug.Log("error: " + asset.error);
						if(downloadFailed != null)
						{
							downloadFailed();
						}
						yield break;
					}

					this.assetPool.Add(path[i], asset.assetBundle);
				}
			}
		}

		if(downloadComplete != null)
		{
			downloadComplete();
		}
	}
    public UnityEngine.Object getObject(string name, System.Type type)
    {
        // Returns the first non-null match, checking bundles in the dictionary's enumeration
        // order, so when two bundles hold the same asset name the one enumerated first wins.
        // Returns null when no bundle has the asset or the pool is empty.
        Dictionary<string, AssetBundle>.Enumerator it = assetPool.GetEnumerator();
        while(it.MoveNext())
        {
            AssetBundle item = it.Current.Value;
            UnityEngine.Object asset = item.LoadAsset(name, type);
            if(asset != null)
            {
                return asset;
            }
        }
        return null;
    }
	public void unloadPool()
	{
		Dictionary<string, AssetBundle>.Enumerator it = assetPool.GetEnumerator();
		while(it.MoveNext())
		{
			AssetBundle item = it.Current.Value;
			// Unload(false) frees the bundle data but leaves objects already loaded from it in
			// use; clearing the pool makes the next request for these paths load them again.
			item.Unload(false);
        }
        assetPool.Clear();
	}
}
