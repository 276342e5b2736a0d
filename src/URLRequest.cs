/*
 * Runs HTTP requests as coroutines on throwaway GameObjects, so static callers need no
 * MonoBehaviour of their own. Post, Get and GetTexture each create a GameObject, attach
 * MonoBehaviourEmpty and start IRequest or IRequestTexture on it. The coroutine polls the WWW each
 * frame, reports through the callback and then destroys that object. All requests share the static
 * Domain, which is put in front of the given path, so Domain must be set before any call. IRequest
 * reports failure as a fixed JSON string, while IRequestTexture passes null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public delegate void WWWCallBack(string data);
public delegate void WWWErrorCallBack(string ErrorInfo);

public class URLRequest
{
    public static string Domain;
    public static string DirectoryPath;
    public static string PingFile;

    /// <summary>
    /// The temporary object's name carries the URL, which shows in the scene hierarchy while the
    /// request runs.
    /// </summary>
    public static void Post(string URL, Dictionary<string, string> Data, WWWCallBack CallBack = null, WWWErrorCallBack ErrorCallBack = null)
    {
        GameObject tempObj = new GameObject("url_" + URL);
        tempObj.AddComponent<MonoBehaviourEmpty>().StartCoroutine(IRequest(URL, Data, CallBack, tempObj));
    }

    /// <summary>
    /// Passing null Data makes IRequest build a plain request with no form.
    /// </summary>
    public static void Get(string URL, WWWCallBack CallBack = null, WWWErrorCallBack ErrorCallBack = null)
    {
        GameObject tempObj = new GameObject("Co-routine (GET)");
        tempObj.AddComponent<MonoBehaviourEmpty>().StartCoroutine(IRequest(URL, null, CallBack, tempObj));
    }

    /// <summary>
    /// On success the given texture is filled in place, and CallBack receives a flag rather than
    /// the image data.
    /// </summary>
    public static void GetTexture(string URL, Dictionary<string, string> Data, Texture2D texture = null, WWWCallBack CallBack = null, WWWErrorCallBack ErrorCallBack = null)
    {
        GameObject tempObj = new GameObject("Co-routine (Texture)");
        tempObj.AddComponent<MonoBehaviourEmpty>().StartCoroutine(IRequestTexture(URL, Data, CallBack, tempObj, texture));
    }

    /// <summary>
    /// Polls once per frame and gives up once the accumulated frame time passes five seconds. A
    /// timeout and an empty body both produce the same {"success":"0"} marker.
    /// </summary>
    static IEnumerator IRequest(string File, Dictionary<string, string> Data = null, WWWCallBack CallBack = null, GameObject TempObject = null)
    {
        float timeOut = 5f;
        WWW www;
        if (Data != null)
        {
            WWWForm form = new WWWForm();

            foreach (var d in Data)
            {
                form.AddField(d.Key, d.Value);
            }
            // A WWW built with a form sends a POST; the one built without a form sends a GET.
            www = new WWW(Domain + "/" + File, form);
        }
        else
        {
            www = new WWW(Domain + "/" + File);
        }
        float timer = 0f;
        bool failed = false;
        while (!www.isDone)
        {
            if (timer > timeOut)
            {
                failed = true;
                break;
            }
            // Time.deltaTime is scaled game time, so with Time.timeScale at 0 the timer never
            // advances and the timeout never fires.
            timer += Time.deltaTime;
            yield return null;
        }
        if (failed)
        {
            // The unfinished WWW is released before the failure marker is sent.
            www.Dispose();
            if (CallBack != null)
            {
                CallBack("{\"success\":\"0\"}");
            }
        }
        else if (www.isDone)
        {
            if (CallBack != null)
            {
                string s = www.text;

                // An empty body gets the same failure marker as a timeout.
                if (s == string.Empty)
                {
                    CallBack("{\"success\":\"0\"}");
                }
                else
                {
                    CallBack(s);
                }
            }
            www.Dispose();
        }
        else
        {
            CallBack("{\"success\":\"0\"}");
        }
        // The host object is removed only after the callback has run.
        if (TempObject != null)
        {
            GameObject.Destroy(TempObject);
        }
    }

    static IEnumerator IRequestTexture(string File, Dictionary<string, string> Data = null, WWWCallBack CallBack = null, GameObject TempObject = null, Texture2D texture = null)
    {
        // Texture downloads give up after three seconds of game time instead of five.
        float timeOut = 3f;
        WWW www;
        if (Data != null)
        {
            WWWForm form = new WWWForm();

            foreach (var d in Data)
            {
                form.AddField(d.Key, d.Value);
            }
            www = new WWW(Domain + "/" + File, form);
        }
        else
        {
            www = new WWW(Domain + "/" + File);
        }
        float timer = 0f;
        bool failed = false;

        while (!www.isDone)
        {
            if (timer > timeOut)
            {
                failed = true;
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        if (failed)
        {
            www.Dispose();
            if (CallBack != null)
            {
                CallBack(null);
            }
        }
        else if (www.isDone)
        {
            if (CallBack != null)
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    CallBack(null);
                }
                else
                {
                    // Fills the texture the caller passed in, if any; the callback receives only a flag.
                    if (texture != null)
                    {
                        www.LoadImageIntoTexture(texture);
                    }
                    // "1" means loaded, and a timeout or a failed download passes null.
                    CallBack("1");
                }
            }
            www.Dispose();
        }
        else
        {
            CallBack(null);
        }
        if (TempObject != null)
        {
            GameObject.Destroy(TempObject);
        }
    }

}
