/*
 * Runs one race. Start builds the track from the menu's PlayerSelection data or, when that
 * singleton is absent, from the DrawTrack's own settings, then lines the cars up on a grid just
 * behind the start line. EnablePlayers gives each car a reference back to this manager and, when
 * enabling, starts the CountingLaps coroutine, which each frame detects line crossings, records
 * finishing order and times, and feeds progress to the track line UI. HowManyPlayerFinnished both
 * counts finishers and, on a car's first count, retires it and speeds time up once every human is
 * done. When the loop ends, GameOver restores time, uploads the best human time and shows the end
 * screen.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ExtensionMethods;

public class GameManager : MonoBehaviour
{
    public Car[] _cars;
    public Sprite[] _icons;
    public Image[] _finishOrderIcons;
    public TMP_Text[] _finishOrderTimes;
    private float[] _lastCarDistancesOnTrack;
    private int[] _carLaps;
    private bool[] _carFinished;
    /// <summary>
    /// _humanPlayer counts human cars in Start, _humanFinished counts those that have finished, and
    /// _allHumanFinished makes SpeedUpGame run at most once.
    /// </summary>
    private int _humanPlayer = 0;
    private int _humanFinished = 0;
    private bool _allHumanFinished = false;

    public DrawTrack _drawTrack;
    public int _laps;
    public GameObject _gameOverScreen;
    public Transform _startingBlock;
    public Text _endTimerText;
    public TMP_Text _endTimerTMP;
    public UITrackLine _trackLine;
    private float[] _trackLinePosition;
    public TMP_Text _raceName;
    public LeaderboardHolder _leaderboardHolder;

    /// <summary>
    /// Finishing order slots, with index 0 for the winner; CountingLaps fills them and GameOver
    /// reads them to find the best human placement.
    /// </summary>
    public RaceTime[] _raceTimes = new RaceTime[4];

    private RaceTimer raceTimer;

    private EventSystem ES;

    void Start()
    {
        raceTimer = FindObjectOfType<RaceTimer>();
        ES = FindObjectOfType<EventSystem>();

        //If we launch from the game
        if (PlayerSelection._instance)
        {
            Debug.Log("Launched from game");
            _drawTrack.GenerateTrack(PlayerSelection._instance._trackData);
            _cars = PlayerSelection._instance._cars.ToArray();
        }
        else //if we are playing from the editor
        {
            Debug.Log("Launched from editor");
            _drawTrack.GenerateTrack(_drawTrack._checkPoints, _drawTrack._resolution, _drawTrack._biome);
        }
        _startingBlock.position = _drawTrack._track[0]._position;
        _startingBlock.rotation = Quaternion.LookRotation(_drawTrack._track[0]._forward, _drawTrack._track[0]._up);
        //Car initalization
        for (int i = 0; i < _cars.Length; i++)
        {
            // Grid slots sit just before the end of the lap, which puts them behind the start
            // line: Floor(i * 0.5) pairs cars into rows, so cars 0 and 1 are at trackLength - 10
            // and cars 2 and 3 at trackLength - 15.
            TrackPoint point = _drawTrack.FindDistancePointOnTrack(_drawTrack._trackLenght - 10 - Mathf.Floor(i * 0.5f) * 5);
            // Even indices are shifted 3 units to the left of the track centre and odd ones 3
            // units to the right, so each row holds two cars side by side.
            _cars[i].transform.position = point._point._position + point._point._right * 3 * (i % 2 == 0 ? -1 : 1);
            _cars[i].transform.rotation = Quaternion.LookRotation(point._point._forward, point._point._up);
            _cars[i].SetBiome(_drawTrack._biome);
            if (!_cars[i]._ai)
            {
                _humanPlayer++;
            }
        }
        // With no human car this is already true, so SpeedUpGame is never triggered.
        _allHumanFinished = _humanPlayer == 0;
        // The cursor stays hidden for the race and is shown again in GameOver.
        Cursor.visible = false;
    }

    public void EnablePlayers(bool enable)
    {

        for (int i = 0; i < _cars.Length; i++)
        {
            _cars[i]._manager = this;
            _cars[i].Enable(enable, true, true, false);
        }

        //Start the lap counter to know when the game is over
        if (enable)
            StartCoroutine(CountingLaps());
    }

    private IEnumerator CountingLaps()
    {
        // Infinity keeps the loop running until the second-to-last car finishes. After that the
        // race lasts lastToCrossDelay more seconds of scaled Time.time, which is only 0.375 real
        // seconds while timeScale is 8.
        float oneBeforeLastToCrossTime = Mathf.Infinity;
        float lastToCrossDelay = 3f;
        // Full race distance, used to turn a car's progress into the 0 to 1 track line value.
        float trackLineLenght = _drawTrack._trackLenght * _laps;
        _lastCarDistancesOnTrack = new float[_cars.Length];
        _carLaps = new int[_cars.Length];
        _carFinished = new bool[_cars.Length];
        _trackLinePosition = new float[_cars.Length];
        bool[] readyForNextTurn = new bool[_cars.Length];
        float halfTrackLength = _drawTrack._trackLenght * 0.5f;
        for (int i = 0; i < _lastCarDistancesOnTrack.Length; i++)
        {
            readyForNextTurn[i] = true;
            // Distances start at -10 so the first frame cannot look like a crossing. Laps start at
            // -1 because the grid is behind the line, so the first crossing brings a car to lap 0.
            _lastCarDistancesOnTrack[i] = -10;
            _carLaps[i] = -1;
        }
        _raceName.text = _drawTrack._trackName;
        while (Time.time < oneBeforeLastToCrossTime + lastToCrossDelay)
        {
            for (int i = 0; i < _cars.Length; i++)
            {
                //test if the car crosss the finish line
                if (_cars[i]._currentTrackPoint._distanceFromStart - _lastCarDistancesOnTrack[i] < -halfTrackLength && readyForNextTurn[i])
                {
                    // A crossing is a drop in distanceFromStart of more than half the track
                    // between frames: on a track of length 1000, going from 995 to 3 gives -992 <
                    // -500. readyForNextTurn must also be set, so jitter back and forth across the
                    // line counts only once.
                    _carLaps[i]++;
                    readyForNextTurn[i] = false;
                    if (_carLaps[i] >= _laps)
                    {
                        //car has finished
                        int howManyFinished = HowManyPlayerFinnished();
                        // HowManyPlayerFinnished already counts this car, so howManyFinished - 1
                        // is its 0-based finishing slot; for example, the second car to finish
                        // gets slot 1.
                        _raceTimes[howManyFinished - 1] = raceTimer.GetCurrentTime(_cars[i]._ai);
                        _finishOrderIcons[howManyFinished - 1].sprite = _icons[i];
                        _finishOrderTimes[howManyFinished - 1].text = _raceTimes[howManyFinished - 1]._formatedTime;
                        //if only one player is left, last to cross threashold is set to now
                        if (howManyFinished == _carLaps.Length - 1)
                        {
                            // With one car left, the end delay starts now, and slot 3 gets the
                            // remaining car's icon and a zero time.
                            oneBeforeLastToCrossTime = Time.time;
                            for (int j = 0; j < _cars.Length; j++)
                            {
                                if (_carLaps[j] < _laps)
                                {
                                    _finishOrderIcons[3].sprite = _icons[j];
                                    _raceTimes[3] = new RaceTime(0, _cars[i]._ai);
                                    _finishOrderTimes[3].text = _raceTimes[3]._formatedTime;
                                }
                            }
                        }
                        //if all players have finished, go to the final part of the animation (game over shortly after)
                        else if (howManyFinished == _carLaps.Length)
                        {
                            // Zero makes the while condition false at the next check, so the race
                            // ends without waiting for the delay. With a single car, this is the
                            // only branch reached.
                            oneBeforeLastToCrossTime = 0;
                        }
                    }
                }
                //if cars are in the middle of the lap, then the player is ready for next turn
                if (_cars[i]._currentTrackPoint._distanceFromStart > halfTrackLength * 0.5f && _cars[i]._currentTrackPoint._distanceFromStart < halfTrackLength)
                    readyForNextTurn[i] = true;

                // The rearm test above accepts distances between a quarter and half of the track,
                // which is 250 to 500 on a track of length 1000. Storing this frame's distance
                // after the tests makes the next crossing test compare consecutive frames.
                _lastCarDistancesOnTrack[i] = _cars[i]._currentTrackPoint._distanceFromStart;
                // The track line value runs from 1 at the start to 0 at the finish. With 3 laps on
                // a track of length 1000, lap 1 at distance 500 gives 1 - 1500/3000 = 0.5. On the
                // grid, lap -1 gives a negative ratio that is clamped to 0, so the value is 1.
                _trackLinePosition[i] = 1 - Mathf.Clamp01((_cars[i]._currentTrackPoint._distanceFromStart + _drawTrack._trackLenght * _carLaps[i]) / trackLineLenght);
            }
            _trackLine.UpdateTrackLine(_trackLinePosition);
            // Yielding null repeats the check once per frame.
            yield return null;
        }

        GameOver();
    }

    private void GameOver()
    {
        // Undoes the 8x speed set by SpeedUpGame.
        Time.timeScale = 1;

        //extract player time
        int playerTimeIndex = -1;
        // Slots are in finishing order, so the first non-AI time is the best human result.
        for (int i = 0; i < _raceTimes.Length; i++)
        {
            if (!_raceTimes[i]._ai) { playerTimeIndex = i; break; }
        }
        // if human players exist we upload the best record on steam
        if (playerTimeIndex != -1)
        {
            // The best human time is turned into an integer score for the Steamworks leaderboard
            // list, and the shared leaderboard display is then refreshed.
            int score = _raceTimes[playerTimeIndex]._time.TimeToScore();
            LeaderboardControl._instance._leaderboardList.UploadScoreKeepBest(score);
            LeaderboardControl._instance.RefreshLeaderboard();
        }
        if(PlayerSelection._instance)
            _leaderboardHolder.SetLeaderboard(PlayerSelection._instance._trackData._leaderBoard);
        for (int i = 0; i < _cars.Length; i++)
        {
            _cars[i].Enable(false, false, false, _carLaps[i] < _laps);
        }
        _gameOverScreen.SetActive(true);
        // Selecting the end screen's first child gives keyboard or pad navigation a starting point
        // there. The SetPause component on the EventSystem object is turned off while the end
        // screen is up.
        ES.SetSelectedGameObject(_gameOverScreen.transform.GetChild(0).gameObject);
        ES.GetComponent<SetPause>().enabled = false;
        Cursor.visible = true;

        raceTimer.StopTimer();
        _endTimerText.text = raceTimer.formatedTimer;
    }

    /// <summary>
    /// Counts cars with at least _laps laps, including a car that has just crossed. On a car's
    /// first count, it is marked in _carFinished and disabled with its last Enable flag set. Human
    /// finishers are tallied so that time speeds up once all humans are done.
    /// </summary>
    private int HowManyPlayerFinnished()
    {
        int howManyFinished = 0;
        for (int i = 0; i < _carLaps.Length; i++)
        {
            if (_carLaps[i] >= _laps)
            {
                //if this is the first time the car has finished, then it boost up to the winning pace

                if (!_carFinished[i])
                {
                    _carFinished[i] = true;
                    _cars[i].Enable(false, false, false, true);
                    if (!_cars[i]._ai)
                    {
                        _humanFinished++;
                        //when all human players have finish, speed up the game
                        if (_humanFinished == _humanPlayer && !_allHumanFinished)
                        {
                            _allHumanFinished = true;
                            SpeedUpGame();
                        }
                    }
                }
                howManyFinished++;
            }
        }
        return howManyFinished;
    }

    /// <summary>
    /// Runs scaled time eight times faster so the remaining AI cars finish quickly; GameOver sets
    /// it back to 1.
    /// </summary>
    private void SpeedUpGame()
    {
        Time.timeScale = 8f;
    }
}
