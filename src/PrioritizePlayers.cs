using BepInEx;
using HarmonyLib;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using RoR2;
using RoR2.CharacterAI;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;

namespace Prototype
{
    [BepInPlugin(identifier, "PrioritizePlayers", version)]
    internal class PrioritizePlayers : BaseUnityPlugin
    {
        public const string version = "0.1.1";
        public const string identifier = "prototype.drone.aggro";

        protected void Awake() //Given SotV hijacks the disableAggroUp field to get around WakeController weirdness, this task needs a more complex approach.
        {                      //Doesn't cover class overrides of currentEnemy that don't assign to prioritizePlayers.
            Harmony.CreateAndPatchAll(typeof(PrioritizePlayers));
            // CreateAndPatchAll only reads the attributes of the type it is given, so the nested
            // class needs its own call or its patches never apply.
            Harmony.CreateAndPatchAll(typeof(DLC4));
        }

        [HarmonyPatch(typeof(BaseAI), "Awake"), HarmonyPrefix]
        private static void SetParameter(BaseAI __instance) 
        {
            // As a prefix this runs before the original Awake, so that method already sees the
            // flag set.
            __instance.prioritizePlayers = true;
        }

        private static class DLC4
        {
			//This pair of patches works by applying our desired state of the prioritizePlayers field to currentEnemy,
			static FieldInfo field = typeof(BaseAI).GetField("prioritizePlayers");
            //and then fighting SotV's attempts to sabotage us.
            [HarmonyPatch(typeof(WakeController), "UpdateAggro"), HarmonyILManipulator]
            private static void IgnoreParameter(ILContext context)
            {
                var cursor = new ILCursor(context);
                // GotoNext throws if no matching load exists, and the patch then fails instead of
                // emitting at the wrong spot.
                cursor.GotoNext(MoveType.After, i => i.MatchLdfld(field)); //Find the part where currentEnemy.prioritizePlayers is Ld.
                // The stack depth must stay the same, so the popped value is replaced by exactly
                // one pushed constant.
                cursor.Emit(OpCodes.Pop); //Chuck it by removing the loaded value from the stack.
                cursor.Emit(OpCodes.Ldc_I4_0); //Push our replacement parameter onto the stack
                // This runs the second rewrite on the same method body, starting with a fresh
                // cursor at its beginning.
                ToggleParameter(context);
            }

            //CausticPheromones is the other AI UtilityScepter effect, and like WakeController it disables the field for targeting.
            [HarmonyPatch(typeof(CausticPheromonesAuraController), "FixedUpdate"), HarmonyILManipulator]
            private static void ToggleParameter(ILContext context)
            {
                var cursor = new ILCursor(context);
                PropertyInfo info = typeof(BaseAI).GetProperty(nameof(BaseAI.currentEnemy));
                //Find where a new currentEnemy is assigned, duplicate the instance and store the boolean
                cursor.GotoNext(i => i.MatchCallOrCallvirt(info.GetMethod));
                // With the default MoveType.Before, the cursor sits before the getter call, so the
                // BaseAI instance is on the stack. Dup leaves one copy for the getter, while Stfld
                // takes the other copy and the pushed true.
                cursor.Emit(OpCodes.Dup);
                cursor.Emit(OpCodes.Ldc_I4_1);
                cursor.Emit(OpCodes.Stfld, field);
                
            }
        }
    }
}
