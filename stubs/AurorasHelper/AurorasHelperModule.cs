// Small working replacement of the bullet-hell helper mod: its module.
using System;

namespace Celeste.Mod.AurorasHelper;

public class AurorasHelperModule : EverestModule {
    public static AurorasHelperModule Instance { get; private set; }
    public Random random = new();

    public AurorasHelperModule() {
        Instance = this;
    }

    public override void Load() {
    }

    public override void Unload() {
    }
}
