using Xunit;

namespace Game.Tests
{
    /// <summary>The game runs on one static player loop, so its tests run one at a time.</summary>
    [CollectionDefinition("game", DisableParallelization = true)]
    public class GameCollection { }
}
