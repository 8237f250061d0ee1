// Stands in for the ReactiveUI.Fody weaver: [Reactive] auto-property setters become RaiseAndSetIfChanged calls.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

namespace ReactiveUI.Fody
{
    /// <summary>
    /// Only [Reactive] setters are rewritten here, while the ReactiveUI.Fody weaver also rewrites
    /// [ObservableAsProperty] getters. In this stub those properties stay plain auto-properties,
    /// and ToPropertyEx fills their backing field by reflection.
    /// </summary>
    public class ModuleWeaver : BaseModuleWeaver
    {
        public override IEnumerable<string> GetAssembliesForScanning() { yield return "ReactiveUI"; }

        // The weaver is named "ReactiveUI": cleaning would drop the app's reference to ReactiveUI itself.
        public override bool ShouldCleanReference => false;

        public override void Execute()
        {
            var raiseAndSet = ModuleDefinition.ImportReference(FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions")
                .Methods.Single(m => m.Name == "RaiseAndSetIfChanged" && m.Parameters.Count == 4));
            var woven = 0;
            foreach (var type in ModuleDefinition.GetTypes())
                foreach (var property in type.Properties.Where(p => p.CustomAttributes.Any(a => a.AttributeType.FullName == "ReactiveUI.Fody.Helpers.ReactiveAttribute")))
                {
                    var setter = property.SetMethod;
                    var field = type.Fields.SingleOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
                    if (field == null || setter == null || !setter.CustomAttributes.Any(a => a.AttributeType.FullName == "System.Runtime.CompilerServices.CompilerGeneratedAttribute"))
                        continue; // hand-written accessors are left as they are
                    if (setter.IsStatic || !IsReactiveObject(type))
                    {
                        WriteError($"[Reactive] {type.FullName}.{property.Name} must be an instance property of an IReactiveObject", setter);
                        continue;
                    }
                    // `this` as seen inside the type: Foo<T> for a generic Foo, so the field and the call close over T.
                    var self = type.HasGenericParameters ? type.MakeGenericInstanceType(type.GenericParameters.ToArray()) : (TypeReference)type;
                    var call = new GenericInstanceMethod(raiseAndSet);
                    call.GenericArguments.Add(self);
                    call.GenericArguments.Add(property.PropertyType);
                    setter.Body.Instructions.Clear();
                    setter.DebugInformation.SequencePoints.Clear();
                    var il = setter.Body.GetILProcessor();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldflda, new FieldReference(field.Name, field.FieldType, self));
                    il.Emit(OpCodes.Ldarg_1);
                    il.Emit(OpCodes.Ldstr, property.Name);
                    il.Emit(OpCodes.Call, call);
                    il.Emit(OpCodes.Pop);
                    il.Emit(OpCodes.Ret);
                    woven++;
                }
            WriteInfo($"{woven} [Reactive] setters woven");
        }

        static bool IsReactiveObject(TypeDefinition type)
        {
            for (var t = type; t != null; t = t.BaseType?.Resolve())
                if (t.Interfaces.Any(i => i.InterfaceType.FullName == "ReactiveUI.IReactiveObject"))
                    return true;
            return false;
        }
    }
}
