// Runs the game as a user does: dotnet Game.dll SCENE, commands on standard input, what it prints.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class PlayRun
{
    /// <summary>
    /// Starts the game as dotnet Game.dll with the scene as its argument, from the test output
    /// folder.
    /// </summary>
    public static string Run(string scene, string commands, Dictionary<string, string> settings = null)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(System.AppContext.BaseDirectory, "Game.dll")}\" {scene}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        // The Steam tests expect this name as the lobby owner.
        start.Environment["STEAM_NAME"] = "Tester";
        // Extra settings, such as STEAM_OFFLINE, are added as environment variables and may
        // replace STEAM_NAME.
        foreach (KeyValuePair<string, string> setting in settings ?? new Dictionary<string, string>())
            start.Environment[setting.Key] = setting.Value;
        using Process game = Process.Start(start);
        // Each "; " becomes a line break, so one command cannot itself hold "; ".
        game.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        // Closing input ends the script, letting the game exit after the last command.
        game.StandardInput.Close();
        // Reading all output before WaitForExit keeps a full output pipe from blocking the game.
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output;
    }
}

// The same world in this process, for what the network calls directly.
static class InProcess
{
    static bool registered;

    public static void Load(string scene)
    {
        // Scenes are registered once per test process; later loads only switch scenes.
        if (!registered)
            Scenes.Register();
        registered = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        UnityEngine.Engine.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            UnityEngine.Engine.Frame();
    }

    /// <summary>
    /// Captures what act prints; finally restores the console even when act throws.
    /// </summary>
    public static string Output(System.Action act)
    {
        StringWriter output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString();
    }
}
