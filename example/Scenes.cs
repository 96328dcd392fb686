using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the scenes by build index, as Unity would load them from the build settings: 0 the main
/// menu, 1 the level, 2 the failed screen, 3 the win screen.
/// </summary>
public static class Scenes
{
    // A layer that wallMask (7) leaves out, for what must not mark the grid's nodes.
    public const int ActorLayer = 8;

    // What the loaded scene shows: its buttons, or the level's player, view and enemy.
    public static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    public static GameObject player, view, enemy;

    public static void Build(int buildIndex)
    {
        buttons.Clear();
        if (buildIndex == 1)
        {
            BuildLevel();
            return;
        }
        mainmenu menu = new GameObject("menu").AddComponent<mainmenu>();
        if (buildIndex == 0)
        {
            buttons["play"] = menu.playGame;
        }
        else
        {
            buttons["main"] = menu.returnToMain;
        }
        buttons["quit"] = menu.quitGame;
    }

    // A corridor 16 wide and 100 long, crossed by three walls with a gap at alternate ends; the
    // player starts at the south end, the enemy at the north, the finish past the first wall.
    static void BuildLevel()
    {
        Box("floor", new Vector3(0f, -0.5f, 0f), new Vector3(16f, 1f, 100f), ActorLayer);
        Box("west wall", new Vector3(-8.5f, 1f, 0f), new Vector3(1f, 4f, 102f), 0).tag = "Obstacle";
        Box("east wall", new Vector3(8.5f, 1f, 0f), new Vector3(1f, 4f, 102f), 0).tag = "Obstacle";
        Box("south wall", new Vector3(0f, 1f, -50.5f), new Vector3(16f, 4f, 1f), 0).tag = "Obstacle";
        Box("north wall", new Vector3(0f, 1f, 50.5f), new Vector3(16f, 4f, 1f), 0).tag = "Obstacle";
        Box("first wall", new Vector3(-2f, 1f, -39f), new Vector3(12f, 4f, 2f), 0).tag = "Obstacle";
        Box("second wall", new Vector3(2f, 1f, -9f), new Vector3(12f, 4f, 2f), 0).tag = "Obstacle";
        Box("third wall", new Vector3(-2f, 1f, 21f), new Vector3(12f, 4f, 2f), 0).tag = "Obstacle";

        Player(new Vector3(0f, 1f, -46f));
        Enemy(new Vector3(0f, 0.5f, 46f));
        World(new Vector2(16f, 100f), 1f);
        Finish(new Vector3(6f, 1f, -30f));

        WorldBounds bounds = new GameObject("bounds").AddComponent<WorldBounds>();
        bounds.min = new GameObject("min").transform;
        bounds.min.position = new Vector3(-8f, 0f, -50f);
        bounds.max = new GameObject("max").transform;
        bounds.max.position = new Vector3(8f, 4f, 50f);
    }

    public static GameObject Box(string name, Vector3 centre, Vector3 size, int layer)
    {
        GameObject box = new GameObject(name) { layer = layer };
        box.transform.position = centre;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    // The player's body, and its view at eye height.
    public static void Player(Vector3 position)
    {
        player = new GameObject("player") { tag = "player", layer = ActorLayer };
        player.transform.position = position;
        player.AddComponent<PlayerMovement>().controller = player.AddComponent<CharacterController>();
        view = new GameObject("view");
        view.transform.position = position + Vector3.up * 0.8f;
        view.AddComponent<Camera>();
        view.AddComponent<MouseLook>().playerBody = player.transform;
    }

    public static void Enemy(Vector3 position)
    {
        enemy = new GameObject("enemy") { layer = ActorLayer };
        enemy.transform.position = position;
        enemy.AddComponent<BoxCollider>();
        enemy.AddComponent<Rigidbody>();
        Engine.SetField(enemy.AddComponent<enemyCollision>(), "trans", enemy.transform);
    }

    // The grid at the origin, as NodeFromWorldPoint assumes, and the enemy's pathing after it.
    public static path World(Vector2 gridSize, float nodeRadius)
    {
        GameObject world = new GameObject("world");
        WorldDecomposer decomposer = world.AddComponent<WorldDecomposer>();
        decomposer.gridSize = gridSize;
        decomposer.nodeRadius = nodeRadius;
        path enemyPath = world.AddComponent<path>();
        Engine.SetField(enemyPath, "seeker", enemy.transform);
        Engine.SetField(enemyPath, "target", player.transform);
        Engine.SetField(enemyPath, "rb", enemy.GetComponent<Rigidbody>());
        Engine.SetField(enemyPath, "mainCamera", view.GetComponent<Camera>());
        Engine.SetField(enemyPath, "sensingEnemy", enemy);
        return enemyPath;
    }

    public static void Finish(Vector3 position)
    {
        GameObject finish = new GameObject("finish");
        finish.transform.position = position;
        FinishLine line = finish.AddComponent<FinishLine>();
        Engine.SetField(line, "finnish", finish.transform);
        Engine.SetField(line, "player", player.transform);
    }
}
