/*
 * Reports met score tasks to a remote endpoint, identifying the device by an Android ID header.
 * The check runs only when a particular package is installed, and it starts one posting coroutine
 * for each qualifying task; the instance persists across scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class GameTaskOffer : MonoBehaviour
{
    public static GameTaskOffer Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        } else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void DetectTaskOfferGame()
    {
        if (!GameMasterAds.Instance.CheckInstallParkageName("com.imoney.cashout"))
        {
            return;
        }
        for (int i = 0; i < GameMasterAds.TASK_SCORE.Count; i++)
        {
            // A task qualifies when the stored endless best score, 0 if never saved, reaches its
            // value: a best of 120 against values 100 and 150 posts only the first.
            if (PlayerPrefs.GetInt("Game.bestScoreEndless") >= GameMasterAds.TASK_SCORE_INSTALLID[i].value)
            {
                StartCoroutine(RequestDoneTaskGame(GameMasterAds.TASK_SCORE_INSTALLID[i]));
            } 
        }
    }

    public IEnumerator RequestDoneTaskGame(GameTask gameTask)
    {
        string androidId = StringUtils.GetUUIDAndroid();

        WWWForm form = new WWWForm();
        form.AddField("package_name", gameTask.package_name);
        form.AddField("task_id", gameTask.id);
        
        using UnityWebRequest uwr = UnityWebRequest.Post(StringUtils.GAME_TASK, form);
        uwr.SetRequestHeader("H-Offer-version", "1.0");
        uwr.SetRequestHeader("H-Offer-token", androidId);
        yield return uwr.SendWebRequest();

        // Only transport failures end silently; a reply with an HTTP error status still reaches
        // the log.
        if (uwr.isNetworkError)
        {
            yield break;
        }
        else
        {
            Debug.Log("Received: " + uwr.downloadHandler.text);
        }
    }
}
