// Stand-in for the loader's generated hook on Player.Die.
using Microsoft.Xna.Framework;

namespace On.Celeste;

public static class Player {
    public delegate global::Celeste.PlayerDeadBody orig_Die(global::Celeste.Player self, Vector2 direction, bool evenIfInvincible, bool registerDeathInStats);

    public delegate global::Celeste.PlayerDeadBody hook_Die(orig_Die orig, global::Celeste.Player self, Vector2 direction, bool evenIfInvincible, bool registerDeathInStats);

    internal static hook_Die DieHooks;

    public static event hook_Die Die {
        // Only stored here; the real event installs a MonoMod detour.
        add => DieHooks += value;
        remove => DieHooks -= value;
    }
}
