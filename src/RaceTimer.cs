/*
 * Runs the race clock. StartTimer records the start time and starts a coroutine that, after the
 * set delay, rewrites the elapsed time and its text every frame until StopTimer. RaceTime takes a
 * snapshot of a time together with its FormatTime text and an ai flag.
 */
using ExtensionMethods;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceTimer : MonoBehaviour
{
    public Text timerText;
    [SerializeField] private float delay;
    [SerializeField] private float startTimer;
    private float endTimer;
    [HideInInspector] public float timer;
    private bool raceStarted;

    public string formatedTimer;


    public RaceTime GetCurrentTime(bool ai = true)
    {
        return new RaceTime(this.timer, ai);
    }

    public void StartTimer()
    {
        startTimer = Time.time;
        StartCoroutine(Timing());
    }

    public void StopTimer()
    {
        endTimer = this.timer;
        raceStarted = false;
    }

    private IEnumerator Timing()
    {
        yield return new WaitForSeconds(delay);
        raceStarted = true;

        while(raceStarted)
        {
            // Time is measured from the StartTimer call, so with a 3 s delay the first value shown
            // is about 3. Time.time follows timeScale, so time spent paused at scale 0 is not
            // counted.
            timer = Time.time - startTimer;
            formatedTimer = timer.FormatTime();
            timerText.text = formatedTimer;
            yield return null;
        }
    }
}

[System.Serializable]
public struct RaceTime
{
    public float _time;
    public string _formatedTime;
    public bool _ai;

    public RaceTime(float time, bool ai = true)
    {
        _time = time;
        _formatedTime = time.FormatTime();
        _ai = ai;
    }
}
