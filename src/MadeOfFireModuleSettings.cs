/*
 * Holds no fields; an instance is what MadeOfFireModule.Settings gives.
 */
namespace Celeste.Mod.MadeOfFire;

public class MadeOfFireModuleSettings : EverestModuleSettings {
}
