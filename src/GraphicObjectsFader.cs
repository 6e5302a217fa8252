using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GraphicObjectsFader : MonoBehaviour
{
    [SerializeField]
    bool repeat = false;
    [SerializeField]
    float fadeTime = 0.5f;
    [SerializeField]
    Color from = Color.white;
    [SerializeField]
    Color to = Color.green;
    [SerializeField]
    AnimationCurve fadingCurve;


    [SerializeField]
    MaskableGraphic[] images_textsToFade;
    float time;
    List<Color> originalColors;
    Coroutine fadeCoroutine;

    Color currentColor = Color.white;

    void Awake()
    {
        // Colours are captured once here. Reset restores them by index, so the list order matches
        // images_textsToFade.
        originalColors = new List<Color>();
        foreach (MaskableGraphic graphic in images_textsToFade)
        {
            originalColors.Add(graphic.color);
        }
    }

    void OnDisable()
    {
        // Stopping before Reset means a disabled fader is left with its original colours.
        StopFade();
        Reset();
    }

    public void Reset()
    {
        for (int i = 0; i < images_textsToFade.Length; i++)
        {
            images_textsToFade[i].color = originalColors[i];
        }
    }

    public void StartFade()
    {
        // Each call starts another coroutine and keeps only the newest handle for StopFade.
        fadeCoroutine = StartCoroutine(FadeTo());
    }

    public void StopFade()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
    }

    IEnumerator FadeTo()
    {
        currentColor = from;
        time = 0;

        // Without repeat, the loop ends on the first frame past fadeTime. With repeat, it runs
        // until stopped.
        while ((repeat) || time <= fadeTime)
        {
            time += Time.deltaTime;
            // With repeat, wraps elapsed time into one cycle. For example, fadeTime 0.5 and time 0.7
            // gives 0.2, which is normalised to 0.4 before the curve. Without, it stops at the end.
            float t = repeat ? Mathf.Repeat(time, fadeTime) : Mathf.Min(time, fadeTime);
            // Divide by the duration to normalize the procedural loop.
            t /= fadeTime;
            // Finally, evaluate the whole thing on the current lerped value.
            currentColor = Color.Lerp(from, to, fadingCurve.Evaluate(t));
            

            for (int i = 0; i < images_textsToFade.Length; i++)
            {
                images_textsToFade[i].color = currentColor;
            }

            yield return null;
        }
    }
}
