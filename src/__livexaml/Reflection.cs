/*
 * Looks up types, constructors and instance methods by name at run time through reflection.
 */
namespace __livexaml {
    internal static class TypeLookup {
        /// <summary>
        /// Loaded assemblies are searched first. Failing that, the name is tried as
        /// assembly-qualified, with its namespace as the assembly name, so A.B.C is tried as
        /// "A.B.C, A.B".
        /// </summary>
        public static System.Type FindType(string fullName) {
            foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies()) {
                var type = assembly.GetType(fullName);
                if (type != null) {
                    return type;
                }
            }
            return System.Type.GetType(fullName + ", " + fullName.Substring(0, fullName.LastIndexOf('.')));
        }
        public static System.Reflection.ConstructorInfo GetConstructor(System.Type type, System.Type[] parameterTypes) {
            return type.GetConstructor(parameterTypes);
        }
    }
    internal static class MethodLookup {
        /// <summary>
        /// Finds only an instance method, public or non-public as isPublic says, whose parameter
        /// types match exactly; no match gives null.
        /// </summary>
        public static System.Reflection.MethodInfo GetMethod(System.Type type, string name, bool isPublic, System.Type[] parameterTypes) {
            var visibility = isPublic ? System.Reflection.BindingFlags.Public : System.Reflection.BindingFlags.NonPublic;
            return type.GetMethod(name, visibility | System.Reflection.BindingFlags.Instance, null, parameterTypes, null);
        }
    }
}
