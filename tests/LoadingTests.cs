/*
 * Loads scene 0 and steps time to check that the loading label passes through a partial percentage
 * to 100% with a full bar before the game scene replaces it.
 */
using UnityEngine;
using Xunit;

public class LoadingTests : Play
{
    [Fact]
    public void LoadingFillsTheBarThenLoadsTheGame()
    {
        Engine.LoadScene(0);
        Wait(0.4f);
        Assert.InRange(int.Parse(Text("LoadingLabel").TrimEnd('%')), 1, 99);
        Wait(0.3f);
        Assert.Equal("100%", Text("LoadingLabel"));
        Assert.Equal(1f, Get<UI2DSprite>("LoadingBar").fillAmount);
        Wait(0.1f);
        Assert.NotNull(GameController.Instance);
        Assert.Null(Find("LoadingLabel"));
    }
}
