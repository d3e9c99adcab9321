/*
 * Tests drive game and UI components through the EngineHost harness. Each test builds a small
 * scene inside EngineHost.Build, advances it with Frame, Run or Tap, and then asserts on component
 * state, the log, the active scene or files written to disk. Two builder methods,
 * EventSystemTrackMenu and ViewModelTrackMenu, assemble the larger menus and leave the parts that
 * tests inspect in instance fields. A test must call its builder before it reads those fields.
 * Most other tests build everything locally with the base-class helpers Add, Obj, Set and Track.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HeathenEngineering.SteamApi.PlayerServices;
using HeathenEngineering.SteamApi.PlayerServices.UI;
using Tools.UI.UnityWeld;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Example.Scenes;
using Game = Example.Game;

namespace Tests
{
    public class OtherJobTests : GameTest
    {
        // 8: the event-system track menu

        private EventSystem m_EventSystem;
        private Image m_Preview;

        /// <summary>
        /// Builds three world objects and five track slots, each with a Name text, an
        /// AttributeTrack and a PreviewTracks that all point at the same m_Preview image, then runs
        /// one frame so the menu starts before it is returned.
        /// </summary>
        private OnSelectWorld EventSystemTrackMenu()
        {
            OnSelectWorld menu = null;
            EngineHost.Build(() =>
            {
                m_EventSystem = Add<EventSystem>(Obj("EventSystem"));
                menu = Add<OnSelectWorld>(m_EventSystem.gameObject);
                GameObject worlds = Obj("Worlds"), slots = Obj("Tracks");
                for (int i = 0; i < 3; i++)
                    Obj("World" + i, worlds.transform);
                m_Preview = Add<Image>(Obj("Preview"));
                for (int i = 0; i < 5; i++)
                {
                    GameObject slot = Obj("Track" + i, slots.transform);
                    Add<Text>(Obj("Name", slot.transform));
                    Add<AttributeTrack>(slot);
                    Add<PreviewTracks>(slot).previewTrack = m_Preview;
                }
                // The holders are wired by field name after the children exist, so the menu sees
                // all three worlds and five slots when it starts on the following frame.
                Set(menu, "worldHolder", worlds);
                Set(menu, "trackHolder", slots);
            });
            EngineHost.Frame();
            return menu;
        }

        [Fact]
        public void EventSystemMenuShowsTheWorldsTracksAndStoresTheChosenOne()
        {
            OnSelectWorld menu = EventSystemTrackMenu();
            var tracks = Game.Tracks;

            // Selecting world 0 should fill the five slots with the first five tracks and show
            // track 0's thumbnail in the shared preview.
            m_EventSystem.SetSelectedGameObject(menu.worldList[0]);
            Assert.Equal(tracks.Take(5).Select(t => t._name), menu.trackList.Select(s => s.GetComponentInChildren<Text>().text));
            Assert.Same(tracks[0]._thumbnail, m_Preview.sprite);

            // SwapMenu moves selection into the track column, landing on slot 0; Escape is
            // expected to return it to world 0.
            menu.SwapMenu();
            Assert.Same(menu.trackList[0], m_EventSystem.currentSelectedGameObject);
            m_EventSystem.SetSelectedGameObject(menu.trackList[2]);
            Assert.Same(tracks[2]._thumbnail, m_Preview.sprite);
            EngineHost.Tap(KeyCode.Escape);
            Assert.Same(menu.worldList[0], m_EventSystem.currentSelectedGameObject);

            // PlayerSelection is built only here, just before SetTrack, so the assertion reads its
            // _instance after the store.
            EngineHost.Build(() => Add<PlayerSelection>(Obj("PlayerSelection")));
            menu.trackList[2].GetComponent<AttributeTrack>().SetTrack();
            Assert.Same(tracks[2], PlayerSelection._instance._trackData);
        }

        [Fact]
        public void TrackSlotsOfALaterWorldWrapPastTheLastTrack()
        {
            OnSelectWorld menu = EventSystemTrackMenu();
            var tracks = Game.Tracks;
            // World 1 starts at track 5, so slot i shows track 5 + i; slot 4 would be 9 and the
            // test expects it to wrap to 0.
            int[] expected = { 5, 6, 7, 8, 0 };

            m_EventSystem.SetSelectedGameObject(menu.worldList[1]);

            Assert.Equal(expected.Select(i => tracks[i]), menu.trackList.Select(s => s.GetComponent<AttributeTrack>().attributedTrack));
            Assert.Equal(expected.Select(i => tracks[i]._thumbnail), menu.trackList.Select(s => s.GetComponent<PreviewTracks>().trackSprite));
        }

        // 9: the view-model menus

        private WorldSelectionMenuViewModel m_Linear, m_Radial;
        private TrackItemContainerViewModel m_Container;

        /// <summary>
        /// The radial flag is stored in m_UseRadialSelection and decides which of the two world
        /// menus stays active; both share one WorldItem template, and tracks are spawned from a
        /// TrackItem template into m_Container. No frame is run here, so callers can check state
        /// before the menu starts.
        /// </summary>
        private MainTrackSelectionMenuViewModel ViewModelTrackMenu(bool radial)
        {
            MainTrackSelectionMenuViewModel main = null;
            var worldTemplate = EngineHost.NewPrefab("WorldItem").AddComponent<WorldSelectionMenuItemViewModel>();
            EngineHost.Build(() =>
            {
                Transform canvas = Add<ScenesManager>(Obj("Canvas")).transform;
                m_Linear = Add<WorldSelectionMenuViewModel>(Obj("LinearWorlds", canvas), w => Set(w, "m_WorldMenuItemTemplate", worldTemplate));
                m_Radial = Add<WorldSelectionMenuViewModel>(Obj("RadialWorlds", canvas), w => Set(w, "m_WorldMenuItemTemplate", worldTemplate));
                var tracks = Add<TrackSelectionMenuViewModel>(Obj("Tracks", canvas));
                m_Container = Add<TrackItemContainerViewModel>(Obj("TrackItems", tracks.transform));
                Set(tracks, "m_TrackItemContainerViewModel", m_Container);
                Set(tracks, "m_TrackMenuItemTemplate", EngineHost.NewPrefab("TrackItem").AddComponent<TrackSelectionMenuItemViewModel>());
                main = Add<MainTrackSelectionMenuViewModel>(Obj("TrackSelectionMenu", canvas));
                Set(main, "m_AvailableWorlds", Game.Worlds);
                Set(main, "m_UseRadialSelection", radial);
                Set(main, "m_WorldLinearSelectionMenuViewModel", m_Linear);
                Set(main, "m_WorldRadialSelectionMenuViewModel", m_Radial);
                Set(main, "m_TrackSelectionMenuViewModel", tracks);
            });
            return main;
        }

        [Fact]
        public void TitleMenuPlayLoadsCharacterSelectionAndQuitQuits()
        {
            TitleMenuViewModel title = null;
            EngineHost.Build(() => title = Add<TitleMenuViewModel>(Obj("TitleMenu"), t => Set(t, "m_SceneManager", Add<ScenesManager>(t.gameObject))));

            // Quit is checked first because it only raises a flag, whereas Play changes the scene,
            // and that change is visible only after a frame.
            title.OnButtonQuit();
            Assert.True(EngineHost.QuitRequested);
            title.OnButtonPlay();
            EngineHost.Frame();
            Assert.Equal("CharacterSelection", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TrackMenuChoosesWorldAndTrackThenStartsTheRace()
        {
            var menu = ViewModelTrackMenu(false);
            // BoolToAlphaAdapter turns IsVisible into 0 or 1, so the container counts as hidden
            // until a world is picked.
            var alpha = new BoolToAlphaAdapter();
            Assert.Equal(0f, alpha.Convert(m_Container.IsVisible, null));
            EngineHost.Frame();
            Assert.False(m_Radial.gameObject.activeSelf);

            // Picking the third world item must fill the container with that world's tracks, in
            // order, and apply its colour.
            m_Linear.GetComponentsInChildren<WorldSelectionMenuItemViewModel>()[2].Select();
            EngineHost.Frame();
            var items = m_Container.GetComponentsInChildren<TrackSelectionMenuItemViewModel>();
            var desert = Game.Worlds[2];
            Assert.Equal(desert._tracks.Select(t => t._name), items.Select(i => i.Name));
            Assert.Equal(desert._color, m_Container.Color);
            Assert.Equal(1f, alpha.Convert(m_Container.IsVisible, null));

            items[1].Select();
            Assert.Equal("Desert", menu.SelectedWorldName);
            Assert.Equal("Cactus Bean", menu.SelectedTrackName);
            // The log line must name the chosen track and its type in parentheses, and the Race
            // scene becomes active after one more frame.
            menu.StartSelectedTrack();
            Assert.Contains("Start with track data Cactus Bean (TrackScriptableObject)", EngineHost.Log);
            EngineHost.Frame();
            Assert.Equal("Race", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void RadialWorldMenuStartsEachChosenWorldOnItsFirstTrack()
        {
            var menu = ViewModelTrackMenu(true);
            // With no selection made, the radial menu starts on Forest and its first track.
            EngineHost.Frame();
            Assert.False(m_Linear.gameObject.activeSelf);
            Assert.Equal("Forest", menu.SelectedWorldName);
            Assert.Equal("Acorn Oval", menu.SelectedTrackName);

            // A track is picked before the world switch to show that choosing Jungle discards the
            // earlier track and falls back to Jungle's first track, Vine Oval.
            m_Container.GetComponentsInChildren<TrackSelectionMenuItemViewModel>()[2].Select();
            m_Radial.GetComponentsInChildren<WorldSelectionMenuItemViewModel>()[1].Select();
            Assert.Equal("Jungle", menu.SelectedWorldName);
            Assert.Equal("Vine Oval", menu.SelectedTrackName);
        }

        // 15: biome scenery

        [Fact]
        public void BiomeSetsRoadSkyColourAndBackground()
        {
            SetBiome biome = null;
            DrawTrack track = null;
            // The track is built in its own Build call, so the biome setup reads fields of a track
            // that is already built.
            EngineHost.Build(() => track = Track(null));
            EngineHost.Build(() => biome = Add<SetBiome>(Obj("Biome"), b =>
            {
                // Jungle is expected at index 1 of every table: road texture, sky texture, the
                // global _BiomeColor taken from Game.Worlds[1], and the Palms background, which
                // alone stays active.
                b._biome = Biome.Jungle;
                b._roadMat = track._roadMat;
                b._skybox = track._skybox;
                b._roads = track._roads;
                b._skies = track._skies;
                b._backgrounds = new[] { Obj("Trees"), Obj("Palms"), Obj("Dunes") };
                b._worlds = Game.Worlds.ToArray();
            }));

            Assert.Same(biome._roads[1], biome._roadMat.mainTexture);
            Assert.Same(biome._skies[1], biome._skybox.GetTexture("_Tex"));
            Assert.Equal(Game.Worlds[1]._color, Shader.GetGlobalColor("_BiomeColor"));
            Assert.Equal(new[] { false, true, false }, biome._backgrounds.Select(b => b.activeSelf));
        }

        // 16: random skins

        [Fact]
        public void RolledSkinMatchesHamsterAndDragster()
        {
            ChangeSkin skin = null;
            SkinnedMeshRenderer hamster = null;
            MeshRenderer[] dragster = null;
            // The chassis material goes on the Dragster root renderer, which the roll must leave
            // unchanged.
            Material chassis = Game.Material("Chassis");
            // One hamster skin more than there are dragster skins.
            EngineHost.RegisterAsset("Skins/Hamster/Zebra", Game.Material("HamsterZebra"));
            EngineHost.Build(() =>
            {
                skin = Add<ChangeSkin>(Obj("Character"));
                hamster = Add<SkinnedMeshRenderer>(Obj("Mesh", Obj("Hamster", skin.transform).transform));
                Transform car = Obj("Dragster", skin.transform).transform;
                dragster = new[] { Add<MeshRenderer>(car.gameObject, r => r.sharedMaterial = chassis), Add<MeshRenderer>(Obj("Body", car)), Add<MeshRenderer>(Obj("Spoiler", car)) };
            });
            EngineHost.Frame();

            // Each of eight rolls compares material names only: a hamster material named
            // HamsterZebra would require DragsterZebra on the body and spoiler, with the chassis
            // skipped.
            for (int i = 0; i < 8; i++)
            {
                skin.RollColor();
                Assert.All(dragster.Skip(1), r => Assert.Equal(hamster.sharedMaterial.name.Replace("Hamster", "Dragster"), r.sharedMaterial.name));
            }
            Assert.Same(chassis, dragster[0].sharedMaterial);
        }

        // 17: decor motion

        [Fact]
        public void DecorScalesSquashesSpinsAndFacesTheCamera()
        {
            Transform bush = null, prop = null, wheel = null, sign = null;
            EngineHost.Build(() =>
            {
                // The camera sits at (10, 0, 0) so a sign at the origin that faces it points along
                // +X.
                Add<Camera>(Obj("Main Camera")).transform.position = new Vector3(10, 0, 0);
                GameObject bushes = Obj("Bushes");
                bush = Obj("Bush", bushes.transform).transform;
                Add<ParentLerpScale>(bushes, p => { p.vertScale = new Vector3(1, 2, 1); p.horScale = new Vector3(2, 1, 2); });
                prop = Add<PropBounce>(Obj("Prop"), p => p._squashFrequency = 0.25f).transform;
                wheel = Add<TempRotateWheels>(Obj("Wheel"), w => { w.myObject = w.transform; w.rotX = 1; w.Speed = 90; }).transform;
                sign = Add<LookAt>(Obj("Sign")).transform;
            });

            // After one second the bush reaches its vertical scale, the prop with a 0.25 squash
            // frequency is a quarter period in at (1.2, 0.8, 1.2), and the wheel has turned 90
            // degrees about X, which takes its forward from +Z to -Y.
            EngineHost.Run(1);
            AssertNear(new Vector3(1, 2, 1), bush.localScale, 0.05f);
            AssertNear(new Vector3(1.2f, 0.8f, 1.2f), prop.localScale, 0.01f);
            AssertNear(Vector3.down, wheel.forward, 0.01f);
            AssertNear(Vector3.right, sign.forward, 0.01f);
        }

        [Fact]
        public void WandererStaysInsideItsBox()
        {
            Vector3 start = new Vector3(4, 2, -6);
            SimpleMoveExample wanderer = null;
            EngineHost.Build(() => wanderer = Add<SimpleMoveExample>(Obj("Butterfly"), w => w.transform.position = start));
            // Slerp arcs about the world origin, so the path may bulge a little past the box.
            var box = new Bounds(start, 2 * new Vector3(3.25f, 1.25f, 3.25f));
            float farthest = 0;
            for (int i = 0; i < 60 * 30; i++)
            {
                EngineHost.Frame();
                Vector3 position = wanderer.transform.position;
                Assert.True(box.Contains(position), position.ToString());
                farthest = Mathf.Max(farthest, Vector3.Distance(start, position));
            }
            // Requiring more than one unit of travel makes sure the wanderer moved, not just
            // stayed inside the box.
            Assert.True(farthest > 1);
        }

        // 18: sounds

        [Fact]
        public void SoundsPlayOneShotsAndASelectionChangeClicks()
        {
            AudioClip click = Game.Clip("Click", 0.1f), hit = Game.Clip("Hit", 0.3f);
            EventSystem events = null;
            PlaySoundOnSelectUI ui = null;
            PlayDriftSound car = null;
            PlaySounds sounds = null;
            SelecterCharacterSounds characters = null;
            EngineHost.Build(() =>
            {
                // The first selected object is Play; only the later change to Quit should produce
                // a click, which is why exactly one one-shot is expected.
                events = Add<EventSystem>(Obj("EventSystem"), e => e.firstSelectedGameObject = Obj("Play"));
                ui = Add<PlaySoundOnSelectUI>(Obj("UISounds"), u => { u.UISelectSound = click; u.minMaxPitch = new Vector2(1.5f, 2); });
                car = Add<PlayDriftSound>(Obj("Car"), d => { d.drift = hit; d.source = Add<AudioSource>(d.gameObject); });
                sounds = Add<PlaySounds>(Obj("Sounds"), p => { p._audioSource = Add<AudioSource>(p.gameObject); Set(p, "_minMaxPitch", new Vector2(0.5f, 0.7f)); });
                characters = CharacterSounds(hit);
            });

            // The first frame lets the initial selection settle before the change that is expected
            // to click.
            EngineHost.Frame();
            events.SetSelectedGameObject(Obj("Quit"));
            EngineHost.Frame();
            car.PlayDrift();
            sounds.PlaySound(hit);
            characters.SelectCharac(0);

            Assert.Equal(new[] { click }, ui.GetComponent<AudioSource>().oneShots);
            // The UI pitch must fall in its (1.5, 2) range and the PlaySounds pitch in (0.5, 0.7),
            // so each component applies its own random pitch.
            Assert.InRange(ui.GetComponent<AudioSource>().pitch, 1.5f, 2);
            // Drift, PlaySounds and character selection each play the hit clip exactly once on
            // their own source.
            Assert.All(new[] { car.source, sounds._audioSource, characters.m_source }, a => Assert.Equal(new[] { hit }, a.oneShots));
            Assert.InRange(sounds._audioSource.pitch, 0.5f, 0.7f);
        }

        [Fact]
        public void MissingCharacterSoundLogsNoSound()
        {
            SelecterCharacterSounds characters = null;
            EngineHost.Build(() => characters = CharacterSounds(null));

            // The only clip in the list is null, so the selection logs No Sound and plays nothing.
            characters.SelectCharac(0);

            Assert.Contains("No Sound", EngineHost.Log);
            Assert.Empty(characters.m_source.oneShots);
        }

        /// <summary>
        /// Builds a SelecterCharacterSounds with its own AudioSource and a one-element clip list;
        /// passing null tests the missing-sound path.
        /// </summary>
        private static SelecterCharacterSounds CharacterSounds(AudioClip clip)
        {
            return Add<SelecterCharacterSounds>(Obj("Characters"), c =>
            {
                c.m_source = Add<AudioSource>(c.gameObject);
                c.charactersSounds = new List<AudioClip> { clip };
            });
        }

        // 19: rendering effects

        [Fact]
        public void EffectsBlitPixeliseInstanceAndMaskSprites()
        {
            Material wobble = Game.Material("Wobble"), instanced = Game.Material("Instanced"), mask = Game.Material("Mask");
            // Settings added to the layer's effects; their blit's sheet is expected to carry
            // _Intensity 1 and _Step 2.
            var pixelise = ScriptableObject.CreateInstance<PostProcessStackTestPPSSettings>();
            Transform cube = EngineHost.NewPrefab("Cube").AddComponent<MeshRenderer>().transform;
            // An 8 by 8 sprite with border (1, 2, 3, 4): the mask is expected to get 1/8 and 2/8
            // for left and bottom, and 1 - 3/8 and 1 - 4/8 for right and top, giving (0.125, 0.25,
            // 0.625, 0.5).
            var sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero, 100, 0, SpriteMeshType.FullRect, new Vector4(1, 2, 3, 4));
            PostProcessLayer layer = null;
            EngineHost.Build(() =>
            {
                GameObject camera = Add<Camera>(Obj("Main Camera")).gameObject;
                Add<PostProcessExample>(camera).PostProcessMat = wobble;
                layer = Add<PostProcessLayer>(camera, l => l.effects.Add(pixelise));
                Add<SimpleGPUInstancingExample>(Obj("Instancing"), g => { g.Prefab = cube; g.InstancedMaterial = instanced; });
                Add<SpriteMaskController>(Add<SpriteRenderer>(Obj("Masked"), r => { r.sprite = sprite; r.sharedMaterial = mask; }).gameObject);
            });
            EngineHost.Frame();

            // The wobble material is the only full-screen blit made through Graphics in that
            // frame.
            Assert.Equal(new[] { wobble }, Graphics.Blits.Select(b => b.material));
            var sheet = Assert.Single(layer.lastContext.command.Blits).properties;
            Assert.Equal(1f, sheet.GetFloat("_Intensity"));
            Assert.Equal(2f, sheet.GetFloat("_Step"));

            // Exactly 1000 mesh renderers must be found, all inside a box spanning x and z from -4
            // to 4 and y from 0 to 8, and more than 900 must differ in their _Color property.
            var copies = UnityEngine.Object.FindObjectsOfType<MeshRenderer>();
            Assert.Equal(1000, copies.Length);
            Assert.True(instanced.enableInstancing);
            var box = new Bounds(new Vector3(0, 4, 0), new Vector3(8, 8, 8));
            Assert.All(copies, c => Assert.True(box.Contains(c.transform.position)));
            var block = new MaterialPropertyBlock();
            Assert.True(copies.Select(c => { c.GetPropertyBlock(block); return block.GetColor("_Color"); }).Distinct().Count() > 900);

            Assert.Equal(new Vector4(0.125f, 0.25f, 0.625f, 0.5f), mask.GetVector("_CustomUVS"));
        }

        [Fact]
        public void PostProcessWithoutMaterialTurnsItselfOff()
        {
            PostProcessExample effect = null;
            // No PostProcessMat is assigned, so after one frame the effect must have disabled
            // itself without blitting.
            EngineHost.Build(() => effect = Add<PostProcessExample>(Add<Camera>(Obj("Main Camera")).gameObject));
            EngineHost.Frame();

            Assert.False(effect.enabled);
            Assert.Empty(Graphics.Blits);
        }

        // 20: track thumbnails

        [Fact]
        public void ThumbnailOfEachTrackIsWrittenAsPng()
        {
            // A fresh temp directory becomes the data path, so the thumbnails land under
            // TrackThumbnails there and are removed afterwards.
            string dataPath = Directory.CreateTempSubdirectory("hamster").FullName;
            EngineHost.SetDataPath(dataPath);
            var tracks = Game.Tracks.Take(2).ToArray();
            DrawTrack track = null;
            CameraControl framing = null;
            EngineHost.Build(() =>
            {
                track = Track(null);
                // The track is drawn from the first track's checkpoints, and camera auto-start is
                // off so ThumbnailsCapture controls the framing.
                track._checkPoints = tracks[0]._checkpoints;
                Camera camera = Add<Camera>(Obj("Main Camera"));
                framing = Add<CameraControl>(camera.gameObject, c => { c._track = track; c._startOnPlay = false; });
                Add<ThumbnailsCapture>(Obj("Thumbnails"), t =>
                {
                    t._drawTrack = track;
                    t._tracks = tracks;
                    t._camera = framing;
                    t._startingBlock = Obj("StartingBlock").transform;
                    t._capture = Add<CaptureWithAlpha>(camera.gameObject, c => c._camera = camera);
                });
            });
            // 1.2 seconds must be enough for both tracks to be framed and captured.
            EngineHost.Run(1.2f);

            foreach (var t in tracks)
            {
                byte[] png = File.ReadAllBytes(Path.Combine(dataPath, "TrackThumbnails", t._name + ".png"));
                // Each file must begin with the fixed eight-byte header expected of a PNG file.
                Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
            }
            Directory.Delete(dataPath, true);
            Bounds bounds = track.GetComponent<MeshRenderer>().bounds;
            // The camera's targets must include both corners of the drawn track's mesh bounds, so
            // framing covers the whole track.
            Assert.Contains(bounds.max, framing._targets);
            Assert.Contains(bounds.min, framing._targets);
        }

        // 21: Steam pieces

        [Fact]
        public void SteamNamesAreLoggedAndAClickedFileBecomesTheSelection()
        {
            // This Steam id resolves to Nibbles through both the raw API lookup and the user data
            // object.
            EngineHost.Build(() => Add<DirtyTestScripts>(Obj("Dirty"), d => d.Id = 76561190000000002));
            Assert.Contains("Raw API User name: Nibbles", EngineHost.Log);
            Assert.Contains("User Data display name: Nibbles", EngineHost.Log);

            var files = new SteamDataFileList();
            SteamDataFileRecord[] records = null;
            EngineHost.Build(() => records = new[] { "save0", "save1" }.Select(name => Add<SteamDataFileRecord>(Obj(name), r =>
            {
                r.Address = new SteamDataFileAddress { fileName = name };
                r.parentList = files;
                r.SelectedIndicator = Obj("Selected", r.transform);
            })).ToArray());
            EngineHost.Frame();

            // The click updates SelectedFile at once, but the indicators change only on the next
            // frame, when the clicked record's indicator turns on and the other's stays off.
            records[1].onClick.Invoke();
            Assert.Equal("save1", files.SelectedFile.Value.fileName);
            Assert.False(records[1].SelectedIndicator.activeSelf);
            EngineHost.Frame();
            Assert.True(records[1].SelectedIndicator.activeSelf);
            Assert.False(records[0].SelectedIndicator.activeSelf);
        }

        [Fact]
        public void UnknownSteamIdReadsUnknown()
        {
            // With no Id set, the raw name lookup logs [unknown].
            EngineHost.Build(() => Add<DirtyTestScripts>(Obj("Dirty")));

            Assert.Contains("Raw API User name: [unknown]", EngineHost.Log);
        }

        /// <summary>
        /// Compares by the length of the difference vector, so tolerance bounds the straight-line
        /// distance rather than each axis.
        /// </summary>
        private static void AssertNear(Vector3 expected, Vector3 actual, float tolerance)
        {
            Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");
        }
    }
}
