/*
 * Downloads a texture from a URL and passes it to subscribers: Create makes a host GameObject,
 * LoadTexture starts a coroutine, and the coroutine raises OnLoad with the texture, or with null
 * on error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class WWWTextureLoader : MonoBehaviour
{
    private string _url;
    /// <summary>
    /// Starts as an empty handler so raising it without subscribers does not throw.
    /// </summary>
    private Action<Texture2D> _onLoad = texture => { };
    public event Action<Texture2D> OnLoad { add { _onLoad += value; } remove { _onLoad -= value; } }

    public static WWWTextureLoader Create()
    {
        // Create Object.
        var obj = new GameObject("WWWTextureLoader");

        // Adding Component.
        return obj.AddComponent<WWWTextureLoader>();
    }

    public void LoadTexture(string url)
    {
        this._url = url;
        StartCoroutine(LoadCoroutin());
    }

    private IEnumerator LoadCoroutin()
    {
        // Load texture.

        WWW www = new WWW(_url);
        // Suspends the coroutine until the download finishes.
        yield return www;

        // If it is sucesses.
        if (www.error == null)
        {
            // Call event.
            _onLoad(www.texture);
        }
        else
        {
            // Call event for failing.
            _onLoad(null);
        }
        // Runs after either outcome.
        www.Dispose();
    }
}
