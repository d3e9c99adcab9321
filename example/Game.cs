using System;
using System.Collections.Generic;
using System.Linq;
using HeathenEngineering.SteamApi.PlayerServices;
using Steamworks;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// What the Unity project holds beside the scenes: layers, assets under Resources, the game's
    /// data (tracks in worlds) and blank placeholders for its art.
    /// </summary>
    public static class Game
    {
        public const int CarLayer = 8, GhostCarLayer = 9;
        public static readonly string[] SceneNames = { "MainMenu", "CharacterSelection", "MapSelection_UIProceduralBounce", "Race" };

        public static List<WorldScriptableObject> Worlds { get; private set; }
        public static List<TrackScriptableObject> Tracks { get { return Worlds.SelectMany(w => w._tracks).ToList(); } }

        /// <summary>Call after EngineHost.Reset: names the layers, registers the assets and the
        /// four scenes, and gives Steam two other players.</summary>
        public static void Setup()
        {
            EngineHost.NameLayer(CarLayer, "Car");
            EngineHost.NameLayer(GhostCarLayer, "GhostCar");
            EngineHost.RegisterAsset("Prefabs/Props/Tree", PropPrefab("Tree"));
            EngineHost.RegisterAsset("Prefabs/Props/Rock", PropPrefab("Rock"));
            foreach (string skin in new[] { "Blue", "Red", "Yellow" })
            {
                EngineHost.RegisterAsset("Skins/Hamster/" + skin, Material("Hamster" + skin));
                EngineHost.RegisterAsset("Skins/Dragster/" + skin, Material("Dragster" + skin));
            }
            Worlds = new List<WorldScriptableObject>
            {
                World("Forest", new Color(0.3f, 0.6f, 0.2f), Biome.Forest, "Acorn Oval", "Pine Bean", "Mossy Ring"),
                World("Jungle", new Color(0.1f, 0.5f, 0.3f), Biome.Jungle, "Vine Oval", "Mango Bean", "Liana Ring"),
                World("Desert", new Color(0.9f, 0.7f, 0.3f), Biome.Desert, "Dune Oval", "Cactus Bean", "Mirage Ring"),
            };
            List<TrackScriptableObject> tracks = Tracks;
            for (int i = 0; i < tracks.Count; i++)
            {
                EngineHost.RegisterAsset("ScriptableObjects/Tracks/" + i.ToString("00"), tracks[i]);
                EngineHost.RegisterAsset("Previews/Tracks/" + i.ToString("00"), tracks[i]._thumbnail);
            }
            EngineHost.RegisterScene("MainMenu", Scenes.MainMenu);
            EngineHost.RegisterScene("CharacterSelection", Scenes.CharacterSelection);
            EngineHost.RegisterScene("MapSelection_UIProceduralBounce", Scenes.MapSelection);
            EngineHost.RegisterScene("Race", Scenes.Race);

            // Two other players, with times on every track's board.
            SteamStandIn.AddUser(76561190000000002, "Nibbles", true);
            SteamStandIn.AddUser(76561190000000003, "Whiskers", false);
            foreach (TrackScriptableObject track in tracks)
            {
                SteamStandIn.SetScore(track._name, 76561190000000002, 40000);
                SteamStandIn.SetScore(track._name, 76561190000000003, 55000);
            }
        }

        private static WorldScriptableObject World(string name, Color color, Biome biome, params string[] trackNames)
        {
            var tracks = trackNames.Select((t, i) => Track(t, biome, color, i)).ToArray();
            return new WorldScriptableObject(name, color, tracks) { _sprite = Sprite(name), _logo = Sprite(name + "Logo") };
        }

        /// <summary>A flat closed loop of six checkpoints: an oval, a bean or a ring, bigger for
        /// each later track of a world.</summary>
        private static TrackScriptableObject Track(string name, Biome biome, Color color, int shape)
        {
            float size = 24 + 6 * (int)biome;
            Func<float, Vector3> curve = a => new Vector3(
                size * 1.6f * Mathf.Cos(a) + (shape == 1 ? size * 0.3f * Mathf.Cos(2 * a) : 0),
                0,
                size * (shape == 2 ? 1.4f : 1f) * Mathf.Sin(a));
            var checkpoints = Checkpoints(curve, 6, 1);
            var props = new[] { Prop("Tree", new Vector3(0, 0, 0)), Prop("Rock", new Vector3(size * 2.2f, 0, 0)) };
            // Unity names an asset after its file.
            var track = new TrackScriptableObject(name, biome, color, checkpoints, 5, 10, 0.5f, true, Sprite(name), props) { name = name };
            track._leaderBoard = ScriptableObject.CreateInstance<SteamworksLeaderboardData>();
            track._leaderBoard.leaderboardName = name;
            return track;
        }

        /// <summary>Checkpoints on a closed curve of the angle, each with its Bezier handle along
        /// the curve (a third of the way to the next one) and a right vector of the given length,
        /// which scales the road's width.</summary>
        public static BezierPoint[] Checkpoints(Func<float, Vector3> curve, int count, float width)
        {
            var points = new BezierPoint[count];
            float step = 2 * Mathf.PI / count;
            for (int i = 0; i < count; i++)
            {
                float a = i * step;
                Vector3 tangent = (curve(a + 0.001f) - curve(a - 0.001f)) / 0.002f;
                Vector3 forward = tangent * (step / 3);
                points[i] = new BezierPoint(curve(a), Vector3.Cross(Vector3.up, forward).normalized * width, Vector3.up, forward);
            }
            return points;
        }

        private static GameObject PropPrefab(string name)
        {
            GameObject prefab = EngineHost.NewPrefab(name);
            prefab.AddComponent<TrackProp>()._propName = name;
            prefab.AddComponent<PropBounce>();
            return prefab;
        }

        /// <summary>A prop saved the way the track editor saves one, from a placed TrackProp.</summary>
        private static Prop Prop(string name, Vector3 position)
        {
            GameObject placed = EngineHost.NewPrefab(name);
            TrackProp prop = placed.AddComponent<TrackProp>();
            prop._propName = name;
            placed.transform.localPosition = position;
            return new Prop(prop);
        }

        // Blank placeholders for the game's art.
        public static Sprite Sprite(string name)
        {
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        public static Texture2D Texture(string name) { return new Texture2D(4, 4) { name = name }; }
        public static Material Material(string name) { return new Material(Shader.Find("Standard")) { name = name }; }
        public static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false); }
    }
}
