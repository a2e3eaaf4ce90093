using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through the start, as `dotnet run --project player` makes it, with its
/// save in a folder of its own. Restart starts the program again on the same save: the game's
/// static state goes back to what a new process has.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly string DataPath;
    readonly bool ownsData;

    public GameRun() : this(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")), true) { }

    GameRun(string dataPath, bool ownsData)
    {
        DataPath = dataPath;
        this.ownsData = ownsData;
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        ResetStatics(typeof(MainMenu).Assembly);
        ResetStatics(typeof(Start).Assembly);
        Start.Boot();
    }

    /// <summary>Quits and starts the program again on the same save.</summary>
    public GameRun Restart() { return new GameRun(DataPath, true); }

    /// <summary>Starts again as a player who has flown the first level, which FirstLevelEnd saves.</summary>
    public GameRun RestartReturning()
    {
        ES2.Save(false, SaveLoad.GetPath() + "?tag=FirstTimeRun");
        return Restart();
    }

    /// <summary>
    /// A returning player (past the first level) in the menu: beforeRestart writes to the first
    /// run's save, beforeMenu sets what the second start meets before its first frame.
    /// </summary>
    public static GameRun Returning(Action beforeRestart = null, Action beforeMenu = null, int frames = 60)
    {
        GameRun first = new GameRun();
        first.Do("frames 60");
        beforeRestart?.Invoke();
        GameRun run = first.RestartReturning();
        beforeMenu?.Invoke();
        run.Do("frames " + frames);
        return run;
    }

    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output += Commands.Run(c);
        return output;
    }

    public string Show() { return Commands.Show(); }

    public string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public void Dispose()
    {
        if (ownsData && Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

    /// <summary>
    /// Puts every static field of the assembly back to the value it had when the program started:
    /// the first call records those values, later calls restore them (lists as new copies).
    /// </summary>
    static void ResetStatics(Assembly assembly)
    {
        foreach (Type t in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                if (!firstValues.TryGetValue(f, out object value))
                {
                    firstValues[f] = value = f.GetValue(null);
                    continue;
                }
                if (value is Array array) value = array.Clone();
                else if (value is IList list) value = Activator.CreateInstance(value.GetType(), list);
                f.SetValue(null, value);
            }
        }
    }
}
