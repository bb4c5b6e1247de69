/*
 * Registers an empty list of Java packages and type lookups with the Android type manager, and
 * maps Java type names to managed types.
 */
#pragma warning disable 1591

namespace Java.Interop {

	internal class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			global::Android.Runtime.TypeManager.RegisterPackages (new string[]{}, new System.Converter<string, global::System.Type>[]{});
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			var type = global::Android.Runtime.TypeManager.LookupTypeMapping (mappings, javaType);
			// A null mapping result yields null instead of being passed to Type.GetType.
			return type == null ? null : global::System.Type.GetType (type);
		}
	}
}

#pragma warning restore 1591
