// Stand-in for Java.Interop's TypeManager: the registry that maps JNI class names to the managed
// binding types, per Java package.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>>();

        /// <summary>The lookup at index i serves the package at index i.</summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (TypeManager.packages)
            {
                for (int i = 0; i < packages.Length; i++)
                    TypeManager.packages[packages[i]] = lookups[i];
            }
        }

        /// <summary>Binary search of a table sorted by JNI name, entries "javaName:Managed.Name";
        /// returns the managed name with '/' of nested types turned into '+', or null.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            int lo = 0, hi = mappings.Length - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                int colon = mappings[mid].IndexOf(':');
                int c = string.CompareOrdinal(mappings[mid].Substring(0, colon), javaType);
                if (c == 0)
                    return mappings[mid].Substring(colon + 1).Replace('/', '+');
                if (c < 0)
                    lo = mid + 1;
                else
                    hi = mid - 1;
            }
            return null;
        }

        /// <summary>What the runtime does for a JNI class: ask the lookup of its package.</summary>
        public static Type GetJavaToManagedType(string javaType)
        {
            int slash = javaType.LastIndexOf('/');
            Converter<string, Type> lookup;
            lock (packages)
            {
                if (slash < 0 || !packages.TryGetValue(javaType.Substring(0, slash), out lookup))
                    return null;
            }
            return lookup(javaType);
        }
    }
}
