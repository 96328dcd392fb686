using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayLoadsTheLevelMainMenuTheMenuAndQuitQuits()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Engine.sceneBuilder = Scenes.Build;
        Engine.Load(0);
        Scenes.buttons["play"]();
        Engine.RunFrame();
        Assert.Equal(1, Engine.loadedScene);
        Engine.Load(3);
        Scenes.buttons["main"]();
        Engine.RunFrame();
        Assert.Equal(0, Engine.loadedScene);
        Scenes.buttons["quit"]();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
