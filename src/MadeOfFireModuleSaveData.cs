/*
 * Holds no fields; an instance is what MadeOfFireModule.SaveData gives.
 */
namespace Celeste.Mod.MadeOfFire;

public class MadeOfFireModuleSaveData : EverestModuleSaveData {
}
