using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's scene, input and cursor are shared, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a small layout as the level, scene 1, with the other scenes as the game builds them, and
/// runs its frames.
/// </summary>
static class Game
{
    public static void Load(Action layout)
    {
        Input.axes.Clear();
        Input.mouseButtonsDown.Clear();
        Cursor.lockState = CursorLockMode.None;
        Engine.sceneBuilder = index =>
        {
            if (index == 1)
            {
                layout();
            }
            else
            {
                Scenes.Build(index);
            }
        };
        Engine.Load(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }

    public static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
    }

    // A script's private field.
    public static T Field<T>(object script, string name)
    {
        return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
    }

    // A 5 by 5 grid of 2 unit cells over 10 by 10 at the origin, with a wall over cells 2,1 to 2,3.
    public static path GridWithWall(Vector3 enemyAt, Vector3 playerAt, out GameObject wall)
    {
        GameObject built = null;
        path enemyPath = null;
        Load(() =>
        {
            built = Scenes.Box("wall", new Vector3(0f, 1f, 0f), new Vector3(2f, 4f, 6f), 0);
            Scenes.Enemy(enemyAt);
            Scenes.Player(playerAt);
            enemyPath = Scenes.World(new Vector2(10f, 10f), 1f);
        });
        wall = built;
        return enemyPath;
    }
}
