/*
 * Builds a DrawTrack once per test in the constructor, then in each test generates a square loop
 * from Square and checks what GenerateTrack leaves behind: curve points and cumulative distances,
 * the road mesh shared with its collider, biome textures and colour, and prop clones. It also
 * checks the closest-point, plane-projection and distance lookups. Every test calls GenerateTrack
 * before reading the track, and several call it twice to show that regenerating replaces the
 * earlier mesh and props.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 1 and 2 on a square loop A(0,0,0) B(0,0,8) C(8,0,8) D(8,0,0) with no Bezier handles:
    /// each side is straight, and resolution 3 puts its curve points at 3t²-2t³ of it for t = 1/4,
    /// 1/2, 3/4, i.e. 1.25, 4 and 6.75 along a side of 8. The track is 17 points and 32 long.
    /// </summary>
    public class TrackTests : GameTest
    {
        /// <summary>
        /// Offsets of a side's start and its three curve points along a side of 8, e.g. t = 1/4
        /// gives 3/16 - 2/64 = 0.15625, times 8 = 1.25.
        /// </summary>
        private static readonly float[] SideStops = { 0, 1.25f, 4, 6.75f };
        private static readonly Color Sand = new Color(0.8f, 0.6f, 0.1f);
        private readonly DrawTrack _drawTrack;

        public TrackTests()
        {
            // Assigned through a local, because a lambda cannot assign a readonly field even
            // inside the constructor.
            DrawTrack track = null;
            EngineHost.Build(() => track = Example.Scenes.Track(null));
            _drawTrack = track;
        }

        private static TrackScriptableObject Square(int resolution = 3)
        {
            var checkpoints = new[]
            {
                Corner(0, 0, Vector3.forward), Corner(0, 8, Vector3.right),
                Corner(8, 8, Vector3.back), Corner(8, 0, Vector3.left),
            };
            var props = new[] { Placed("Tree", new Vector3(2, 0, 3)), Placed("Rock", new Vector3(-4, 1, 0)) };
            return new TrackScriptableObject("Square", Biome.Desert, Sand, checkpoints, resolution, 1, 0.5f, true, null, props);
        }

        private static BezierPoint Corner(float x, float z, Vector3 next)
        {
            // The second vector is up crossed with the direction to the next corner, so forward
            // gives right; the last vector is zero.
            return new BezierPoint(new Vector3(x, 0, z), Vector3.Cross(Vector3.up, next), Vector3.up, Vector3.zero);
        }

        /// <summary>A prop saved the way the track editor saves one, from a placed TrackProp.</summary>
        private static Prop Placed(string name, Vector3 position)
        {
            // Rotation and scale are set here so the props test can check that the clones keep
            // them.
            TrackProp prop = EngineHost.NewPrefab(name).AddComponent<TrackProp>();
            prop._propName = name;
            prop.transform.localPosition = position;
            prop.transform.localRotation = Quaternion.Euler(0, 90, 0);
            prop.transform.localScale = new Vector3(2, 2, 2);
            return new Prop(prop);
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void GeneratedSquareHasItsCurvePointsAndDistances()
        {
            _drawTrack.GenerateTrack(Square());

            // (n-1)*res+n with the first checkpoint repeated to close the loop: 4*3+5.
            Assert.Equal(17, _drawTrack._track.Length);
            Near(_drawTrack._track[0]._position, _drawTrack._track[16]._position);
            for (int i = 0; i < 17; i++)
                Assert.Equal(8 * (i / 4) + SideStops[i % 4], _drawTrack._trackDistances[i], 3);
            Assert.Equal(32, _drawTrack._trackLenght, 3);
        }

        [Fact]
        public void MeshHasEightVerticesAPointGoesToTheColliderAndIsRefilledWhenGeneratedAgain()
        {
            _drawTrack.GenerateTrack(Square());
            Mesh mesh = _drawTrack.GetComponent<MeshFilter>().mesh;
            // Eight vertices per curve point (136), and 24 triangle indices for each of the 16
            // segments between them (384).
            Assert.Equal(8 * 17, mesh.vertices.Length);
            Assert.Equal(24 * 16, mesh.triangles.Length);
            Assert.All(mesh.triangles, i => Assert.InRange(i, 0, mesh.vertices.Length - 1));
            Assert.Same(mesh, _drawTrack.GetComponent<MeshCollider>().sharedMesh);

            // Resolution 1: 9 points; the mesh is cleared and refilled, not added to.
            _drawTrack.GenerateTrack(Square(1));
            // Same Mesh instance, which shows that regeneration reuses the mesh.
            Assert.Same(mesh, _drawTrack.GetComponent<MeshFilter>().mesh);
            Assert.Equal(8 * 9, mesh.vertices.Length);
            Assert.Equal(24 * 8, mesh.triangles.Length);
        }

        [Fact]
        public void BiomePicksRoadAndSkyTexturesAndTheTrackColourIsTheBiomeColour()
        {
            _drawTrack.GenerateTrack(Square());

            Assert.Equal("RoadDesert", _drawTrack._roadMat.mainTexture.name);
            Assert.Equal("SkyDesert", _drawTrack._skybox.GetTexture("_Tex").name);
            Assert.Equal(Sand, Shader.GetGlobalColor("_BiomeColor"));
        }

        [Fact]
        public void PropsComeFromTheirPrefabsAndAreReplacedWhenGeneratedAgain()
        {
            // Moving the track off the origin shows that props are placed in its local space: Tree
            // at local (2,0,3) lands at (102,0,3).
            _drawTrack.transform.position = new Vector3(100, 0, 0);
            _drawTrack.GenerateTrack(Square());
            TrackProp[] first = _drawTrack.GetComponentsInChildren<TrackProp>();

            Assert.Equal(new[] { "Tree(Clone)", "Rock(Clone)" }, first.Select(p => p.name));
            // Clones of the registered prefabs, which carry a PropBounce the saved prop doesn't.
            Assert.All(first, p => Assert.NotNull(p.GetComponent<PropBounce>()));
            Assert.All(first, p => Assert.Same(_drawTrack.transform, p.transform.parent));
            Near(new Vector3(102, 0, 3), first[0].transform.position);
            Near(new Vector3(0, 90, 0), first[0].transform.localRotation.eulerAngles);
            Near(new Vector3(2, 2, 2), first[0].transform.localScale);

            _drawTrack.GenerateTrack(Square());
            // Unity destroys objects at the end of a frame, so the old clones only vanish after
            // this frame.
            EngineHost.Frame();

            TrackProp[] second = _drawTrack.GetComponentsInChildren<TrackProp>();
            Assert.Equal(new[] { "Tree(Clone)", "Rock(Clone)" }, second.Select(p => p.name));
            // Compared with == because Unity's overloaded equality reports destroyed objects as
            // null, while Assert.Null would see a live reference.
            Assert.All(first, p => Assert.True(p == null));
        }

        [Fact]
        public void ClosestPointBesideTheRoadIsOnItsSegment()
        {
            _drawTrack.GenerateTrack(Square());

            // Outside side AB, level with z = 7.5: between the points at 6.75 and 8.
            TrackPoint point = _drawTrack.FindClosestPointOnTrack(new Vector3(-1, 0, 7.5f));

            Near(new Vector3(0, 0, 7.5f), point._point._position);
            Assert.Equal(3, point._trackIndex);
            Assert.Equal(0.6f, point._t, 4);
            Assert.Equal(7.5f, point._distanceFromStart, 4);
        }

        [Fact]
        public void PointAboveTheRoadIsProjectedOntoItsPlane()
        {
            _drawTrack.GenerateTrack(Square());
            Vector3 above = new Vector3(0.3f, 2, 7.5f);

            // For comparison, the closest point snaps onto the centre line at x = 0.
            Near(new Vector3(0, 0, 7.5f), _drawTrack.FindClosestPointOnTrack(above)._point._position);
            TrackPoint point = _drawTrack.FindClosestPointOnTrackPlane(above);

            // Across the road it stays where it is; only its height above the road is dropped.
            Near(new Vector3(0.3f, 0, 7.5f), point._point._position);
            Near(Vector3.up, point._point._up);
            Assert.Equal(3, point._trackIndex);
            Assert.Equal(7.5f, point._distanceFromStart, 4);
        }

        [Theory]
        [InlineData(7.5f)]
        [InlineData(32 + 7.5f)] // past the length: wraps round to 7.5
        public void PointAtADistanceIsOnItsSegment(float distance)
        {
            _drawTrack.GenerateTrack(Square());

            // 39.5 wraps by the track length of 32 to 7.5, the same point that the closest-point
            // test finds.
            TrackPoint point = _drawTrack.FindDistancePointOnTrack(distance);

            Near(new Vector3(0, 0, 7.5f), point._point._position);
            Assert.Equal(3, point._trackIndex);
            Assert.Equal(0.6f, point._t, 4);
            Assert.Equal(7.5f, point._distanceFromStart, 4);
        }
    }
}
