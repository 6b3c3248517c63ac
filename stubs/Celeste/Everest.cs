// Stand-in for the mod loader, Everest: the module base, its data classes, the loader's part that
// joins a module, the logger and the Player.Die hook.
using System;
using System.Collections.Generic;

namespace Celeste.Mod;

public abstract class EverestModule {
    public virtual Type SettingsType => null;
    public virtual Type SessionType => null;
    public virtual Type SaveDataType => null;
    public EverestModuleSettings _Settings { get; set; }
    public EverestModuleSession _Session { get; set; }
    public EverestModuleSaveData _SaveData { get; set; }

    public abstract void Load();

    public abstract void Unload();
}

public class EverestModuleSettings {
}

public class EverestModuleSession {
}

public class EverestModuleSaveData {
}

public static class Everest {
    // The loader creates the module's own settings, session and save data, then loads it.
    public static void Register(EverestModule module) {
        module._Settings = (EverestModuleSettings) Create(module.SettingsType);
        module._Session = (EverestModuleSession) Create(module.SessionType);
        module._SaveData = (EverestModuleSaveData) Create(module.SaveDataType);
        module.Load();
    }

    private static object Create(Type type) => type == null ? null : Activator.CreateInstance(type);
}

public enum LogLevel {
    Verbose,
    Debug,
    Info,
    Warn,
    Error
}

public static class Logger {
    private static readonly Dictionary<string, LogLevel> levels = new();

    public static void SetLogLevel(string tag, LogLevel level) {
        levels[tag] = level;
    }

    public static void Log(string tag, string message) {
        Write(LogLevel.Verbose, tag, message);
    }

    public static void Warn(string tag, string message) {
        Write(LogLevel.Warn, tag, message);
    }

    private static void Write(LogLevel level, string tag, string message) {
        if (level >= levels.GetValueOrDefault(tag, LogLevel.Verbose)) {
            Console.WriteLine($"({level}) [{tag}] {message}");
        }
    }
}
