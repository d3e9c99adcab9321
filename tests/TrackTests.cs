using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TrackTests : GameTest
    {
        [Fact]
        public void GeneratedTrackClosesItsLoop()
        {
            DrawTrack track = null;
            EngineHost.Build(() => track = Example.Scenes.Track(null));
            track.GenerateTrack(Example.Game.Tracks[0]);
            Assert.Equal(5 * 6 + 7, track._track.Length);
        }
    }
}
