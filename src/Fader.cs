/*
 * Fades the overlay Image that sits over every scene. Fade moves the Image's alpha a step each
 * frame, over fade_time seconds: In toward opaque, Out toward clear. FadeAndLoadScene fades, then
 * loads the named scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public enum FadeDirection
    {
        In,
        Out
    }

    public float fade_time = 1f;

    private Image overlay;

    void Awake()
    {
        overlay = GetComponent<Image>();
    }

    public IEnumerator Fade(FadeDirection fadeDirection)
    {
        float target = (fadeDirection == FadeDirection.In) ? 1f : 0f;
        Color color = overlay.color;

        while (color.a != target)
        {
            color.a = Mathf.MoveTowards(color.a, target, Time.deltaTime / fade_time);
            overlay.color = color;
            yield return null;
        }
    }

    public IEnumerator FadeAndLoadScene(FadeDirection fadeDirection, string sceneToLoad)
    {
        yield return StartCoroutine(Fade(fadeDirection));

        SceneManager.LoadScene(sceneToLoad);
    }
}
