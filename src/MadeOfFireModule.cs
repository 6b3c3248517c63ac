/*
 * Runs a music-timed bullet-hell attack for one room and gives the player ten lives there. Load
 * registers Attack as a named battle and SetGameData as the setup hook, which caches the level,
 * player and room origin and builds the BulletHellHelper that all patterns shoot through. Attack
 * polls the FMOD playback position through getSongTime and fires beams, rings and bullet streams
 * at fixed song times, starting looping patterns as coroutines on the player and cancelling them
 * later. A hook on Player.Die sends deaths in that room to a HUD DeathNumber entity, which cancels
 * each death until the count reaches ten and sets session flags as lives drop. The static Level is
 * shared by the hook, the counter and the attack.
 */
using System;
using System.Collections;
using Monocle;
using static Celeste.Mod.AurorasHelper.BulletHell.BulletHellHelper;
using Microsoft.Xna.Framework;
using System.Linq;
using Celeste.Mod.AurorasHelper;
using Celeste.Mod.AurorasHelper.BulletHell;

namespace Celeste.Mod.MadeOfFire;

public class MadeOfFireModule : EverestModule {
    /// <summary>
    /// Set by the constructor; the static Settings, Session and SaveData accessors cast the base
    /// module's stored objects through it.
    /// </summary>
    public static MadeOfFireModule Instance { get; private set; }
    public override Type SettingsType => typeof(MadeOfFireModuleSettings);
    public static MadeOfFireModuleSettings Settings => (MadeOfFireModuleSettings) Instance._Settings;
    public override Type SessionType => typeof(MadeOfFireModuleSession);
    public static MadeOfFireModuleSession Session => (MadeOfFireModuleSession) Instance._Session;
    public override Type SaveDataType => typeof(MadeOfFireModuleSaveData);
    public static MadeOfFireModuleSaveData SaveData => (MadeOfFireModuleSaveData) Instance._SaveData;
    private BulletHellHelper bulletHellHelper;
    /// <summary>
    /// Player hosts every pattern coroutine the attack starts; Level is also read by
    /// DeathNumber.AddDeath to set its flags.
    /// </summary>
    private static Player Player;
    private static Level Level;
    /// <summary>
    /// Top-left corner of the room in world space, subtracted from the player's position to get the
    /// room-local coordinates that all pattern positions use.
    /// </summary>
    private Vector2 bounds;
    private DeathNumber deathnumber;
    private Level deathnumberAddedTo;

    public MadeOfFireModule() {
        Instance = this;
        Logger.SetLogLevel(nameof(MadeOfFireModule), LogLevel.Info);
    }

    public override void Load() {
        // The battle is looked up by this key; SetGameData must run before Attack, since Attack
        // does nothing while bulletHellHelper is null.
        BulletHellBattles.AddBattle("zaldarex_aurorashell_madeoffire", Attack);
        BulletHellBattles.AddSetFunction(SetGameData);
        // Paired with the removal in Unload.
        On.Celeste.Player.Die += Player_Die;
    }

    private PlayerDeadBody Player_Die(On.Celeste.Player.orig_Die orig, Player self, Vector2 direction, bool evenIfInvincible, bool registerDeathInStats) {
        var level = self.Scene as Level;
        // Only deaths in this exact map and room are counted. A null scene gives ":" and falls
        // through to the normal death, as do deaths forced with evenIfInvincible.
        if (level?.Session?.Area.SID + ":" + level?.Session.Level == "ZaldaRex/AurorasHell/madeoffire:madeoffire" && !evenIfInvincible) {
            // While a golden strawberry follows the player, deaths are not counted and go straight
            // to the normal death.
            if (!self.Leader.Followers.Any(follower => follower.Entity is Strawberry strawberry && strawberry.Golden)) {
                if (level != null) {
                    // DeathNumber sets its flags on this level's session.
                    Level = level;
                    // The tracked DeathNumber is the per-level counter. It is only created when
                    // the level has none, so a counter from the current room stays in use and its
                    // count carries over. The tracker learns of a new counter only in the next
                    // frame, so until this frame ends the one just added is kept.
                    if (level.Tracker.GetEntity<DeathNumber>() == null && deathnumberAddedTo != level) {
                        deathnumber = new DeathNumber();
                        level.Add(deathnumber);
                        deathnumberAddedTo = level;
                        level.OnEndOfFrame += () => deathnumberAddedTo = null;
                    }
                    // While fewer than ten deaths are counted, orig is skipped, so the player does
                    // not die. On the tenth, AddDeath returns true and the real death goes ahead.
                    if (!deathnumber.AddDeath()) {
                        return null;
                    }
                }
            }
        }
        return orig(self, direction, evenIfInvincible, registerDeathInStats);
    }

    /// <summary>
    /// Tracked so Player_Die can find an existing counter through level.Tracker instead of adding a
    /// second one.
    /// </summary>
    [Tracked]
    class DeathNumber : Entity
    {
        /// <summary>
        /// Seconds left in which further deaths are not counted, so several Die calls within 0.102
        /// s cost only one life.
        /// </summary>
        float timer = 0f;
        int deaths = 0;

        public DeathNumber() : base() {
            // The HUD tag draws the counter in screen space rather than in the room.
            base.Tag = Tags.HUD;
        }

        public override void Render()
        {
            base.Render();

            // Shows remaining lives, for example 10 - 3 deaths gives "7".
            string lives = (10 - this.deaths).ToString();
            Vector2 position = new(10f, 200f);
            Vector2 size = ActiveFont.Measure(lives);
            // The text is justified at (1, 1), so position is its bottom-right corner; adding the
            // width puts its left edge at x = 10 and its bottom at y = 200.
            position.X += size.X;

            // Dark backdrop from x = 0 to the width of "333", as tall as the text, so one- and
            // two-digit counts sit on the same box.
            Draw.Rect(new Vector2(0, 200 - size.Y), ActiveFont.Measure("333").X, size.Y, Color.Black * 0.8f);
            ActiveFont.DrawOutline(lives, position, Vector2.One, Vector2.One, Color.White, 2f, Color.Black);
        }
        public override void Update() {
            base.Update();
            // Counts the cooldown down by frame time and clamps it at zero.
            if (timer > 0f) {
                timer -= Engine.DeltaTime;
            } else {
                timer = 0f;
            }
        }
        public bool AddDeath() {
            // Within the cooldown no death is added, but the flags are still refreshed and the
            // result is still returned.
            if (timer <= 0f) {
                deaths++;
                Audio.Play("event:/char/madeline/jump_special");
                timer = 0.102f;
            }
                // deaths < 3 means at least 8 lives remain; after 3 deaths there are 7, so the
                // flag is cleared.
                if (deaths < 3) {
                    Level.Session.SetFlag("8OrMoreLives", true);
                } else {
                    Level.Session.SetFlag("8OrMoreLives", false);
                }
                // deaths < 6 means at least 5 lives remain; after 6 deaths there are 4.
                if (deaths < 6) {
                    Level.Session.SetFlag("5OrMoreLives", true);
                } else {
                    Level.Session.SetFlag("5OrMoreLives", false);
                }
            // True from the tenth counted death on, which lets Player_Die run the real death.
            return deaths >= 10;
        }
    }

    public void SetGameData(Player player, Level level) {
        Level = level;
        // Stores the room's top-left corner in bounds while passing it to the helper.
        bulletHellHelper = new BulletHellHelper(level, bounds = new Vector2(level.Bounds.X, level.Bounds.Y));
        Player = player;
    }

    public override void Unload() {
        On.Celeste.Player.Die -= Player_Die;
    }
    
    /// <summary>
    /// Reads the current music's playback position in seconds by walking event instance, its
    /// channel group, sub-group 0, then channel 0. Each failing FMOD call is logged and returns 0,
    /// as does a missing music event, so callers waiting for a positive time keep waiting.
    /// </summary>
    private float getSongTime() {
        bool debug = false;

        var eventInst = Audio.CurrentMusicEventInstance;
        if (eventInst == null)
            return 0f;

        var result = eventInst.getChannelGroup(out FMOD.ChannelGroup channelGroup);
        if (debug) {
            Logger.Log("AH DEBUG", $"Attempt to get channel group {result}");
        }
        if (result != FMOD.RESULT.OK) {
            Logger.Warn("AH DEBUG", $"Attempt to get channel group {result}");
            return 0f;
        }
        result = channelGroup.getGroup(0, out FMOD.ChannelGroup subGroup);
        if (debug) {
            Logger.Log("AH DEBUG", $"Attempt to get channel group 0 of channel group (what) {result}");
        }
        if (result != FMOD.RESULT.OK) {
            Logger.Warn("AH DEBUG", $"Attempt to get channel group 0 of channel group (what) {result}");
            return 0f;
        }
        result = subGroup.getChannel(0, out FMOD.Channel channel);
        if (debug) {
            Logger.Log("AH DEBUG", $"Attempt to get channel {result}");
        }
        if (result != FMOD.RESULT.OK) {
            Logger.Warn("AH DEBUG", $"Attempt to get channel {result}");
            return 0f;
        }
        result = channel.getPosition(out uint position, FMOD.TIMEUNIT.MS);
        if (debug) {
            Logger.Log("AH DEBUG", $"Attempt to get position {result}");
        }
        if (result != FMOD.RESULT.OK) {
            Logger.Warn("AH DEBUG", $"Attempt to get position {result}");
            return 0f;
        }
        // FMOD reports milliseconds; 17340 becomes 17.34.
        return position / 1000f;
    }

    /// <summary>
    /// Polls once per frame until the song reaches the given second; used through a nested yield so
    /// Attack resumes on that beat.
    /// </summary>
    private IEnumerator WaitUntilSongS(float seconds) {
        while (getSongTime() < seconds) yield return null;
    }

    private void shootRingAt(Vector2 pos, int amount = 20) {
        // Aims one unit above the centre, which only gives the ring a start direction.
        this.bulletHellHelper.ShootRing(pos, pos - Vector2.UnitY, amount);
    }

    private void shootBulletTL(Vector2 pos) {
        this.bulletHellHelper.ShootBullet(new (3, 3), pos);
    }

    private void shootBulletTR(Vector2 pos) {
        this.bulletHellHelper.ShootBullet(new (316, 3), pos);
    }

    /// <summary>
    /// Schedules the whole fight against song time, not elapsed frames, so the patterns stay on the
    /// beat. Looping patterns are separate coroutines added to the static Player so they run
    /// alongside this one until cancelled.
    /// </summary>
    IEnumerator Attack() {
        if (bulletHellHelper != null) {
          // Room-local corners used as beam and bullet origins.
          var start_tl1 = new Vector2(3, 3);
          var start_tr1 = new Vector2(316, 3);
          var start_bl1 = new Vector2(3, 177);
          var start_br1 = new Vector2(316, 177);
          // Both life flags start set at the start of each run of the battle.
          Level.Session.SetFlag("8OrMoreLives", true);
          Level.Session.SetFlag("5OrMoreLives", true);

          // The tracked player here is read by holdLightningPosition and TP; the static Player
          // only hosts coroutines.
          var player = Level.Tracker.GetEntity<Player>();

          #region AtoB

          yield return this.WaitUntilSongS(0.017f);

          bulletHellHelper.ShootBeam(new Vector2(9, 170), new Vector2(311, 173));
          yield return this.WaitUntilSongS(0.3f);
          shootRingAt(new (68, 116), 20);
          yield return this.WaitUntilSongS(0.4f);
          shootRingAt(new (159, 52), 20);
          yield return this.WaitUntilSongS(0.45f);
          shootRingAt(new (252, 115), 20);
          yield return this.WaitUntilSongS(1.14f);

          // holdLightningMove ends by itself after 13 steps of 0.03 s, so it is never cancelled.
          Player.Add(new Coroutine(holdLightningMove(), true));
          yield return this.WaitUntilSongS(3.3f);

          {
            // Fan streams from both top corners from 3.3 s to 15 s.
            var cornerRain = new Coroutine(rainBullet_Left(), true);
            Player.Add(cornerRain);
            yield return this.WaitUntilSongS(15f);
            cornerRain.Cancel();
          }
          yield return this.WaitUntilSongS(17.34f);

          // Each beam starts at a corner and aims at where the player stands at that moment,
          // alternating left and right corners.
          bulletHellHelper.ShootBeam(start_tl1, holdLightningPosition());
          yield return this.WaitUntilSongS(17.7f);

          bulletHellHelper.ShootBeam(start_tr1, holdLightningPosition());
          yield return this.WaitUntilSongS(18f);

          bulletHellHelper.ShootBeam(start_tl1, holdLightningPosition());
          yield return this.WaitUntilSongS(18.48f);

          bulletHellHelper.ShootBeam(start_tr1, holdLightningPosition());
          yield return this.WaitUntilSongS(19.35f);

          // Three horizontal beams across the bottom, middle and top of the room.
          bulletHellHelper.ShootBeam(new Vector2(1, 170), new Vector2(316, 169));
            bulletHellHelper.ShootBeam(new Vector2(1, 105), new Vector2(317, 106));
            bulletHellHelper.ShootBeam(new Vector2(5, 44), new Vector2(317, 42));
          yield return this.WaitUntilSongS(23.66f);

          bulletHellHelper.ShootBeam(start_bl1, holdLightningPosition());
          yield return this.WaitUntilSongS(24.02f);

          bulletHellHelper.ShootBeam(start_br1, holdLightningPosition());
          yield return this.WaitUntilSongS(24.34f);

          bulletHellHelper.ShootBeam(start_bl1, holdLightningPosition());
          yield return this.WaitUntilSongS(24.77f);

          bulletHellHelper.ShootBeam(start_br1, holdLightningPosition());
          yield return this.WaitUntilSongS(25.4f);

          // Four vertical beams from the top edge, each aimed one unit down.
          bulletHellHelper.ShootBeam(new Vector2(21, 8), new Vector2(21, 9));
            bulletHellHelper.ShootBeam(new Vector2(113, 1), new Vector2(113, 2));
            bulletHellHelper.ShootBeam(new Vector2(210, 3), new Vector2(210, 4));
            bulletHellHelper.ShootBeam(new Vector2(299, 4), new Vector2(299, 5));
          yield return this.WaitUntilSongS(27f);

          {
              // Endless streams from the bottom-left heading right and from the top-right heading
              // left, cancelled together at 49.55 s.
              var rain_tl = new Coroutine(rainBullet(new (2, 171), new (3, 171)), true);

            Player.Add(rain_tl);
            yield return this.WaitUntilSongS(30f);

              var rain_tr = new Coroutine(rainBullet(new (308, 3), new (307, 3)), true);

            Player.Add(rain_tr);
            yield return this.WaitUntilSongS(33f);

            // rainBullet_Sides runs 33–40 s, then lightning2 replaces it in the same variable
            // until 49.55 s.
            var pattern = new Coroutine(rainBullet_Sides(), true);
            Player.Add(pattern);
            yield return this.WaitUntilSongS(40f);

            pattern.Cancel();
            pattern = new Coroutine(lightning2(), true);
            Player.Add(pattern);
            yield return this.WaitUntilSongS(49.55f);

            pattern.Cancel();
            rain_tl.Cancel();
            rain_tr.Cancel();
          }

          // A floor-to-ceiling spread: one beam at y = 90, then pairs 10 px further out every
          // 0.175 s, 80/100 up to 30/150 after six steps.
          bulletHellHelper.ShootBeam(new Vector2(0, 90), new Vector2(1, 90));
          for (int step = 1; step < 7; step++) {
            yield return 0.175f;
            int spread = 10 * step;
            bulletHellHelper.ShootBeam(new Vector2(0, 90 + spread), new Vector2(1, 90 + spread));
            bulletHellHelper.ShootBeam(new Vector2(0, 90 - spread), new Vector2(1, 90 - spread));
          }
          yield return this.WaitUntilSongS(52.7f);

          {
            // Sweeping rings and wall beams from 52.7 s to 63.7 s.
            var followRing = new Coroutine(holdLightning2Follow(), true);
            Player.Add(followRing);
            yield return this.WaitUntilSongS(63.7f);
            followRing.Cancel();
          }
          yield return this.WaitUntilSongS(63.9f);

          {
              // Four streams from the middle of the left and right edges, aimed one unit up or
              // down.
              var rain_bl = new Coroutine(rainBullet(new (0, 90), new (1, 89)), true);
              var rain_tl = new Coroutine(rainBullet(new (0, 90), new (1, 91)), true);
              var rain_br = new Coroutine(rainBullet(new (320, 90), new (319, 89)), true);
              var rain_tr = new Coroutine(rainBullet(new (320, 90), new (319, 91)), true);

            Player.Add(rain_bl);
            Player.Add(rain_tl);
            Player.Add(rain_br);
            Player.Add(rain_tr);

              var rainBulletRight = new Coroutine(rainBullet_Right(), true);
              var rainBulletRight1 = new Coroutine(rainBullet_Right1(), true);
              // The two fans start with only the left one running; an inactive coroutine does not
              // advance, so toggling Active switches which side fires.
              rainBulletRight1.Active = false;

            Player.Add(rainBulletRight);
            Player.Add(rainBulletRight1);
            yield return this.WaitUntilSongS(64.5f);

            rainBulletRight1.Active = true;
            rainBulletRight.Active = false;
            yield return this.WaitUntilSongS(65.9f);

            rainBulletRight.Active = true;
            rainBulletRight1.Active = false;
            yield return this.WaitUntilSongS(67.5f);

            // From 67.5 s to 70.2 s both sides fire at once.
            rainBulletRight.Active = true;
            rainBulletRight1.Active = true;

              var rain_tl2 = new Coroutine(rainBullet(new (2, 171), new (3, 171)), true);
              var rain_tr2 = new Coroutine(rainBullet(new (308, 3), new (307, 3)), true);

            Player.Add(rain_tl2);
            Player.Add(rain_tr2);
            yield return this.WaitUntilSongS(70.2f);

            rainBulletRight1.Active = true;
            rainBulletRight.Active = false;
            yield return this.WaitUntilSongS(71.5f);

            rainBulletRight1.Active = false;
            rainBulletRight.Active = true;
            yield return this.WaitUntilSongS(73f);

            rainBulletRight1.Active = true;
            rainBulletRight.Active = false;
            yield return this.WaitUntilSongS(74.8f);

            // Every stream started in this block loops forever, so each one is cancelled here.
            rain_bl.Cancel();
            rain_tl.Cancel();
            rain_br.Cancel();
            rain_tr.Cancel();
            rain_tl2.Cancel();
            rain_tr2.Cancel();
            rainBulletRight.Cancel();
            rainBulletRight1.Cancel();
          }
          yield return this.WaitUntilSongS(75.3f);

          // Each corner fires three parallel beams, the centre one at the player and two shifted
          // 20 px left and right.
          var offsetL = new Vector2(-20, 0);
          var offsetR = new Vector2(20, 0);

            bulletHellHelper.ShootBeam(start_tl1, holdLightningPosition());
            bulletHellHelper.ShootBeam(start_tl1 + offsetL, holdLightningPosition() + offsetL);
            bulletHellHelper.ShootBeam(start_tl1 + offsetR, holdLightningPosition() + offsetR);
            yield return this.WaitUntilSongS(75.74f);

            bulletHellHelper.ShootBeam(start_tr1, holdLightningPosition());
            bulletHellHelper.ShootBeam(start_tr1 + offsetL, holdLightningPosition() + offsetL);
            bulletHellHelper.ShootBeam(start_tr1 + offsetR, holdLightningPosition() + offsetR);
            yield return this.WaitUntilSongS(76.08f);

            bulletHellHelper.ShootBeam(start_br1, holdLightningPosition());
            bulletHellHelper.ShootBeam(start_br1 + offsetL, holdLightningPosition() + offsetL);
            bulletHellHelper.ShootBeam(start_br1 + offsetR, holdLightningPosition() + offsetR);
            yield return this.WaitUntilSongS(76.42f);

            bulletHellHelper.ShootBeam(start_bl1, holdLightningPosition());
            bulletHellHelper.ShootBeam(start_bl1 + offsetL, holdLightningPosition() + offsetL);
            bulletHellHelper.ShootBeam(start_bl1 + offsetR, holdLightningPosition() + offsetR);
            yield return this.WaitUntilSongS(76.64f);

            bulletHellHelper.ShootBeam(start_tl1, holdLightningPosition());
            bulletHellHelper.ShootBeam(start_tr1, holdLightningPosition());
            bulletHellHelper.ShootBeam(start_br1, holdLightningPosition());
            bulletHellHelper.ShootBeam(start_bl1, holdLightningPosition());
            yield return this.WaitUntilSongS(80f);
            // The teleport is queued for the end of the frame rather than done inside the
            // coroutine step.
            Level.OnEndOfFrame += TP;
            #endregion

        void TP() {
            Level.TeleportTo(player, "gg");
        }

        // Fires one bullet every 0.085 s until cancelled.
        IEnumerator rainBullet(Vector2 from, Vector2 to) {
            while (true) {
                this.bulletHellHelper.ShootBullet(from, to);
              yield return .085f;
            }
        }

        IEnumerator rainBullet_Sides() {
            while (true) {
                // Picks a random side with Next(1, 3), which returns 1 or 2, and shoots
                // horizontally inward at a random height.
                int height = AurorasHelperModule.Instance.random.Next(10, 300);
                if (AurorasHelperModule.Instance.random.Next(1, 3) == 1) {
                    this.bulletHellHelper.ShootBullet(new Vector2(0, height), new Vector2(1, height));
                } else {
                    this.bulletHellHelper.ShootBullet(new Vector2(308, height), new Vector2(307, height));
                }
              yield return .085f;
            }
        }

        IEnumerator rainBullet_Left() {
            while (true) {
                // Random angles of 0–89 degrees; rotating straight down by -offset aims the left
                // stream down to down-right, and by +offset2 aims the right one down to down-left.
                int offset = AurorasHelperModule.Instance.random.Next(0, 90);
                int offset2 = AurorasHelperModule.Instance.random.Next(0, 90);

                this.shootBulletTL(start_tl1 + Vector2.UnitY.Rotate(-MathF.PI / 180f * offset) * 100);
                this.shootBulletTR(start_tr1 + Vector2.UnitY.Rotate(MathF.PI / 180f * offset2) * 100);

              yield return .051f;
            }
        }

        IEnumerator rainBullet_Right() {
            while (true) {
                Vector2 start = new (0, 90);
              Vector2 angle = new (1, -1);

              int offset = AurorasHelperModule.Instance.random.Next(0, 90);

              // Rotating (1, -1) by 0–89 degrees sweeps from up-right to nearly down-right, a fan
              // from the left edge's middle.
              this.bulletHellHelper.ShootBullet(start, start + angle.Rotate(MathF.PI / 180f * offset) * 100);
              yield return .102f;
            }
        }

        IEnumerator rainBullet_Right1() {
            while (true) {
                Vector2 start = new (320, 90);
              Vector2 angle = new (-1, -1);

              int offset = AurorasHelperModule.Instance.random.Next(0, 90);

              // Mirror of rainBullet_Right: rotating (-1, -1) by a negative angle fans from
              // up-left to nearly down-left from the right edge.
              this.bulletHellHelper.ShootBullet(start, start + angle.Rotate(-MathF.PI / 180f * offset) * 100);
              yield return .102f;
            }
        }

        IEnumerator lightning2() {
            int counter = 0;
            while (true) {
                counter++;
                float x = AurorasHelperModule.Instance.random.Next(12, 306);
                // Every eighth beam falls at the player's current x instead of a random x in
                // 12–305.
                if (counter == 8) {
                    x = holdLightningPosition().X;
                    counter = 0;
                }
                this.bulletHellHelper.ShootBeam(new Vector2(x, 0), new Vector2(x, 1));
                yield return 0.175f;
            }
        }

        IEnumerator holdLightning2Follow() {
            int x = 20;
            int direction = 1;
            while (true) {
                // x sweeps across 20, 80, … in steps of 60. Once it passes the 20–300 range it is
                // clamped to that end, the direction flips, and a floor beam fires in the new
                // direction.
                x += 60 * direction;
                // Trace from 20: 80, 140, 200, 260, then 320 is clamped to 300 with a left-facing
                // beam; going back, 0 is clamped to 20 with a right-facing beam.
                if (x < 20 || x > 300) {
                    direction *= -1;
                    if (direction == -1) {
                        x = 300;
                    }
                    if (direction == 1) {
                        x = 20;
                    }
                    bulletHellHelper.ShootBeam(new Vector2(x, 170), new Vector2(x + direction, 170));
                }
                // A ring fires at the top of the room every half second at the current x.
                this.shootRingAt(new (x, 13), 20);

                yield return .5f;
            }
        }

        IEnumerator holdLightningMove() {
            var start1 = new Vector2(6, 150);
            // angle1 is (64, 65) and angle2 is it turned by a quarter turn, so the two beams cross
            // the room on different diagonals.
            var angle1 = new Vector2(69, 173) - new Vector2(5, 108);
            var start2 = new Vector2(316, 159);
            var angle2 = angle1.Rotate(MathF.PI / 2);
            for (int i = 0; i < 13; i++) {
                bulletHellHelper.ShootBeam(start1, start1 + angle1 * 100);
                bulletHellHelper.ShootBeam(start2, start2 + angle2 * 100);
                // Both origins climb 20 px per step; start1 goes from y = 150 to -90 over the 13
                // steps.
                start1 -= Vector2.UnitY * 20;
                start2 -= Vector2.UnitY * 20;
                yield return 0.03f;
            }
        }

        Vector2 holdLightningPosition() {
          // Converts the player's world position into the room-local coordinates the patterns use.
          return player.Position - bounds;
        }
        }
    }
}
