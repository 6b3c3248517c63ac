/*
 * Builds the test host. The Module field registers both modules once, Room makes a boss-room level
 * with a player, Frames runs updates only, and Console captures what an action prints.
 */
using System;
using System.IO;
using Celeste;
using Celeste.Mod.AurorasHelper;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Celeste.Mod.MadeOfFire.Tests;

// The host's part: the modules joined once as the loader does, and rooms of the map.
static class Game {
    /// <summary>
    /// Initialised once per process, so every test shares this one registered module, and the tests
    /// run one at a time.
    /// </summary>
    public static readonly MadeOfFireModule Module = Register();

    static MadeOfFireModule Register() {
        Everest.Register(new AurorasHelperModule());
        var module = new MadeOfFireModule();
        Everest.Register(module);
        return module;
    }

    public static (Level, Player) Room(string room = "madeoffire", Vector2 at = default) {
        // Reading Module makes sure registration has run before the level is built.
        _ = Module;
        var level = new Level { Session = new Session("ZaldaRex/AurorasHell/madeoffire", room), Bounds = new Rectangle(640, 360, 320, 180) };
        var player = new Player { Position = new Vector2(640, 360) + at };
        level.Add(player);
        return (level, player);
    }

    public static void Frames(Level level, int count) {
        for (int i = 0; i < count; i++) {
            level.Update();
        }
    }

    /// <summary>
    /// The previous writer is restored even if the action throws.
    /// </summary>
    public static string Console(Action action) {
        var output = new StringWriter();
        var previous = System.Console.Out;
        System.Console.SetOut(output);
        try {
            action();
        } finally {
            System.Console.SetOut(previous);
        }
        return output.ToString();
    }
}
