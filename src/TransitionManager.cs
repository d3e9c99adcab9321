/*
 * Persistent singleton that fades a full-screen image between scenes. SetScene starts Closing,
 * which raises the alpha along the close curve in unscaled time. AsyncLoading then raises the
 * event, resets time scale and loads the scene. The sceneLoaded callback starts Opening, which
 * waits, fades out along the open curve and ends at alpha 0. _inTransition keeps the two fades
 * from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using System;


public class TransitionManager : MonoBehaviour
{
    public static TransitionManager _instance;

    public Image _transitionImage;
    private string _sceneToLoad;

    [Header("Animation")]
    public float _openDelay = 1;
    public float _transitionDuration;
    public AnimationCurve _closeAnimation, _openAnimation;

    public UnityEvent OnSceneIsGoingToChange;

    private bool _inTransition;

    public UnityAction action;

    private void Awake()
    {
        // A second manager, for example one found in a newly loaded scene, destroys itself so the
        // first one stays.
        if (_instance != null) { Destroy(gameObject); return; }
        DontDestroyOnLoad(this.gameObject);
        _instance = this;

        // Stays subscribed for the life of the singleton, so every scene load, including ones not
        // started here, triggers an opening fade.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!_inTransition)
            StartCoroutine(Opening());
    }

    public void SetScene(string name)
    {
        _sceneToLoad = name;
        // During a running Closing this only swaps the scene that will load; during Opening the
        // request is stored but nothing loads.
        if (!_inTransition)
            StartCoroutine(Closing());
    }

    IEnumerator Opening()
    {
        _inTransition = true;

        // WaitForSeconds uses scaled time, which AsyncLoading has set to 1 before the scene
        // arrives.
        yield return new WaitForSeconds(_openDelay);

        float t = 0;
        Color color = _transitionImage.color;
        while (t < _transitionDuration)
        {

            // Normalised time from 0 up to below 1; for example, t = 0.25 with a 0.5 s duration
            // gives 0.5. With a duration of 0 the loop is skipped.
            float duration = t / _transitionDuration;
            color.a = _openAnimation.Evaluate(duration);
            _transitionImage.color = color;

            t += Time.unscaledDeltaTime;
            yield return null;
        }

        color.a = 0;
        _transitionImage.color = color;
        _inTransition = false;
    }


    IEnumerator Closing()
    {
        _inTransition = true;

        float t = 0;
        Color color = _transitionImage.color;
        while (t < _transitionDuration)
        {
            float duration = t / _transitionDuration;
            color.a = _closeAnimation.Evaluate(duration);
            _transitionImage.color = color;

            t += Time.unscaledDeltaTime;
            yield return null;
        }

        // The image keeps the last curve value it was given, since no final alpha is set before
        // loading.
        StartCoroutine(AsyncLoading());

        // Cleared right after loading starts, so the sceneLoaded callback can start Opening.
        _inTransition = false;
    }

    IEnumerator AsyncLoading()
    {
        OnSceneIsGoingToChange.Invoke();
        Time.timeScale = 1;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(_sceneToLoad,LoadSceneMode.Single);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        
    }
}
