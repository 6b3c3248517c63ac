// Stand-in for the game itself: only the members that the mod and the helper call, and the
// host's part that the start and the tests play. No rendering, input or real audio.
using System.Collections.Generic;
using Celeste.Mod;
using FMOD.Studio;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste;

public class Level : Scene {
    public Session Session;
    public Rectangle Bounds;

    // A frame of the level: the music plays on, then the entities update.
    public override void Update() {
        Audio.CurrentMusicEventInstance?.Advance(Engine.DeltaTime);
        base.Update();
    }

    // The room change.
    public void TeleportTo(Player player, string nextLevel) {
        Session.Level = nextLevel;
    }
}

public struct AreaKey {
    public string SID;
}

public class Session {
    public AreaKey Area;
    public string Level;
    private readonly HashSet<string> flags = new();

    public Session(string sid, string level) {
        Area.SID = sid;
        Level = level;
    }

    public void SetFlag(string flag, bool setTo = true) {
        if (setTo) {
            flags.Add(flag);
        } else {
            flags.Remove(flag);
        }
    }

    public bool GetFlag(string flag) => flags.Contains(flag);
}

public class Player : Entity {
    public Leader Leader = new();

    // Goes through the handlers added to On.Celeste.Player.Die, the last added outermost, down
    // to the game's own death.
    public PlayerDeadBody Die(Vector2 direction, bool evenIfInvincible = false, bool registerDeathInStats = true) {
        On.Celeste.Player.orig_Die orig = OwnDeath;
        foreach (On.Celeste.Player.hook_Die hook in On.Celeste.Player.DieHooks?.GetInvocationList() ?? []) {
            var inner = orig;
            orig = (self, dir, invincible, stats) => hook(inner, self, dir, invincible, stats);
        }
        return orig(this, direction, evenIfInvincible, registerDeathInStats);
    }

    // The player leaves the scene and a dead body takes its place.
    private static PlayerDeadBody OwnDeath(Player self, Vector2 direction, bool evenIfInvincible, bool registerDeathInStats) {
        var scene = self.Scene;
        var body = new PlayerDeadBody { Position = self.Position };
        scene?.Remove(self);
        scene?.Add(body);
        return body;
    }
}

public class PlayerDeadBody : Entity {
}

public class Leader {
    public List<Follower> Followers = new();
}

public class Follower : Component {
}

public class Strawberry : Entity {
    public bool Golden;
}

public static class Tags {
    public const int HUD = 1;
}

public static class Audio {
    public static EventInstance CurrentMusicEventInstance { get; private set; }

    // The host sets the music, which plays from 0 unless it is not started; no path stops it.
    public static void SetMusic(string path, bool startPlaying = true) {
        CurrentMusicEventInstance = string.IsNullOrEmpty(path) ? null : new EventInstance();
        if (startPlaying) {
            CurrentMusicEventInstance?.start();
        }
    }

    public static void Play(string path) {
        Logger.Log("Audio", "play " + path);
    }
}

public static class ActiveFont {
    // Every glyph of the stand-in font is 24 by 48.
    public static Vector2 Measure(string text) => new(24f * text.Length, 48f);

    public static void DrawOutline(string text, Vector2 position, Vector2 justify, Vector2 scale, Color color, float stroke, Color strokeColor) {
        Draw.Screen.Add($"text \"{text}\" at {position.X},{position.Y}");
    }
}
