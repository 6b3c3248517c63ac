// Stand-in for the game's engine, Monocle: only the members that the mod and the helper call.
// No rendering: Draw keeps what a render drew as lines of text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Monocle;

public static class Engine {
    // The frame's seconds, set by the host loop.
    public static float DeltaTime = 1f / 60f;
}

public class Entity {
    public Vector2 Position;
    public int Tag;
    public Scene Scene;
    private readonly List<Component> components = new();

    public void Add(Component component) {
        component.Entity = this;
        components.Add(component);
    }

    public void Remove(Component component) {
        if (components.Remove(component)) {
            component.Entity = null;
        }
    }

    public virtual void Update() {
        foreach (var component in components.ToList()) {
            if (component.Active && component.Entity == this) {
                component.Update();
            }
        }
    }

    public virtual void Render() {
    }
}

public class Component {
    public bool Active = true;
    public Entity Entity;

    public virtual void Update() {
    }
}

public class Scene {
    public readonly List<Entity> Entities = new();
    public event Action OnEndOfFrame;
    private List<Entity> tracked = new();

    // As in the host, the tracker learns of an added entity when the next frame starts.
    public Tracker Tracker => new(tracked.Where(Entities.Contains).ToList());

    public void Add(Entity entity) {
        entity.Scene = this;
        Entities.Add(entity);
    }

    public void Remove(Entity entity) {
        if (Entities.Remove(entity)) {
            entity.Scene = null;
        }
    }

    public virtual void Update() {
        tracked = Entities.ToList();
        foreach (var entity in tracked) {
            if (entity.Scene == this) {
                entity.Update();
            }
        }
        var endOfFrame = OnEndOfFrame;
        OnEndOfFrame = null;
        endOfFrame?.Invoke();
    }

    public void Render() {
        Draw.Screen.Clear();
        foreach (var entity in Entities.ToList()) {
            entity.Render();
        }
    }
}

public class Tracker {
    private readonly List<Entity> entities;

    public Tracker(List<Entity> entities) {
        this.entities = entities;
    }

    public T GetEntity<T>() where T : Entity => entities.OfType<T>().FirstOrDefault();
}

[AttributeUsage(AttributeTargets.Class)]
public class TrackedAttribute : Attribute {
}

public static class Calc {
    public static Vector2 Rotate(this Vector2 vector, float angleRadians) {
        float cos = MathF.Cos(angleRadians), sin = MathF.Sin(angleRadians);
        return new Vector2(vector.X * cos - vector.Y * sin, vector.X * sin + vector.Y * cos);
    }
}

public static class Draw {
    // What the last Scene.Render() drew, a line for each call.
    public static readonly List<string> Screen = new();

    public static void Rect(Vector2 position, float width, float height, Color color) {
        Screen.Add($"rect {position.X},{position.Y} {width}x{height} {color}");
    }
}

public class Coroutine : Component {
    private readonly Stack<IEnumerator> enumerators = new();
    private readonly bool removeOnComplete;
    private float waitTimer;

    public Coroutine(IEnumerator functionCall, bool removeOnComplete = true) {
        enumerators.Push(functionCall);
        this.removeOnComplete = removeOnComplete;
    }

    // One step a frame: null waits a frame, a float that many seconds, and an IEnumerator runs
    // nested to its end.
    public override void Update() {
        if (waitTimer > 0f) {
            waitTimer -= Engine.DeltaTime;
            return;
        }
        while (enumerators.Count > 0) {
            var current = enumerators.Peek();
            if (!current.MoveNext()) {
                enumerators.Pop();
            } else if (current.Current is IEnumerator nested) {
                enumerators.Push(nested);
            } else {
                waitTimer = current.Current is float seconds ? seconds : 0f;
                return;
            }
        }
        Cancel();
    }

    public void Cancel() {
        Active = false;
        enumerators.Clear();
        if (removeOnComplete) {
            Entity?.Remove(this);
        }
    }
}
