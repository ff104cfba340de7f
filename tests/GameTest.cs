/*
 * Gives each test a fresh scene and its own save file, then drives the game through named scene
 * objects via Host. The constructor points GAME_SAVE at a unique temp file before Host.Start, and
 * Dispose deletes that file. The helpers chain clicks into player actions such as starting,
 * walking, entering and using.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on a fresh save file; the engine stand-in is static, so the tests
/// run one at a time.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string savePath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        // Set before Host.Start so the scene it starts uses this test's file.
        Environment.SetEnvironmentVariable("GAME_SAVE", savePath);
        Host.Start();
    }

    public void Dispose()
    {
        File.Delete(savePath);
    }

    protected static People People { get { return CareerController.Instance.people; } }

    protected static UI_GameCanvas Canvas { get { return UI_GameCanvas.controller; } }

    protected static void Click(string name)
    {
        // Fails the test unless Host.Click answers null.
        Assert.Null(Host.Click(name));
    }

    protected static string TextOf(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    protected static bool IsShown(string name)
    {
        // Checking for null first means a missing object counts as hidden instead of throwing.
        return Host.Find(name) != null && Host.Find(name).activeInHierarchy;
    }

    protected static Map MapOf(string name)
    {
        return Host.Find(name).GetComponent<Map>();
    }

    protected static float CountOf(string id)
    {
        return Canvas.BackpackPanel.GetItemsRescoureCount(id);
    }

    /// <summary>Starts a new game from the teaching panel and closes the starting backpack.</summary>
    protected static void StartGame()
    {
        Click("startBtnObj");
        Click("BackpackPanel/closeBtnObj");
    }

    protected static void WalkTo(string place)
    {
        Click(place);
        Click("goBtnObj");
        // Waits in 0.1-second steps while the survivor moves, capped at 600 steps (60 seconds), so
        // a walk that never ends cannot hang the test.
        for (int i = 0; i < 600 && People.isMoveProgress; i++)
        {
            Host.Wait(0.1f);
        }
    }

    protected static void Enter(string place)
    {
        Click(place);
        Click("enterBtnObj");
    }

    protected static void Use(string slot)
    {
        Click(slot);
        Click("useBtnObj");
    }
}
