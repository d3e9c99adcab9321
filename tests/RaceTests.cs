using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Jobs 3 (drive a car), 4 (run a race) and 5 (follow the race), and the rules a race
    /// rests on.</summary>
    public class RaceTests : GameTest
    {
        private const int CarLayer = Example.Game.CarLayer, GhostLayer = Example.Game.GhostCarLayer;
        private DrawTrack _track;

        /// <summary>The first track and a car per key on it, 30 units apart, enabled as a race
        /// enables them (KeyCode.None: AI).</summary>
        private Car[] Cars(params KeyCode[] keys)
        {
            var cars = new Car[keys.Length];
            GameManager manager = null;
            EngineHost.Build(() =>
            {
                _track = Example.Scenes.Track(null);
                for (int i = 0; i < keys.Length; i++)
                    cars[i] = Example.Scenes.Car("Car" + i, _track);
                // Holds the cars for their ghost respawn; it runs no race.
                manager = Example.Scenes.Add<GameManager>(Example.Scenes.Obj("GameManager"), m => m.enabled = false);
            });
            _track.GenerateTrack(Example.Game.Tracks[0]);
            manager._cars = cars;
            for (int i = 0; i < keys.Length; i++)
            {
                TrackPoint point = _track.FindDistancePointOnTrack(5 + 30 * i);
                cars[i].transform.position = point._point._position;
                cars[i].transform.rotation = Quaternion.LookRotation(point._point._forward, point._point._up);
                cars[i]._inputKey = keys[i];
                cars[i]._manager = manager;
                cars[i].SetBiome(_track._biome);
                cars[i].Enable(true);
            }
            return cars;
        }

        private static float Speed(Car car)
        {
            return car.GetComponent<Rigidbody>().velocity.magnitude;
        }

        /// <summary>Runs frames until the condition holds, failing after the given game seconds.</summary>
        private static void RunUntil(Func<bool> done, float seconds)
        {
            float end = Time.time + seconds;
            while (!done())
            {
                Assert.True(Time.time < end, "still waiting at " + Time.time + " s");
                EngineHost.Frame();
            }
        }

        /// <summary>Plays the menus as example/race.txt does: Play, A joins, Go, Go with the first
        /// track (Acorn Oval). Returns the race once its scene is loaded.</summary>
        private static GameManager RaceFromTheMenus()
        {
            EngineHost.LoadScene("MainMenu");
            EngineHost.Run(1);
            EngineHost.Tap(KeyCode.Return);
            EngineHost.Run(2);
            EngineHost.Tap(KeyCode.A);
            EngineHost.Tap(KeyCode.Return);
            EngineHost.Run(2);
            EngineHost.Tap(KeyCode.Return);
            RunUntil(() => Object.FindObjectOfType<GameManager>() != null, 2);
            return Object.FindObjectOfType<GameManager>();
        }

        /// <summary>A race at GO whose cars stand still, so that tests move them along the track.</summary>
        private static GameManager ScriptedRace(GameManager race)
        {
            RunUntil(() => Object.FindObjectOfType<StartingBlock>().starterText.text == "GO !!", 6);
            foreach (Car car in race._cars)
                car.Enable(false);
            return race;
        }

        /// <summary>Puts the car at each distance along the track in turn, a frame each.</summary>
        private static void Drive(GameManager race, int car, params float[] distances)
        {
            foreach (float distance in distances)
            {
                race._cars[car]._currentTrackPoint = race._drawTrack.FindDistancePointOnTrack(distance);
                EngineHost.Frame();
            }
        }

        /// <summary>From the grid: across the line, then two laps through the middle of the track.</summary>
        private static void Finish(GameManager race, int car)
        {
            float length = race._drawTrack._trackLenght;
            Drive(race, car, 1, 0.4f * length, 0.9f * length, 1, 0.4f * length, 0.9f * length, 1);
        }

        private static bool InView(Camera camera, Vector3 point)
        {
            Vector3 p = camera.transform.InverseTransformPoint(point);
            float half = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
            return p.z > 0 && Mathf.Abs(p.x) <= half * camera.aspect && Mathf.Abs(p.y) <= half;
        }

        [Fact]
        public void AiCarFollowsTheTrackAndHumanCarDrivesWhileItsKeyIsHeld()
        {
            Car[] cars = Cars(KeyCode.None, KeyCode.A);
            Car ai = cars[0], human = cars[1];
            Vector3 parked = human.transform.position;
            float offCentre = 0;
            for (int i = 0; i < 4 * 60; i++)
            {
                EngineHost.Frame();
                offCentre = Mathf.Max(offCentre, Vector3.Distance(ai.transform.position, _track.FindClosestPointOnTrack(ai.transform.position)._point._position));
            }
            // The AI went round the first bend on the road, facing its way, at full speed.
            Assert.InRange(ai._currentTrackPoint._distanceFromStart, 40, 80);
            Assert.InRange(offCentre, 0, 2);
            Assert.True(Vector3.Dot(ai.transform.forward, ai._currentTrackPoint._point._forward.normalized) > 0.9f);
            Assert.True(Speed(ai) > 10);
            Assert.True(ai.GetComponentInChildren<Animator>().GetBool("Running"));
            // The human car waits for its key, drives while it is held and slows down once released.
            Assert.True(human.transform.position == parked);
            Assert.False(human.GetComponentInChildren<Animator>().GetBool("Running"));
            EngineHost.Press(KeyCode.A);
            EngineHost.Run(1);
            float held = Speed(human);
            Assert.True(held > 5);
            EngineHost.Release(KeyCode.A);
            EngineHost.Run(1);
            Assert.True(Speed(human) < held / 2);
        }

        [Theory]
        [InlineData(-30, 0)] // below _killY: at once
        [InlineData(30, 2)] // in the air: after _respawnTime
        [InlineData(0, 5)] // on the road without moving along it: after 5 s
        public void CarRespawnsAtItsLastSafePoint(float lift, float after)
        {
            Car car = Cars(KeyCode.A)[0];
            TrackPoint safe = car._lastSafeTrackPoint;
            car.transform.position += Vector3.up * lift;
            RunUntil(() => car.gameObject.layer == GhostLayer, after + 1);
            Assert.InRange(Time.time, after, after + 0.1f);
            Assert.True(car.transform.position == safe._point._position + safe._point._up);
            Assert.True(car.GetComponent<Rigidbody>().velocity == Vector3.zero);
        }

        [Fact]
        public void RespawnedCarIsAGhostUntilNoCarIsWithin10Units()
        {
            Car[] cars = Cars(KeyCode.A, KeyCode.B);
            Car car = cars[0], other = cars[1];
            Vector3 home = other.transform.position;
            Material body = car._blinkRenderers[0].material;
            other.transform.position = car.transform.position + car.transform.right * 4;
            car.transform.position += Vector3.down * 30;
            EngineHost.Run(3);
            Assert.Equal(GhostLayer, car.gameObject.layer);
            Assert.Equal(1, body.GetFloat("_BlinkIntensity"));
            other.transform.position = home;
            EngineHost.Frame();
            Assert.Equal(CarLayer, car.gameObject.layer);
            Assert.Equal(0, body.GetFloat("_BlinkIntensity"));
        }

        [Fact]
        public void CarHitsSoundOnCarsOnlyAndSqueakAtMostOnceASecond()
        {
            Car[] cars = Cars(KeyCode.A, KeyCode.B);
            Car car = cars[0], other = cars[1];
            Vector3 home = other.transform.position;
            AudioSource source = car.GetComponentsInChildren<AudioSource>().Single(s => s.name == "HitSource");
            Action bump = () =>
            {
                other.transform.position = car.transform.position;
                EngineHost.Run(0.05f);
                other.transform.position = home;
                EngineHost.Run(0.05f);
            };
            // A car: hit and squeak; again at once: hit only; a second later: both; a ghost car
            // (and the road under the car) makes no sound.
            bump();
            bump();
            EngineHost.Run(1);
            bump();
            other.gameObject.layer = GhostLayer;
            bump();
            Assert.Equal("Hit Squeak Hit Hit Squeak", string.Join(" ", source.oneShots.Select(c => c.name.TrimEnd('1', '2'))));
        }

        [Fact]
        public void RaceFromTheMenusRunsToTheGameOverAndUploadsTheHumanTime()
        {
            // An earlier, worse time.
            SteamStandIn.SetScore("Acorn Oval", SteamStandIn.LocalUser, 99999);
            GameManager race = RaceFromTheMenus();
            UnityEngine.UI.Text countdown = Object.FindObjectOfType<StartingBlock>().starterText;
            Car car = race._cars[0];
            float length = race._drawTrack._trackLenght, last = 0, scaleWhileRacing = 1, scaleAtFinish = 0;
            int crossings = 0, crossingsAtFinish = 0;
            var shown = new List<string>();
            EngineHost.Press(KeyCode.A);
            RunUntil(() =>
            {
                if (countdown.text != "" && (shown.Count == 0 || shown.Last() != countdown.text))
                    shown.Add(countdown.text);
                float distance = car._currentTrackPoint._distanceFromStart;
                crossings += distance < last - length / 2 ? 1 : 0;
                last = distance;
                if (race._finishOrderIcons.Any(i => i.sprite == race._icons[0]))
                {
                    if (scaleAtFinish == 0)
                    {
                        scaleAtFinish = Time.timeScale;
                        crossingsAtFinish = crossings;
                    }
                }
                else
                    scaleWhileRacing = Mathf.Max(scaleWhileRacing, Time.timeScale);
                return race._gameOverScreen.activeSelf;
            }, 90);

            Assert.Equal(new[] { "3", "2", "1", "GO !!" }, shown);
            // The start crossing is lap 0: the human finishes at its third crossing of the line.
            Assert.Equal(3, crossingsAtFinish);
            Assert.Equal(1, scaleWhileRacing);
            Assert.Equal(8, scaleAtFinish);
            Assert.Equal(1, Time.timeScale);
            // Four places, each with its car's icon and its time as mm:ss.hh.
            Assert.Equal(race._icons, race._finishOrderIcons.Select(i => i.sprite).OrderBy(s => s.name));
            for (int place = 0; place < 4; place++)
            {
                Match time = Regex.Match(race._finishOrderTimes[place].text, @"^(\d\d):(\d\d\.\d\d)$");
                Assert.True(time.Success, race._finishOrderTimes[place].text);
                float seconds = int.Parse(time.Groups[1].Value) * 60 + float.Parse(time.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
                Assert.InRange(race._raceTimes[place]._time - seconds, 0, 0.01f);
            }
            Assert.True(race._gameOverScreen.activeSelf);
            Assert.Same(race._gameOverScreen.transform.GetChild(0).gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.False(Object.FindObjectOfType<SetPause>().enabled);
            Assert.Equal(Object.FindObjectOfType<RaceTimer>().formatedTimer, race._endTimerText.text);
            // The human's time in milliseconds replaced its worse score on the track's board.
            RaceTime human = race._raceTimes[Array.FindIndex(race._finishOrderIcons, i => i.sprite == race._icons[0])];
            var board = LeaderboardControl._instance._leaderboardList;
            Assert.Equal("Acorn Oval", board.Board.leaderboardName);
            Assert.Contains(board.Entries, e => e.m_steamIDUser.m_SteamID == SteamStandIn.LocalUser && e.m_nScore == (int)Math.Round(human._time * 1000));
        }

        [Fact]
        public void CarJitteringAtTheLineCountsOneLap()
        {
            GameManager race = ScriptedRace(RaceFromTheMenus());
            float length = race._drawTrack._trackLenght;
            // Across the line and back over it twice: only the start crossing counts.
            Drive(race, 1, 1, length - 1, 1, length - 1, 1);
            Drive(race, 1, 0.4f * length, 0.9f * length, 1);
            Assert.Null(race._finishOrderIcons[0].sprite);
            Drive(race, 1, 0.4f * length, 0.9f * length, 1);
            Assert.Same(race._icons[1], race._finishOrderIcons[0].sprite);
        }

        [Fact]
        public void RaceEndsThreeSecondsAfterTheSecondToLastFinishesAndKeepsTheBestScore()
        {
            // An earlier best of half a second, better than the race to come.
            SteamStandIn.SetScore("Acorn Oval", SteamStandIn.LocalUser, 500);
            GameManager race = ScriptedRace(RaceFromTheMenus());
            EngineHost.Run(1);
            Finish(race, 0);
            Finish(race, 1);
            Assert.Null(race._finishOrderIcons[3].sprite);
            Finish(race, 2);
            float secondToLast = Time.time;
            Assert.Same(race._icons[3], race._finishOrderIcons[3].sprite);
            Assert.Equal("00:00.00", race._finishOrderTimes[3].text);
            RunUntil(() => race._gameOverScreen.activeSelf, 4);
            Assert.InRange(Time.time - secondToLast, 3, 3.2f);
            Assert.True(race._raceTimes[0]._time > 0.5f);
            var board = LeaderboardControl._instance._leaderboardList;
            Assert.Contains(board.Entries, e => e.m_steamIDUser.m_SteamID == SteamStandIn.LocalUser && e.m_nScore == 500);
        }

        [Fact]
        public void CameraEndsFramingEveryCarAndThePointAheadOfIt()
        {
            EngineHost.LoadScene("Race");
            CameraControl follow = Object.FindObjectOfType<CameraControl>();
            Camera camera = follow.GetComponent<Camera>();
            EngineHost.Frame();
            // It starts on the line, with the grid behind it.
            Assert.DoesNotContain(follow._cars, c => InView(camera, c.transform.position));
            // Still on the grid, before GO.
            EngineHost.Run(3);
            Assert.All(follow._targets, t => Assert.True(InView(camera, t), t.ToString()));
        }
    }
}
