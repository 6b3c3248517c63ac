/*
 * Tests the lives counter the module puts on Player.Die. In the boss room a death returns null and
 * spends a life, which moves the session flags and the HUD, until the tenth death. Unload takes
 * the hook off.
 */
using Celeste;
using Microsoft.Xna.Framework;
using Monocle;
using Xunit;

namespace Celeste.Mod.MadeOfFire.Tests;

public class LivesTests {
    [Fact]
    public void LoadingHooksDeathAndUnloadRemovesIt() {
        Assert.IsType<MadeOfFireModuleSettings>(MadeOfFireModule.Settings);
        Assert.IsType<MadeOfFireModuleSession>(MadeOfFireModule.Session);
        Assert.IsType<MadeOfFireModuleSaveData>(MadeOfFireModule.SaveData);
        var (_, player) = Game.Room();
        Assert.Null(player.Die(Vector2.UnitX));
        Game.Module.Unload();
        try {
            Assert.NotNull(player.Die(Vector2.UnitX));
        } finally {
            // Reloading in finally gives the later tests the hook back even if the assertion
            // fails.
            Game.Module.Load();
        }
    }

    [Fact]
    public void NineDeathsKeepThePlayerTheTenthKills() {
        var (level, player) = Game.Room();
        for (int deaths = 1; deaths <= 9; deaths++) {
            Assert.Null(player.Die(Vector2.UnitX));
            // With ten lives, 8 remain after two deaths, so 8OrMoreLives clears at the third
            // death. 5OrMoreLives clears at the sixth, which leaves 4.
            Assert.Equal(deaths < 3, level.Session.GetFlag("8OrMoreLives"));
            Assert.Equal(deaths < 6, level.Session.GetFlag("5OrMoreLives"));
            // Seven frames clear the six-frame window in which further hits count as the same one.
            Game.Frames(level, 7);
        }
        Assert.Same(level, player.Scene);
        Assert.IsType<PlayerDeadBody>(player.Die(Vector2.UnitX));
        Assert.Null(player.Scene);
    }

    [Fact]
    public void HudShowsLivesLeft() {
        var (level, player) = Game.Room();
        for (int i = 0; i < 3; i++) {
            player.Die(Vector2.UnitX);
            Game.Frames(level, 7);
        }
        level.Render();
        Assert.Contains(Draw.Screen, line => line.StartsWith("text \"7\""));
        Assert.Contains(Draw.Screen, line => line.StartsWith("rect"));
    }

    [Fact]
    public void HitsWithinTheWindowCountOnceWithOneSound() {
        var (level, player) = Game.Room();
        string sounds = Game.Console(() => {
            // Both hits here and the one six frames later count as one hit and print one
            // jump_special sound. A hit one frame later counts again, which leaves 8.
            player.Die(Vector2.UnitX);
            player.Die(Vector2.UnitY);
            Game.Frames(level, 6);
            player.Die(Vector2.UnitX);
        });
        Assert.Single(sounds.Split('\n'), line => line.Contains("jump_special"));
        Game.Frames(level, 1);
        player.Die(Vector2.UnitX);
        level.Render();
        Assert.StartsWith("text \"8\"", Assert.Single(Draw.Screen, line => line.StartsWith("text")));
    }

    [Theory]
    [InlineData("golden")]
    [InlineData("other room")]
    [InlineData("evenIfInvincible")]
    public void DeathsOutsideTheCounterGoThrough(string which) {
        // A golden berry follower, another room or evenIfInvincible each get past the counter, so
        // Die returns a dead body.
        var (_, player) = Game.Room(which == "other room" ? "gg" : "madeoffire");
        if (which == "golden") {
            var berry = new Strawberry { Golden = true };
            var follower = new Follower();
            berry.Add(follower);
            player.Leader.Followers.Add(follower);
        }
        Assert.NotNull(player.Die(Vector2.UnitX, which == "evenIfInvincible"));
        Assert.Null(player.Scene);
    }
}
