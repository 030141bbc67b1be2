using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the example's scenes and the stand-in's frames. The engine's state is
/// static, so the tests share one class and run one at a time.
/// </summary>
public class GameTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        File.WriteAllText(Path.Combine(folder, "scores.json"), "{\"Items\":[{\"ID\":\"Ann\",\"score\":40}]}");
        Application.streamingAssetsPath = folder;
        Console.SetOut(output);
        Program.Start();
    }

    public void Dispose() => Directory.Delete(folder, true);

    [Fact]
    public void LoadScreenLeadsToTheMenuAfterThreeSeconds()
    {
        Program.Do("wait 2.8");
        Assert.Equal("load", Engine.scene);
        Assert.Equal("Ann", GameController.control.scoreList.Single().ID);
        Program.Do("wait 0.1");
        Assert.Equal("menu", Engine.scene);
    }
}
