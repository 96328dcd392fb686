/*
 * Each test builds a small layout through Game.Load or the game's own scene builder, sets Input
 * axes or mouse buttons, runs frames of 0.02 s and asserts on positions, velocities, grid nodes or
 * the loaded scene. The engine, input and cursor are static and shared, so each test loads its
 * scene first, and some clear the input they set before the next frames.
 */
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
        // A named handler, so it can be removed again.
        Application.quitting += onQuit;
        Engine.sceneBuilder = Scenes.Build;
        Engine.Load(0);
        // A scene load asked for by a button happens only at the end of RunFrame, so each press is
        // followed by one frame before loadedScene is checked.
        Scenes.buttons["play"]();
        Engine.RunFrame();
        Assert.Equal(1, Engine.loadedScene);
        // Jumps straight to the win screen, whose builder gives it a main button.
        Engine.Load(3);
        Scenes.buttons["main"]();
        Engine.RunFrame();
        Assert.Equal(0, Engine.loadedScene);
        Scenes.buttons["quit"]();
        // Removed so quits in later tests don't reach this closure.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}

public class WalkingTests
{
    [Fact]
    public void VerticalMovesAlongTheBodysForwardAfterItTurns()
    {
        Game.Load(() =>
        {
            Scenes.Box("floor", new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 20f), Scenes.ActorLayer);
            Scenes.Player(new Vector3(0f, 1f, 0f));
        });
        Input.axes["Vertical"] = 1f;
        Game.Frames(1);
        // 0.24 in one frame is 12 units a second at 0.02 s a frame; y stays 1 because the body's
        // bottom rests on the floor's top at 0.
        Game.AssertNear(new Vector3(0f, 1f, 0.24f), Scenes.player.transform.position);
        Scenes.player.transform.Rotate(new Vector3(0f, 90f, 0f));
        Game.Frames(1);
        // After a 90° turn about Y the same input moves along +x, so x grows by 0.24 while z keeps
        // the first frame's 0.24.
        Game.AssertNear(new Vector3(0.24f, 1f, 0.24f), Scenes.player.transform.position);
    }

    [Fact]
    public void OffTheGroundItFallsAtAConstantSpeed()
    {
        Game.Load(() => Scenes.Player(new Vector3(0f, 10f, 0f)));
        Game.Frames(1);
        // With no floor each frame drops 0.1962, which is 9.81 × 0.02; the equal drop in the
        // second frame shows the speed does not build up.
        Game.AssertNear(new Vector3(0f, 10f - 0.1962f, 0f), Scenes.player.transform.position);
        Game.Frames(1);
        Game.AssertNear(new Vector3(0f, 10f - 2 * 0.1962f, 0f), Scenes.player.transform.position);
    }
}

public class LookingTests
{
    [Fact]
    public void LocksTheCursorTiltsNoFurtherThanStraightUpAndTurnsTheBody()
    {
        Game.Load(() => Scenes.Player(Vector3.zero));
        // Start runs inside Engine.Load, so the lock is in place before any frame.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Input.axes["Mouse Y"] = 1f;
        Game.Frames(1);
        // forward.y between 0.03 and 0.04 is a tilt of about 2°, as sin 2° ≈ 0.035.
        Assert.InRange(Scenes.view.transform.forward.y, 0.03f, 0.04f);
        Game.Frames(100);
        // If each frame kept adding about 2°, 101 frames would pass 200° and point the view below
        // level; y above 0.999 shows it stopped at straight up.
        Assert.True(Scenes.view.transform.forward.y > 0.999f);
        Input.axes.Clear();
        Input.axes["Mouse X"] = 1f;
        // Turning the body to +x in 45 frames is 90°, 2° a frame.
        Game.Frames(45);
        Game.AssertNear(Vector3.right, Scenes.player.transform.forward);
    }
}

public class GridTests
{
    [Fact]
    public void WallNodesCantBeTravelledAndARightClickShowsAMovedWall()
    {
        // The enemy sits on node 0,0 and the player far outside the grid; the wall box covers x
        // from -1 to 1 and z from -3 to 3.
        path enemyPath = Game.GridWithWall(new Vector3(-4f, 0.5f, -4f), new Vector3(40f, 1f, 40f), out GameObject wall);
        WorldDecomposer decomposer = enemyPath.GetComponent<WorldDecomposer>();
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                // Only column 2, rows 1 to 3, is blocked; rows 0 and 4 just meet the wall's edge
                // at z = ±3 and stay open.
                Assert.Equal(x != 2 || y == 0 || y == 4, decomposer.grid[x, y].canTravel);
            }
        }
        wall.transform.position = new Vector3(-4f, 1f, 0f);
        // Moving the wall over column 0 (x -5 to -3) changes nothing by itself: after a plain
        // frame node 2,2 is still blocked.
        Game.Frames(1);
        Assert.False(decomposer.grid[2, 2].canTravel);
        // A right click, held for one frame, rebuilds the grid from where the wall now stands,
        // freeing 2,2 and blocking 0,2.
        Input.mouseButtonsDown.Add(1);
        Game.Frames(1);
        Assert.True(decomposer.grid[2, 2].canTravel);
        Assert.False(decomposer.grid[0, 2].canTravel);
    }

    [Fact]
    public void NeighboursAndNodeFromWorldPointStayInTheGrid()
    {
        WorldDecomposer decomposer = Game.GridWithWall(Vector3.zero, Vector3.zero, out _).GetComponent<WorldDecomposer>();
        Node[,] grid = decomposer.grid;
        // Corner node 0,0 has only the three neighbours inside the grid; an inner node has all
        // eight, diagonals included.
        Assert.Equal(3, decomposer.GetNeighbors(grid[0, 0]).Count);
        Assert.Equal(8, decomposer.GetNeighbors(grid[1, 1]).Count);
        // x -2 lies in the cell from -3 to -1 (column 1) and z 4 in the cell from 3 to 5 (row 4).
        Assert.Same(grid[1, 4], decomposer.NodeFromWorldPoint(new Vector3(-2f, 0f, 4f)));
        // A point far outside clamps to the nearest edge node: x 100 gives column 4, z -100 row 0.
        Assert.Same(grid[4, 0], decomposer.NodeFromWorldPoint(new Vector3(100f, 0f, -100f)));
    }
}

public class PathfindingTests
{
    [Fact]
    public void ThePathStepsAroundTheWallToTheTargetsNodeAndStaysWhenItCantBeReached()
    {
        path enemyPath = Game.GridWithWall(new Vector3(-4f, 0.5f, 0f), new Vector3(40f, 1f, 40f), out _);
        WorldDecomposer decomposer = enemyPath.GetComponent<WorldDecomposer>();
        // From node 0,2 to 4,2; the wall blocks the straight row, so the path has to bend through
        // row 0 or 4.
        enemyPath.FindTravelPath(new Vector3(-4f, 0f, 0f), new Vector3(4f, 0f, 0f));
        List<Node> steps = Game.Field<List<Node>>(enemyPath, "pathFollow");
        Node previous = decomposer.grid[0, 2];
        foreach (Node step in steps)
        {
            Assert.True(step.canTravel);
            // Each step is walkable and one cell, straight or diagonal, from the one before, so
            // the enemy's own node 0,2 is not the first step.
            Assert.Equal(1, Math.Max(Math.Abs(step.gridX - previous.gridX), Math.Abs(step.gridY - previous.gridY)));
            previous = step;
        }
        Assert.Same(decomposer.grid[4, 2], previous);
        List<Node> before = new List<Node>(steps);
        // Vector3.zero falls on node 2,2 inside the wall, which no path reaches; the steps must
        // stay as they were.
        enemyPath.FindTravelPath(new Vector3(-4f, 0f, 0f), Vector3.zero);
        Assert.Equal(before, steps);
    }
}

public class EnemyTests
{
    path enemyPath;

    // A corridor of 2 by 60 nodes, the enemy at its south end and the player far past its north end.
    void LoadCorridor()
    {
        Game.Load(() =>
        {
            Scenes.Box("floor", new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 200f), Scenes.ActorLayer);
            Scenes.Enemy(new Vector3(0f, 0.5f, -55f));
            Scenes.Player(new Vector3(0f, 1f, 80f));
            // A 4 by 120 grid with node radius 1 gives 2 by 60 nodes, z from -60 to 60, so the
            // player at z 80 is past its north end.
            enemyPath = Scenes.World(new Vector2(4f, 120f), 1f);
        });
    }

    [Fact]
    public void ItChasesForItsFirstTenSecondsThenWithinFifteenUnits()
    {
        LoadCorridor();
        Rigidbody body = Scenes.enemy.GetComponent<Rigidbody>();
        // 250 frames is 5 s, inside the first 10 s, when the enemy heads north toward the player
        // faster than 6.9.
        Game.Frames(250);
        Assert.True(body.velocity.z > 6.9f);
        // Another 260 frames brings the total to 10.2 s, past the opening chase.
        Game.Frames(260);
        // Beside the corridor, away from any step along its path; first behind a wall, so unseen.
        Vector3 side = new Vector3(Scenes.enemy.transform.position.x < 0f ? -1f : 1f, 0f, 0f);
        GameObject wall = Scenes.Box("wall", Scenes.enemy.transform.position + side * 6f, new Vector3(1f, 4f, 4f), 0);
        Scenes.player.transform.position = Scenes.enemy.transform.position + side * 12f + Vector3.up * 0.5f;
        Game.Frames(1);
        // Behind the wall the velocity is not the 7-unit straight run toward the player.
        Assert.True(Vector3.Distance(side * 7f, body.velocity) > 1f);
        // Lifting the wall 100 up clears the line of sight; the player is placed again at 12 units
        // in case the enemy moved in the last frame.
        wall.transform.position += Vector3.up * 100f;
        Scenes.player.transform.position = Scenes.enemy.transform.position + side * 12f + Vector3.up * 0.5f;
        Game.Frames(1);
        // Seen at 12 units, within 15, the enemy runs straight at the player at 7 units a second.
        Game.AssertNear(side * 7f, body.velocity);
    }

    [Fact]
    public void OnItsTargetsOwnNodeItStopsWhetherRoamingOrStalking()
    {
        foreach (bool stalking in new[] { false, true })
        {
            // One node, so every target falls on the enemy's own node and its path is empty.
            Game.Load(() =>
            {
                Scenes.Enemy(new Vector3(0f, 0.5f, 0f));
                Scenes.Player(new Vector3(0f, 1f, 40f));
                enemyPath = Scenes.World(new Vector2(2f, 2f), 1f);
            });
            // timeRemaining 0 skips the opening chase, and stalkMode takes each branch in turn.
            Engine.SetField(enemyPath, "timeRemaining", 0f);
            Engine.SetField(enemyPath, "stalkMode", stalking);
            Rigidbody body = Scenes.enemy.GetComponent<Rigidbody>();
            // A sideways velocity that must be zero after one frame.
            body.velocity = Vector3.right;
            Game.Frames(1);
            Game.AssertNear(Vector3.zero, body.velocity);
        }
    }

    [Fact]
    public void FarAwayItRoamsAlongAStarPathsThenStalksThePlayer()
    {
        LoadCorridor();
        WorldDecomposer decomposer = enemyPath.GetComponent<WorldDecomposer>();
        Rigidbody body = Scenes.enemy.GetComponent<Rigidbody>();
        // Once its first 10 s are over it steers for the next node of a path to a walkable node.
        Game.Frames(501);
        // The roaming check is tried on up to ten frames and passes on the first frame where all
        // of it holds.
        bool roams = false;
        for (int i = 0; i < 10 && !roams; i++)
        {
            Vector3 from = Scenes.enemy.transform.position;
            Game.Frames(1);
            List<Node> steps = Game.Field<List<Node>>(enemyPath, "pathFollow");
            Node goal = decomposer.NodeFromWorldPoint(Game.Field<Vector3>(enemyPath, "randTargetPos"));
            Vector3 toNext = steps.Count > 0 ? steps[0].worldPosition - from : Vector3.zero;
            toNext.y = 0f;
            toNext.Normalize();
            // It roams when its random target's node is walkable, the path ends on that node, and
            // the speed along the flat direction to the first step exceeds 6.9.
            roams = goal.canTravel && steps.Count > 0 && steps[steps.Count - 1] == goal
                && Vector3.Dot(toNext, body.velocity) > 6.9f;
        }
        Assert.True(roams);
        // After about 60 s of roaming it heads for a point within 10 units of the player.
        int frames = 0;
        Vector3 toPlayer;
        do
        {
            Game.Frames(1);
            frames++;
            toPlayer = Game.Field<Vector3>(enemyPath, "randTargetPos") - Scenes.player.transform.position;
        }
        while ((Math.Abs(toPlayer.x) > 10f || Math.Abs(toPlayer.z) > 10f) && frames < 4500);
        // Counts seconds from the end of the roaming check; within 10 units is taken as a box of
        // 10 each way in x and z, and 4500 frames cap the wait at 90 s.
        Assert.InRange(frames * 0.02f, 58f, 80f);
    }
}

public class CaughtTests
{
    [Fact]
    public void TouchingThePlayerUnlocksTheCursorAndLoadsTheFailedScreen()
    {
        Game.Load(() =>
        {
            Scenes.Enemy(new Vector3(0f, 0.5f, 0f));
            // The player's box spans z 0.4 to 1.4 and y 0 to 2, so it overlaps the enemy's unit
            // box, which spans z -0.5 to 0.5 and y 0 to 1.
            Scenes.Player(new Vector3(0f, 1f, 0.9f));
        });
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Game.Frames(1);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(2, Engine.loadedScene);
    }

    [Fact]
    public void AnObstacleNudgesTheEnemyAwayFromIt()
    {
        foreach (float side in new[] { 1f, -1f })
        {
            Game.Load(() =>
            {
                Scenes.Enemy(Vector3.zero);
                // The rock spans x 0.5 to 1.5, or -1.5 to -0.5, so it only touches the enemy's box
                // at one face, which still counts as a collision.
                Scenes.Box("rock", new Vector3(side, 0f, 0f), new Vector3(1f, 1f, 1f), 0).tag = "Obstacle";
            });
            Game.Frames(1);
            // One frame moves the enemy 0.1 away from the rock's side.
            Game.AssertNear(new Vector3(-0.1f * side, 0f, 0f), Scenes.enemy.transform.position);
        }
    }
}

public class FinishTests
{
    [Fact]
    public void WithinFiveUnitsOfTheFinishThePlayerWins()
    {
        foreach (float distance in new[] { 6f, 4f })
        {
            Game.Load(() =>
            {
                Scenes.Player(Vector3.zero);
                Scenes.Finish(new Vector3(distance, 0f, 0f));
            });
            Game.Frames(1);
            // Of the finishes at 6 and 4 units, only the one under 5 loads the win screen and
            // frees the cursor.
            Assert.Equal(distance < 5f ? 3 : 1, Engine.loadedScene);
            Assert.Equal(distance < 5f ? CursorLockMode.None : CursorLockMode.Locked, Cursor.lockState);
        }
    }
}
