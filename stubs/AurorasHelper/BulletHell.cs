// Small working replacement of the bullet-hell helper mod: battles started by name, and bullets,
// rings and beams that move, leave the room and kill the player on touch.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.AurorasHelper.BulletHell;

public static class BulletHellBattles {
    private static readonly Dictionary<string, Func<IEnumerator>> battles = new();
    private static readonly List<Action<Player, Level>> setFunctions = new();

    public static void AddBattle(string name, Func<IEnumerator> battle) {
        battles[name] = battle;
    }

    public static void AddSetFunction(Action<Player, Level> setFunction) {
        setFunctions.Add(setFunction);
    }

    // How the map starts a battle: every set function gets the player and level, then the battle
    // runs on the player. An unknown name starts nothing.
    public static void StartBattle(string name, Level level, Player player) {
        if (!battles.TryGetValue(name, out var battle)) {
            return;
        }
        foreach (var setFunction in setFunctions) {
            setFunction(player, level);
        }
        player.Add(new Coroutine(battle()));
    }
}

// Shots take room-local coordinates; offset is the room's top-left in the level.
public class BulletHellHelper {
    private readonly Level level;
    private readonly Vector2 offset;

    public BulletHellHelper(Level level, Vector2 offset) {
        this.level = level;
        this.offset = offset;
    }

    public void ShootBullet(Vector2 from, Vector2 toward) {
        level.Add(new Bullet(offset + from, Vector2.Normalize(toward - from)));
    }

    public void ShootRing(Vector2 center, Vector2 aim, int amount) {
        for (int i = 0; i < amount; i++) {
            ShootBullet(center, center + (aim - center).Rotate(MathF.Tau * i / amount));
        }
    }

    public void ShootBeam(Vector2 from, Vector2 through) {
        level.Add(new Beam(offset + from, Vector2.Normalize(through - from), level.Bounds));
    }
}

// A bullet or beam: one that touches the player is gone, and the player dies.
public abstract class Shot : Entity {
    public readonly Vector2 Direction;

    protected Shot(Vector2 position, Vector2 direction) {
        Position = position;
        Direction = direction;
    }

    protected abstract bool Touches(Vector2 point);

    public override void Update() {
        var scene = Scene;
        var player = scene.Tracker.GetEntity<Player>();
        if (player != null && Touches(player.Position)) {
            scene.Remove(this);
            player.Die(Direction);
        }
    }
}

public class Bullet : Shot {
    public const float Speed = 120f;
    public const float Radius = 6f;

    public Bullet(Vector2 position, Vector2 direction) : base(position, direction) {
    }

    protected override bool Touches(Vector2 point) => Vector2.Distance(point, Position) < Radius;

    public override void Update() {
        Position += Direction * Speed * Engine.DeltaTime;
        if (!((Level) Scene).Bounds.Contains(Position)) {
            Scene.Remove(this);
        } else {
            base.Update();
        }
    }
}

// Live for a short time along the ray from its start to the room's edge.
public class Beam : Shot {
    public const float LiveSeconds = 0.25f;
    public const float HalfWidth = 4f;
    private readonly float length;
    private float life = LiveSeconds;

    public Beam(Vector2 from, Vector2 direction, Rectangle bounds) : base(from, direction) {
        float toX = direction.X > 0 ? (bounds.Right - from.X) / direction.X : direction.X < 0 ? (bounds.Left - from.X) / direction.X : float.MaxValue;
        float toY = direction.Y > 0 ? (bounds.Bottom - from.Y) / direction.Y : direction.Y < 0 ? (bounds.Top - from.Y) / direction.Y : float.MaxValue;
        length = Math.Max(0f, Math.Min(toX, toY));
    }

    protected override bool Touches(Vector2 point) {
        float along = Math.Clamp(Vector2.Dot(point - Position, Direction), 0f, length);
        return Vector2.Distance(Position + Direction * along, point) < HalfWidth;
    }

    public override void Update() {
        life -= Engine.DeltaTime;
        if (life <= 0f) {
            Scene.Remove(this);
        } else {
            base.Update();
        }
    }
}
