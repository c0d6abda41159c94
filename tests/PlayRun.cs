// Runs the game as a user does: dotnet Game.dll SCENE, commands on standard input, what it prints.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class PlayRun
{
    public static string Run(string scene, string commands, Dictionary<string, string> settings = null)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(System.AppContext.BaseDirectory, "Game.dll")}\" {scene}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["STEAM_NAME"] = "Tester";
        foreach (KeyValuePair<string, string> setting in settings ?? new Dictionary<string, string>())
            start.Environment[setting.Key] = setting.Value;
        using Process game = Process.Start(start);
        game.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output;
    }
}
