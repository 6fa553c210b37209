using System;
using System.Reflection;
using System.Reflection.Emit;

namespace DelegateProxies
{
    class DelegateResolver
    {
        internal static Module m_module = typeof(DelegateResolver).Assembly.ManifestModule;
        internal delegate void ObjectCallback(Object o);
        /// <summary>
        /// Adds the metadata table prefixes to build tokens: 0x02000000 for the type definition and
        /// 0x06000000 for a method. Each field's token is taken as the method row for that field,
        /// and the field is set to a delegate of the resolved type bound to that method.
        /// </summary>
        internal static void ResolveDelegates(int typemdt)
        {
            Type type = m_module.ResolveType(0x02000000 + typemdt);
            FieldInfo[] fields = type.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                MethodInfo mi =
                  (MethodInfo)m_module.ResolveMethod(fields[i].MetadataToken + 0x06000000);
                // A null target sets static fields only, so the fields must be static.
                fields[i].SetValue(null, Delegate.CreateDelegate(type, mi));
            }
        }
    }
}
