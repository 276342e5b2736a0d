using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene once the fade has run, from a coroutine on an object kept across the load. The fade in the
/// given colour is drawing, which this code leaves to the engine.
/// </summary>
public class Transition : MonoBehaviour
{
    public static void LoadLevel(string scene, float duration, Color color)
    {
        GameObject holder = new GameObject("Transition");
        DontDestroyOnLoad(holder);
        holder.AddComponent<Transition>().StartCoroutine(Load(scene, duration, holder));
    }

    private static IEnumerator Load(string scene, float duration, GameObject holder)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }
        SceneManager.LoadScene(scene);
        Destroy(holder);
    }
}
