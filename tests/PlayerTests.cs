/*
 * Checks that the player starts in Menu, lists object paths through show and requests a quit on
 * quit.
 */
using Xunit;

public class PlayerTests
{
    [Fact]
    public void StartsAtMenuListsItsObjectsAndQuits()
    {
        Game.Start();
        Assert.Equal("Menu", UnityEngine.EngineHost.ActiveScene);
        var shown = Game.Run("show");
        Assert.Contains("Canvas/MenuPanel/Classic", shown);
        Game.Run("quit");
        Assert.True(UnityEngine.EngineHost.QuitRequested);
    }
}
