/*
 * Drives the title menu, player joining, track choice, leaderboard, settings, pause and scene
 * changes through host key taps and timed runs, then checks scenes, components and saved values.
 * Each test starts from the fresh session GameTest builds. Begin opens the title scene and waits
 * past its fade. Go taps one key and waits while the fades and the load finish. ToTracks chains
 * these through player joining into the track menu. Lookups use FindObjectOfType,
 * FindObjectsOfType and GameObject.Find, so a test fails as soon as a named object or expected
 * type is missing.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using HeathenEngineering.SteamApi.PlayerServices.UI;
using Steamworks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;

namespace Tests
{
    /// <summary>The menus played with keys from MainMenu, as the game joins its scenes.</summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Name of the track menu scene that ToTracks ends in; the leaderboard test polls the
        /// active scene until it matches.
        /// </summary>
        private const string Tracks = "MapSelection_UIProceduralBounce";

        /// <summary>
        /// The SceneManagement stub changes the active scene only when a load completes, so during
        /// a fade-out this still names the scene being left.
        /// </summary>
        private static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>MainMenu, once its fade-in (0.7 s) is over.</summary>
        private static void Begin()
        {
            EngineHost.LoadScene("MainMenu");
            // One second is past the 0.7 s fade-in, with 0.3 s to spare.
            EngineHost.Run(1);
        }

        private static void Keys(params KeyCode[] keys)
        {
            // Taps run in the order given, so order decides the result: A, L, A, J joins A, then
            // L, frees A's slot, and J takes that slot.
            foreach (KeyCode key in keys)
                EngineHost.Tap(key);
        }

        /// <summary>A key that changes scene, then the fades and the load.</summary>
        private static void Go(KeyCode key)
        {
            EngineHost.Tap(key);
            // Two seconds is enough: in the fade test the scene changes between 0.25 s and 0.55 s
            // after the key, and the image is clear again by 1.55 s.
            EngineHost.Run(2);
        }

        private static void ToTracks(params KeyCode[] players)
        {
            Begin();
            Go(Return);
            // The first Return opens the player menu, the given keys join there, and the second
            // Return goes on to the tracks.
            Keys(players);
            Go(Return);
        }

        private static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
        /// <summary>
        /// First throws when no UI_Button has that GameObject name, so a missing button fails the
        /// test here.
        /// </summary>
        private static UI_Button Button(string name) { return Object.FindObjectsOfType<UI_Button>().First(b => b.name == name); }
        /// <summary>
        /// The tests below read 120 for a selected button and 100 for an unselected one once a
        /// second has run.
        /// </summary>
        private static float Width(Component c) { return c.GetComponent<RectTransform>().sizeDelta.x; }
        private static string[] Texts(MenuCharacterChoice choice) { return choice.inputTexts.Select(t => t.text).ToArray(); }

        private static string[] Names(SteamworksLeaderboardList list)
        {
            // Names come from GetFriendPersonaName for each entry's user ID, in entry order.
            return list.Entries.Select(e => SteamFriends.GetFriendPersonaName(e.m_steamIDUser)).ToArray();
        }

        private static float Db(AudioMixer mixer, string name)
        {
            // GetFloat returns false when the mixer has no parameter of that name; the name
            // becomes the assertion message, so the failure shows which parameter is missing.
            Assert.True(mixer.GetFloat(name, out float value), name);
            return value;
        }

        // ---- job 6: join players ----

        [Fact]
        public void PlayersJoinAndLeaveWithTheirKeyAndGoSavesThem()
        {
            Begin();
            Go(Return);
            // L's second tap removes it again, so only A stays, in slot 0, and the other three
            // slots show CPU.
            Keys(A, L, L);
            MenuCharacterChoice choice = Find<MenuCharacterChoice>();
            Assert.Equal(new[] { "-A-", "CPU", "CPU", "CPU" }, Texts(choice));
            Assert.True(choice.animators[0].GetBool("Running"));
            // One joined human gives Go a target scale of 1; the next test shows 0 before anyone
            // joins.
            Assert.Equal(1, Button("Go")._targetScale);
            Go(Return);
            Assert.Equal(Tracks, Scene);
            // The choice outlives the scene change in PlayerSelection, with None in each slot left
            // to the CPU.
            Assert.Equal(new[] { A, None, None, None }, PlayerSelection._instance._inputs);
        }

        [Fact]
        public void AFreedSlotGoesToTheNextKeyAndGoHidesWithTheLastHuman()
        {
            Begin();
            Go(Return);
            MenuCharacterChoice choice = Find<MenuCharacterChoice>();
            Assert.Equal(0, Button("Go")._targetScale);
            Keys(A, L, A, J);
            // A takes slot 0 and L slot 1. A leaving frees slot 0, and J fills that first free
            // slot rather than slot 2.
            Assert.Equal(new[] { J, L, None, None }, choice.inputs);
            Assert.Equal(new[] { "-J-", "-L-", "CPU", "CPU" }, Texts(choice));
            // The first empty slot is the one marked as next to join.
            Assert.Equal(new[] { false, false, true, false }, choice.selectedImages.Select(i => i.activeSelf));
            // J and L leave, no human remains, and Go's target scale falls back to 0.
            Keys(J, L);
            Assert.Equal(0, Button("Go")._targetScale);
            // Submit clicks only a visible button.
            Go(Return);
            // Return clicked nothing, so after the full two seconds the scene is still the player
            // menu.
            Assert.Equal("CharacterSelection", Scene);
        }

        [Fact]
        public void TheRaceGivesEachJoinedKeyItsCarAndTheOthersToTheCpu()
        {
            Begin();
            Go(Return);
            Keys(A, L);
            Go(Return);
            // Escape from the tracks returns to the player menu, whose slots still hold A and L.
            Go(Escape);
            Assert.Equal(new[] { "-A-", "-L-", "CPU", "CPU" }, Texts(Find<MenuCharacterChoice>()));
            Go(Return);
            Go(Return);
            Assert.Equal("Race", Scene);
            // Slot order matches car order: slot i's key drives car CarPi, and each slot without a
            // key gets an AI car.
            Car[] cars = Enumerable.Range(1, 4).Select(i => GameObject.Find("CarP" + i).GetComponent<Car>()).ToArray();
            Assert.Equal(new[] { A, L, None, None }, cars.Select(c => c._inputKey));
            Assert.Equal(new[] { false, false, true, true }, cars.Select(c => c._ai));
            Assert.Equal(cars, PlayerSelection._instance._cars);
        }

        // ---- job 7: pick a track ----

        [Fact]
        public void AWorldAndItsThirdTrackArePickedAndRaced()
        {
            ToTracks(A);
            MenuTrackSelection selection = Find<MenuTrackSelection>();
            // Up switches the world to Jungle. Its third track button's target scale is 0 at the
            // switch and 1 one second later.
            Keys(UpArrow);
            Assert.Equal("Jungle", selection._biomeDisplay.sprite.name);
            Assert.Equal("Liana Ring", selection._trackButtons[2]._infosDisplay.text);
            Assert.Equal(0, selection._trackButtons[2]._targetScale);
            EngineHost.Run(1);
            Assert.Equal(1, selection._trackButtons[2]._targetScale);
            // The selection starts on the first track, so two Rights reach the third. That one
            // choice updates PlayerSelection, the track drawing and the leaderboard's name and
            // entries.
            Keys(RightArrow, RightArrow);
            Assert.Equal(new[] { false, false, true }, selection._trackButtons.Select(b => b._isSelected));
            Assert.Equal("Liana Ring", PlayerSelection._instance._trackData._name);
            Assert.Equal("Liana Ring", Find<DrawTrack>()._trackName);
            SteamworksLeaderboardList list = LeaderboardControl._instance._leaderboardList;
            Assert.Equal("Liana Ring", list.Board.leaderboardName);
            Assert.Equal(new[] { "Nibbles", "Whiskers" }, Names(list));
            Go(Return);
            Assert.Equal("Race", Scene);
            Assert.Equal("Liana Ring", Find<DrawTrack>()._trackName);
        }

        [Fact]
        public void WorldsAndTracksWrapBothWays()
        {
            ToTracks(A);
            MenuTrackSelection selection = Find<MenuTrackSelection>();
            // Down from the first world wraps to the last, Desert. Up from Desert wraps back to
            // Forest at the end.
            Keys(DownArrow);
            EngineHost.Run(1);
            Assert.Equal("Desert", selection._biomeDisplay.sprite.name);
            Assert.Equal("DesertLogo", selection._biomeLogo.sprite.name);
            // Left from Desert's first track wraps to Mirage Ring, and Right wraps forward again
            // to Dune Oval.
            Keys(LeftArrow);
            Assert.Equal("Mirage Ring", PlayerSelection._instance._trackData._name);
            Keys(RightArrow);
            Assert.Equal("Dune Oval", PlayerSelection._instance._trackData._name);
            Keys(UpArrow);
            EngineHost.Run(1);
            Assert.Equal("Forest", selection._biomeDisplay.sprite.name);
            // Changing world resets the chosen track to that world's first, Acorn Oval.
            Assert.Equal("Acorn Oval", PlayerSelection._instance._trackData._name);
        }

        // ---- job 10: leaderboards ----

        [Fact]
        public void TheTrackMenuHoldsTheBoardAndReleasesItBeforeLeaving()
        {
            Begin();
            Go(Return);
            Keys(A, Return);
            // Frames are stepped one at a time, at most 120, and stop on the first frame the track
            // scene is active, so the spot below is edited before the next frames run.
            for (int i = 0; i < 120 && Scene != Tracks; i++)
                EngineHost.Frame();
            // The spot's rect, set before the holder starts.
            RectTransform spot = GameObject.Find("LeaderboardSpot").GetComponent<RectTransform>();
            spot.anchorMin = new Vector2(0.6f, 0.1f);
            spot.anchorMax = new Vector2(0.9f, 0.8f);
            spot.anchoredPosition = new Vector2(12, -4);
            spot.sizeDelta = new Vector2(-20, 30);
            EngineHost.Run(2);
            LeaderboardControl control = LeaderboardControl._instance;
            RectTransform board = control._leaderboardVerticalLayoutGroup;
            Assert.Same(spot.parent, board.parent);
            Assert.True(board.gameObject.activeInHierarchy);
            // The board takes the spot's place: the same parent and all four of the spot's rect
            // values.
            Assert.Equal((spot.anchorMin, spot.anchorMax, spot.anchoredPosition, spot.sizeDelta),
                (board.anchorMin, board.anchorMax, board.anchoredPosition, board.sizeDelta));
            Go(Escape);
            Assert.Equal("CharacterSelection", Scene);
            // Uses != instead of Assert.NotNull because UnityEngine.Object's == reports a
            // destroyed object as null, and Assert.NotNull would not catch that.
            Assert.True(board != null);
            // Leaving hands the board back under LeaderboardControl, inactive, so it outlives the
            // track scene.
            Assert.Same(control.transform, board.parent);
            Assert.False(board.gameObject.activeSelf);
        }

        [Fact]
        public void TheFriendsChoiceIsReadBackAndTheToggleSavesAndQueriesAgain()
        {
            // With 0 saved, the button reads Global and the board lists one entry. The click saves
            // 1, switches the label to Friends and queries again, which lists two entries.
            PlayerPrefs.SetInt("LeaderboardGlobal", 0);
            ToTracks(A);
            LeaderboardControl control = LeaderboardControl._instance;
            Assert.Equal("Global", control._leaderboardFriendsGlobalText.text);
            Assert.Equal(new[] { "Nibbles" }, Names(control._leaderboardList));
            // The mouse on the board's Friends/Global button.
            Assert.True(EngineHost.Click("FriendsGlobal"));
            Assert.Equal("Friends", control._leaderboardFriendsGlobalText.text);
            Assert.Equal(1, PlayerPrefs.GetInt("LeaderboardGlobal"));
            Assert.Equal(new[] { "Nibbles", "Whiskers" }, Names(control._leaderboardList));
        }

        [Fact]
        public void AHolderTakesTheHoldablesPlaceAndOneWithoutControlRemovesItself()
        {
            LeaderboardHolder orphan = null;
            Holdable holdable = null;
            RectTransform home = null, slot = null;
            // The locals are assigned inside the builder, and they are read only after the Frame
            // below.
            EngineHost.Build(() =>
            {
                // A LeaderboardHolder with no LeaderboardControl in the scene; it is gone after
                // the first frame.
                orphan = Scenes.Add<LeaderboardHolder>(Scenes.Obj("LeaderboardSpot"));
                home = Scenes.Obj("Home").AddComponent<RectTransform>();
                holdable = Scenes.Add<Holdable>(home.gameObject, h => h._holdable = Scenes.Obj("Panel", home).AddComponent<RectTransform>());
                slot = Scenes.Obj("Slot", Scenes.Obj("Screen").transform).AddComponent<RectTransform>();
                slot.anchorMin = new Vector2(0.2f, 0.3f);
                slot.sizeDelta = new Vector2(50, 60);
                // HoldOnAwake makes this holder move Panel out of Home to Slot's parent and copy
                // Slot's anchors and size.
                Scenes.Add<Holder>(slot.gameObject, h => { h._holdable = holdable; h.HoldOnAwake = true; });
                // A holder that is not to hold on awake leaves the holdable where it is.
                Scenes.Add<Holder>(Scenes.Obj("Spare", Scenes.Obj("Other").transform), h => h._holdable = holdable);
            });
            EngineHost.Frame();
            Assert.True(orphan == null);
            Assert.Same(slot.parent, holdable._holdable.parent);
            Assert.Equal((slot.anchorMin, slot.sizeDelta), (holdable._holdable.anchorMin, holdable._holdable.sizeDelta));
            // Release puts Panel back under Home and leaves it inactive.
            holdable.Release();
            Assert.Same(home, holdable._holdable.parent);
            Assert.False(holdable._holdable.gameObject.activeSelf);
        }

        // ---- job 11: settings ----

        [Fact]
        public void SettingsChangedInTheMenuAreThereWhenOpenedAgain()
        {
            Begin();
            // The keys move only the panel: Down past its end, then Return toggles FullScreen.
            Keys(DownArrow, Return, LeftArrow, DownArrow, DownArrow, DownArrow, DownArrow, DownArrow, Return);
            Assert.True(Settings.instance.settingsGO.activeSelf);
            Assert.False(Settings.instance.fullScreenToggle.isOn);
            Assert.True(Button("Settings")._isSelected);
            // Settings is still selected and no Credits object exists, so the Downs past the
            // panel's end never reached the title menu.
            Assert.Null(Find<Credits>());
            Go(Escape);
            Assert.False(Settings.instance.settingsGO.activeSelf);
            Assert.Equal("MainMenu", Scene);
            // Through the player menu and back, so MainMenu loads again.
            Keys(UpArrow);
            Go(Return);
            Go(Escape);
            Keys(DownArrow, Return);
            // Exactly one Settings exists after the reload, and instance points at it.
            Settings settings = Assert.Single(Object.FindObjectsOfType<Settings>());
            Assert.Same(settings, Settings.instance);
            Assert.True(settings.settingsGO.activeSelf);
            Assert.Equal(0.9f, settings.masterVolumeSlider.value, 3);
            Assert.Equal(0.8f, settings.musicVolumeSlider.value, 3);
            Assert.False(settings.fullScreenToggle.isOn);
            // 20·log10(0.9) ≈ -0.915 dB: the master volume reaches the mixer with no offset.
            Assert.Equal(20 * Mathf.Log10(0.9f), Db(settings.audioMixer, "MasterVolume"), 3);
        }

        [Fact]
        public void SavedVolumesReachTheMixerInDecibelsBelowTheirMaximum()
        {
            PlayerPrefs.SetFloat("MasterVolume", 0.5f);
            // The slider's own value: it is sent to the mixer all the same.
            PlayerPrefs.SetFloat("MusicVolume", 0.8f);
            PlayerPrefs.SetFloat("SfxVolume", 0.1f);
            PlayerPrefs.SetFloat("UiVolume", 1f);
            // A saved 0 turns off both the toggle and Screen.fullScreen at start, with no key
            // pressed.
            PlayerPrefs.SetInt("FullScreen", 0);
            Begin();
            Settings settings = Settings.instance;
            // Each value is 20·log10(volume) plus a fixed amount per channel. Master: 0.5 gives
            // -6.021. Music: 0.8 gives -5 - 1.938. Sfx: 0.1 gives -3 - 20. UI: 1 gives -8 + 0.
            Assert.Equal(-6.021f, Db(settings.audioMixer, "MasterVolume"), 2);
            Assert.Equal(-5 - 1.938f, Db(settings.audioMixer, "MusicVolume"), 2);
            Assert.Equal(-3 - 20f, Db(settings.audioMixer, "SfxVolume"), 2);
            Assert.Equal(-8f, Db(settings.audioMixer, "UiVolume"), 2);
            Assert.False(settings.fullScreenToggle.isOn);
            Assert.False(Screen.fullScreen);
        }

        // ---- job 12: pause ----

        [Fact]
        public void EscapePausesAndResumesTheRaceOnceItRuns()
        {
            ToTracks(A);
            Go(Return);
            SetPause pause = Find<SetPause>();
            AudioSource theme = Find<StartingBlock>().source;
            // Escape right after the race loads does nothing; four seconds later it opens the
            // pause.
            Keys(Escape);
            Assert.False(pause.pauseCanvas.activeSelf);
            EngineHost.Run(4);
            Keys(Escape);
            Assert.True(pause.pauseCanvas.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.True(Cursor.visible);
            Assert.False(theme.isPlaying);
            float time = Time.time;
            EngineHost.Run(1);
            // The Time stub adds deltaTime = unscaled × timeScale, so with the pause's timeScale
            // of 0, a second of running leaves Time.time unchanged.
            Assert.Equal(time, Time.time);
            Assert.True(Button("Resume")._isSelected);
            Keys(Escape);
            Assert.False(pause.pauseCanvas.activeSelf);
            Assert.Equal(1, Time.timeScale);
            Assert.False(Cursor.visible);
            Assert.True(theme.isPlaying);
        }

        // ---- job 13: menu buttons and keyboard ----

        [Fact]
        public void UpWrapsToQuitWhichSpringsOnRealTimeAndQuits()
        {
            Begin();
            // With scaled time stopped, Quit still reaches width 120, which shows the spring runs
            // on unscaled time.
            Time.timeScale = 0;
            Keys(UpArrow);
            UI_Button play = Button("Play"), quit = Button("Quit");
            Assert.True(quit._isSelected);
            Assert.False(play._isSelected);
            EngineHost.Run(1);
            Assert.Equal(120, Width(quit), 0);
            Assert.Equal(100, Width(play), 0);
            // The Application stub's Quit only sets QuitRequested, so the flag proves Quit was
            // clicked.
            Keys(Return);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void ButtonEventsFireOncePerChangeAndThePointerIsIgnoredWhileSelected()
        {
            Begin();
            UI_Button credits = Button("Credits");
            int selected = 0, deselected = 0, entered = 0, exited = 0;
            credits.OnSelected.AddListener(b => selected++);
            credits.OnDeselected.AddListener(b => deselected++);
            credits.OnEnter.AddListener(() => entered++);
            credits.OnExit.AddListener(() => exited++);
            var pointer = new PointerEventData(EventSystem.current);
            credits.OnPointerEnter(pointer);
            // Enter and exit while unselected count once each.
            credits.OnPointerExit(pointer);
            // The title menu's navigation listens to OnSelected, as in the scene.
            credits.SetSelected(true);
            credits.SetSelected(true);
            credits.OnPointerEnter(pointer);
            credits.OnPointerExit(pointer);
            // The repeated SetSelected(true) fires nothing, and pointer events while selected are
            // ignored. ToggleSelected deselects once, so SetSelected(false) adds nothing, which
            // leaves one of each.
            credits.ToggleSelected();
            credits.SetSelected(false);
            Assert.Equal((1, 1, 1, 1), (selected, deselected, entered, exited));
        }

        [Fact]
        public void DownWrapsSleepHoldsTheSpringsAndAHiddenButtonIsNotClicked()
        {
            Begin();
            KeyboardNavigation navigation = Find<KeyboardNavigation>();
            UI_Button settings = Button("Settings"), quit = Button("Quit");
            Keys(UpArrow, DownArrow);
            // Up then Down comes back to index 0, so the wrap is undone exactly.
            Assert.Equal(0, navigation._currentSelection);
            Keys(DownArrow);
            navigation.Sleep(true);
            EngineHost.Run(1);
            // While navigation sleeps, Settings stays between 100 and 110 wide after a second;
            // awake, it reaches 120.
            Assert.InRange(Width(settings), 100, 110);
            navigation.Sleep(false);
            EngineHost.Run(1);
            Assert.Equal(120, Width(settings), 0);
            quit.gameObject.SetActive(false);
            Keys(DownArrow, DownArrow, Return);
            // Settings is index 1, so two Downs land on 3, the inactive Quit. It can be selected
            // there, but Return does not click it.
            Assert.Equal(3, navigation._currentSelection);
            Assert.False(EngineHost.QuitRequested);
        }

        // ---- job 14: change scenes ----

        [Fact]
        public void PlayFadesOutAndInToThePlayerMenuWithTheSameTheme()
        {
            Begin();
            MenuTheme theme = MenuTheme._instance;
            Image fade = TransitionManager._instance._transitionImage;
            int leaving = 0;
            TransitionManager._instance.OnSceneIsGoingToChange.AddListener(() => leaving++);
            // The fade's alpha is how much the image hides the scene.
            Assert.Equal(0, fade.color.a);
            Keys(Return);
            EngineHost.Run(0.25f);
            // At 0.25 s the fade is partway, and the scene has neither changed nor announced the
            // change.
            Assert.InRange(fade.color.a, 0.3f, 0.7f);
            Assert.Equal(("MainMenu", 0), (Scene, leaving));
            EngineHost.Run(0.3f);
            // By 0.55 s the player menu is loaded and OnSceneIsGoingToChange has fired once.
            Assert.Equal(("CharacterSelection", 1), (Scene, leaving));
            EngineHost.Run(1);
            Assert.Equal(0, fade.color.a);
            Go(Escape);
            Assert.Equal("MainMenu", Scene);
            // Back in MainMenu, the same MenuTheme remains, no second one was created, and it is
            // still playing.
            Assert.Same(theme, Assert.Single(Object.FindObjectsOfType<MenuTheme>()));
            Assert.True(theme.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void CreditsOpenFromTheMenuAndCloseOnEscape()
        {
            Begin();
            // Two Downs from Play reach Credits, index 2.
            Keys(DownArrow, DownArrow, Return);
            Credits credits = Find<Credits>();
            // The title menu behind the credits takes no keys.
            Keys(DownArrow, Return, Escape);
            Assert.False(credits.gameObject.activeSelf);
            // Quit not being requested shows that the Down and Return reached no button.
            Assert.False(EngineHost.QuitRequested);
        }

        [Fact]
        public void ARequestDuringTheFadeOutOnlyChangesTheSceneAndOneDuringTheFadeInIsDropped()
        {
            var loads = new List<string>();
            // Subscribed before Begin, so the title's own load is the first entry.
            SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.name);
            Begin();
            Go(Return);
            // Go to the tracks, then back to the title while the screen closes.
            Keys(A, Return, Escape);
            EngineHost.Run(0.6f);
            // Within 0.6 s only one more load happens, and it is MainMenu: Escape during the
            // fade-out replaced the track target instead of adding a load.
            Assert.Equal(new[] { "MainMenu", "CharacterSelection", "MainMenu" }, loads);
            Keys(Return);
            EngineHost.Run(2);
            // Return during the fade-in starts no load, even after two seconds.
            Assert.Equal(3, loads.Count);
        }

        [Fact]
        public void TheMenuThemeStopsForTheRaceAndPlaysAgainBackInTheMenu()
        {
            ToTracks(A);
            AudioSource music = MenuTheme._instance.GetComponent<AudioSource>();
            Go(Return);
            // The theme stops once the race scene is in.
            Assert.False(music.isPlaying);
            // Four seconds let the race start, so the Escape pauses; Down then Return picks the
            // pause menu's second entry.
            EngineHost.Run(4);
            // Pause, then its "Main menu" entry.
            Keys(Escape, DownArrow, Return);
            EngineHost.Run(2);
            Assert.Equal("MainMenu", Scene);
            // Returning to the menu sets timeScale back to 1 after the pause set it to 0.
            Assert.Equal(1, Time.timeScale);
            Assert.True(music.isPlaying);
        }
    }
}
