// The start: does the loader's and the game's part for the map's boss room and runs the fight,
// 60 frames a song second. Optional arguments x y: where the player stands, room-local.
using System;
using System.Globalization;
using System.Linq;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.AurorasHelper;
using Celeste.Mod.AurorasHelper.BulletHell;
using Celeste.Mod.MadeOfFire;
using Microsoft.Xna.Framework;
using Monocle;

// Both modules are registered as the loader would, and module is kept so its death hook can be
// taken off at the end.
Everest.Register(new AurorasHelperModule());
var module = new MadeOfFireModule();
Everest.Register(module);

var level = new Level {
    Session = new Session("ZaldaRex/AurorasHell/madeoffire", "madeoffire"),
    Bounds = new Rectangle(640, 360, 320, 180)
};
// Only exactly two arguments replace the default, and invariant culture reads "160.5" the same
// under any locale. The room-local point is added to the bounds' corner, so the default becomes
// world (800, 510).
var at = args.Length == 2
    ? new Vector2(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture))
    : new Vector2(160, 150);
var player = new Player { Position = new Vector2(level.Bounds.X, level.Bounds.Y) + at };
level.Add(player);
Audio.SetMusic("event:/madeoffire");
BulletHellBattles.StartBattle("zaldarex_aurorashell_madeoffire", level, player);

string hud = "";
int nextReport = 0;
double song = 0;
// The loop ends when the player leaves the scene, as on a death that goes through, or when the
// session moves to another room.
while (player.Scene == level && level.Session.Level == "madeoffire") {
    level.Update();
    level.Render();
    string drawn = string.Join(" ", Draw.Screen.Where(line => line.StartsWith("text")));
    if (drawn != hud) {
        hud = drawn;
        Console.WriteLine($"life lost: HUD {hud}");
    }
    song = Audio.CurrentMusicEventInstance.Seconds;
    // nextReport rises by one with each report, so a line prints about once per song second,
    // starting at 0.00.
    if (song >= nextReport) {
        nextReport++;
        Console.WriteLine($"song {song:0.00} s: bullets {level.Entities.Count(e => e is Bullet)}, beams {level.Entities.Count(e => e is Beam)}, "
            + $"HUD {(hud == "" ? "(none)" : hud)}, 8OrMoreLives {level.Session.GetFlag("8OrMoreLives")}, 5OrMoreLives {level.Session.GetFlag("5OrMoreLives")}");
    }
}
Console.WriteLine(player.Scene == level
    ? $"teleported to room {level.Session.Level} at song {song:0.00} s"
    : $"the player died at song {song:0.00} s");
module.Unload();
