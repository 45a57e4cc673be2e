// Stand-in for HarmonyX and its MonoMod.Cil, which no registry here serves: it hands the patching on to Lib.Harmony.
using HarmonyLib;
using Mono.Cecil.Cil;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace HarmonyLib
{
    public class HarmonyILManipulator : Attribute { }

    public static class HarmonyExtensions
    {
        static readonly Dictionary<MethodBase, MethodInfo> manipulators = new();

        extension(Harmony)
        {
            // Only prefixes and IL manipulators are applied here, while HarmonyX's own
            // CreateAndPatchAll also applies postfixes, transpilers and finalizers.
            public static Harmony CreateAndPatchAll(Type type)
            {
                var harmony = new Harmony(type.FullName);
                foreach (var method in AccessTools.GetDeclaredMethods(type))
                    foreach (var patch in method.GetCustomAttributes<HarmonyPatch>())
                    {
                        var original = AccessTools.Method(patch.info.declaringType, patch.info.methodName);
                        if (method.IsDefined(typeof(HarmonyPrefix)))
                            harmony.Patch(original, prefix: method);
                        if (method.IsDefined(typeof(HarmonyILManipulator)))
                        {
                            manipulators[original] = method;
                            harmony.Patch(original, transpiler: new HarmonyMethod(Manipulate));
                        }
                    }
                return harmony;
            }
        }

        static IEnumerable<CodeInstruction> Manipulate(IEnumerable<CodeInstruction> instructions, MethodBase original)
        {
            var context = new MonoMod.Cil.ILContext(instructions);
            manipulators[original].Invoke(null, [context]);
            return context;
        }
    }
}

namespace MonoMod.Cil
{
    public class ILContext(IEnumerable<CodeInstruction> instructions) : List<CodeInstruction>(instructions);

    public enum MoveType { Before, After }

    public class ILCursor(ILContext context)
    {
        int index;

        public void GotoNext(Func<CodeInstruction, bool> predicate) => GotoNext(MoveType.Before, predicate);

        public void GotoNext(MoveType moveType, Func<CodeInstruction, bool> predicate)
        {
            index = context.FindIndex(index, predicate.Invoke);
            if (index < 0) throw new InvalidOperationException("No instruction matches.");
            if (moveType == MoveType.After) index++;
        }

        public void Emit(OpCode opcode, object operand = null) =>
            context.Insert(index++, new CodeInstruction((System.Reflection.Emit.OpCode)typeof(System.Reflection.Emit.OpCodes).GetField(opcode.Code.ToString()).GetValue(null), operand));
    }

    public static class CodeInstructionExtensions
    {
        public static bool MatchLdfld(this CodeInstruction instruction, FieldInfo field) => instruction.LoadsField(field);

        public static bool MatchCallOrCallvirt(this CodeInstruction instruction, MethodInfo method) => instruction.Calls(method);
    }
}
