using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with its own data folder, and fails if the game logged an
/// exception from a message, coroutine or event handler.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        EngineHost.Reset(DataFolder);
    }

    public virtual void Dispose()
    {
        Exception[] thrown = EngineHost.Exceptions.ToArray();
        EngineHost.Reset(DataFolder);
        Directory.Delete(DataFolder, true);
        Assert.Empty(thrown);
    }

    /// <summary>Starts the game as the player does (scn_boot and its services) and lets the boot run.</summary>
    protected static void BootGame()
    {
        Program.Boot();
        EngineHost.Run(1f);
    }

    /// <summary>Boots as the player does and waits for the main menu.</summary>
    protected static void BootToMenu()
    {
        Program.Boot();
        EngineHost.Run(3f);
    }

    /// <summary>Runs the player's commands, then what `show` prints.</summary>
    protected static string Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Program.Run(command));
        }
        return Show.Describe();
    }

    /// <summary>Steps n frames of 1/30 s.</summary>
    protected static void Frames(int n)
    {
        for (int i = 0; i < n; ++i)
        {
            EngineHost.Step(1f / 30f);
        }
    }
}
