/*
 * Runs a screen fade as a single persistent instance and then calls back the object that asked for
 * it. Fade stores the caller and starts a coroutine that sets the "Fade" animator trigger and
 * waits until readyToGo is true. It then broadcasts ExecuteAfterFade to the caller and its
 * children. readyToGo changes only through ActivateReadyToGo and Deactivate, which are public.
 */
using System.Collections;
using UnityEngine;

public class FaderCanvas : MonoBehaviour
{
    private static FaderCanvas instance;

    public static FaderCanvas Instance
    {
        get { return instance; }
    }

    private bool readyToGo;
    /// <summary>
    /// Only one caller is held: a second Fade before the first finishes replaces it, and both
    /// waiting coroutines then broadcast to the newer caller.
    /// </summary>
    private GameObject caller;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);

            instance = this;
        }
    }

    public void ActivateReadyToGo()
    {
        this.readyToGo = true;
    }

    public void Deactivate()
    {
        this.readyToGo = false;
    }

    public void Fade(GameObject caller)
    {
        this.caller = caller;
        StartCoroutine(FadeAndExecute());
    }

    IEnumerator FadeAndExecute()
    {
        GetComponent<Animator>().SetTrigger("Fade");

        // If readyToGo is still true from an earlier fade and Deactivate was not called, this wait
        // passes without waiting for the new animation.
        yield return new WaitUntil(() => readyToGo == true);

        this.caller.BroadcastMessage("ExecuteAfterFade");
    }

    private void OnDestroy()
    {
        StopCoroutine(FadeAndExecute());
    }

    private void OnDisable()
    {
        StopCoroutine(FadeAndExecute());
    }
}
