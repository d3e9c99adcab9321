using UnityEngine;
using Xunit;

// The engine stand-in holds static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts a fresh play session with the game's data and scenes.</summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            EngineHost.Reset();
            Example.Game.Setup();
        }
    }
}
