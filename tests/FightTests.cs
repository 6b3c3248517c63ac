/*
 * Checks the fight against the song clock. Start builds the boss room, sets the music and starts
 * the battle. The tests then step frames and read the spawned entities, the drawn HUD, the session
 * room and the console log.
 */
using System.Linq;
using Celeste;
using Celeste.Mod.AurorasHelper.BulletHell;
using Microsoft.Xna.Framework;
using Monocle;
using Xunit;

namespace Celeste.Mod.MadeOfFire.Tests;

public class FightTests {
    const string Battle = "zaldarex_aurorashell_madeoffire";

    static Level Start(Vector2 at, string music = "event:/madeoffire", bool started = true) {
        var (level, player) = Game.Room(at: at);
        Audio.SetMusic(music, started);
        BulletHellBattles.StartBattle(Battle, level, player);
        return level;
    }

    [Fact]
    public void TimelineFiresWithTheSongAndEndsInRoomGg() {
        var level = Start(new Vector2(-1000, -1000));
        Game.Frames(level, 1);
        Assert.Empty(level.Entities.OfType<Beam>());
        Game.Frames(level, 1);
        var beam = Assert.Single(level.Entities.OfType<Beam>());
        Assert.Equal(new Vector2(640 + 9, 360 + 170), beam.Position);
        // The frames so far are 1+1+17+4780 = 4799, still under 80 seconds at 60 frames a second.
        // Two more pass 4800, and the room turns to gg.
        Game.Frames(level, 17);
        Assert.Equal(20, level.Entities.OfType<Bullet>().Count());
        Game.Frames(level, 80 * 60 - 20);
        Assert.Equal("madeoffire", level.Session.Level);
        Game.Frames(level, 2);
        Assert.Equal("gg", level.Session.Level);
    }

    [Fact]
    public void ShotsHitThroughTheLivesCounter() {
        // Three frames in, a shot has already taken one of the ten lives, so the HUD shows 9 while
        // the player stays in the scene.
        var level = Start(new Vector2(160, 171.5f));
        Game.Frames(level, 3);
        level.Render();
        Assert.Contains(Draw.Screen, line => line.StartsWith("text \"9\""));
        Assert.NotNull(level.Tracker.GetEntity<Player>());
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData("event:/madeoffire", true)]
    public void WithoutASongClockTheFightWaits(string music, bool failedCall) {
        Level level = null;
        string log = Game.Console(() => {
            level = Start(new Vector2(-1000, -1000), music, started: false);
            Game.Frames(level, 120);
        });
        Assert.Empty(level.Entities.OfType<Shot>());
        Assert.Equal(failedCall, log.Contains("(Warn) [AH DEBUG] Attempt to get channel group"));
    }
}
