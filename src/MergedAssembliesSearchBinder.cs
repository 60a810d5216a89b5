using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;


namespace Belvitec.Library
{
    /// <summary>
    /// Resolves saved type names against the entry assembly and the referenced assemblies by name,
    /// so data written by an earlier build can still be read.
    /// </summary>
    public sealed class MergedAssembliesSearchBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            List<AssemblyName> an = new List<AssemblyName>();
            // Order matters: the first assembly that yields a type wins.
            an.Add(Assembly.GetEntryAssembly().GetName());                                  // check entry assembly first
            an.AddRange(Assembly.GetEntryAssembly().GetReferencedAssemblies());             // add references from assembly
            an.AddRange(Assembly.GetExecutingAssembly().GetReferencedAssemblies());       // next search reference from core lib


            // Handle List & Tuple -> strip "System.Collections.Generic.List`1[[" & "System.Tuple`#[[" & "end]]" from type name:
            if (typeName.Contains("System.Collections.Generic.List`1") ||
                typeName.Contains("System.Tuple"))
            {
                // Generic argument names sit between brackets, so splitting on '[' exposes each
                // inner "Type, Assembly" part.
                string[] split = typeName.Split('[');
                for (int i = 0; i < split.Length; i++)              // search entire string for types
                {
                    if (split[i].Length >= 2)                       // ignore ]][[, ],[ etc (ie: too small)
                    {
                        string[] t = split[i].Split(']');           // t[0] should == "System.XXXXX, XXXXX" if type is valid
                        string tt = t[0].Split(',')[0];             // only check type name, not version#, etc
                        // Framework types keep their names; only the tool's own types are rebound
                        // to a current assembly.
                        if (!tt.StartsWith("System."))
                        {
                            // When no assembly holds the type, an empty string goes into the name
                            // and the final lookup fails.
                            tt = FindCurrentTypeName(tt, an);            // look for it
                            t[0] = tt;                              // reassemble data
                            split[i] = "";
                            for (int b = 0; b < t.Length - 1; b++) { split[i] += t[b] + ']'; }
                            split[i] += t[t.Length - 1];
                        }
                    }
                }
                typeName = "";                                  // reassemble
                for (int i = 0; i < split.Length - 1; i++) { typeName += split[i] + '['; }
                typeName += split[split.Length - 1];
            }

            // find current assembly & deserialise to that irrespective of version
            foreach (AssemblyName a in an)
            {
                Type tt = getDeserialiseType(typeName, a);
                if (tt != null)
                    return tt;

            }
            // Returning null leaves the formatter to its default binding.
            return null;
        }

        private string FindCurrentTypeName(string t, List<AssemblyName> a)
        {
            foreach (AssemblyName an in a)
                if (getDeserialiseType(t, an) != null)
                    return string.Format("{0}, {1}", t, an.FullName);
            return "";
        }

        private static Type getDeserialiseType(string typeName, AssemblyName an)
        {
            // Type.GetType returns null rather than throwing when the type or assembly cannot be
            // found.
            return System.Type.GetType(string.Format("{0}, {1}", typeName, an.FullName));
        }
    }    
}
