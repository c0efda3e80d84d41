// Stand-in for the UnityScript runtime library (not the library): the builtins, the dynamic calls that hand
// on to Boo's RuntimeServices, and the `length` extension that the runtime registers with Boo.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
		public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			return RuntimeServices.Invoke(target, name, args);
		}

		[ModuleInitializer]
		internal static void RegisterExtensions()
		{
			RuntimeServices.RegisterExtensions(LengthExtension());
			// Boo emits each dispatcher as a method owned by the target's type, which .NET (unlike Mono) refuses
			// for arrays; the one array property that the scripts read by name, byte[].Length (Md5), is given here.
			DispatcherCache cache = (DispatcherCache)typeof(RuntimeServices).GetField("_cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			cache.Get(new DispatcherKey(typeof(byte[]), "Length", Type.EmptyTypes), () => (target, args) => ((Array)target).Length);
		}

		// Boo takes `length` from a public static property with one parameter (the collection), marked as an
		// extension; C# can't declare such a property, so it is emitted.
		private static Type LengthExtension()
		{
			ModuleBuilder module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("UnityScript.Lang.Extensions"), AssemblyBuilderAccess.Run).DefineDynamicModule("Extensions");
			TypeBuilder type = module.DefineType("UnityScript.Lang.Extensions", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
			CustomAttributeBuilder extension = new CustomAttributeBuilder(typeof(ExtensionAttribute).GetConstructor(Type.EmptyTypes), new object[0]);
			MethodBuilder getter = type.DefineMethod("get_length", MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.SpecialName | MethodAttributes.HideBySig, typeof(int), new[] { typeof(ICollection) });
			getter.SetCustomAttribute(extension);
			ILGenerator il = getter.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Callvirt, typeof(ICollection).GetProperty("Count").GetGetMethod());
			il.Emit(OpCodes.Ret);
			PropertyBuilder property = type.DefineProperty("length", PropertyAttributes.None, typeof(int), new[] { typeof(ICollection) });
			property.SetGetMethod(getter);
			property.SetCustomAttribute(extension);
			return type.CreateType();
		}
	}
}
