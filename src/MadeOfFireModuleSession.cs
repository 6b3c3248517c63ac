/*
 * Holds no fields; an instance is what MadeOfFireModule.Session gives.
 */
namespace Celeste.Mod.MadeOfFire;

public class MadeOfFireModuleSession : EverestModuleSession {
}
