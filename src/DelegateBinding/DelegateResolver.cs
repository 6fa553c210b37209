/*
 * Resolves a type from a metadata token in the assembly's own manifest module, then fills each
 * public field of that type, set as a static field, with a delegate of that same type bound to a
 * method resolved from the field's metadata token.
 */
namespace DelegateBinding
{
    using System;
    using System.Reflection;

    internal class DelegateResolver
    {
        static DelegateResolver()
        {
            ManifestModule = typeof(DelegateResolver).Assembly.ManifestModule;
        }

        // Methods
        internal static void BindDelegates(int typeToken)
        {
            Type type = ManifestModule.ResolveType(0x2000000 + typeToken);
            foreach (FieldInfo info in type.GetFields())
            {
                MethodInfo meth = (MethodInfo) ManifestModule.ResolveMethod(info.MetadataToken + 0x6000000);
                info.SetValue(null, (MulticastDelegate) Delegate.CreateDelegate(type, meth));
            }
        }

        // Fields
        internal static Module ManifestModule;

        // Nested Types
        internal delegate void ObjectCallback(object o);
    }
}
