// Replacement for the outside AutoFade script: nothing is drawn; the level loads once the fade-out
// time has passed.
using System.Collections;
using UnityEngine;

public class AutoFade : MonoBehaviour
{
    public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color)
    {
        var fade = new GameObject("AutoFade");
        DontDestroyOnLoad(fade);
        AutoFade autoFade = fade.AddComponent<AutoFade>();
        autoFade.StartCoroutine(autoFade.Fade(level, fadeOutTime));
    }

    private IEnumerator Fade(string level, float fadeOutTime)
    {
        yield return new WaitForSeconds(fadeOutTime);
        Application.LoadLevel(level);
        Destroy(gameObject);
    }
}
