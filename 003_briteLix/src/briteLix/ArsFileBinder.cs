using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace briteLix
{
    // Lets a project file (.ars) bring back only the types that SaveBinary writes into it.
    public class ArsFileBinder : SerializationBinder
    {
        private static readonly Type[] _projectTypes = { typeof(MRFData), typeof(ChromaColour), typeof(Layer), typeof(Permutation), typeof(PartnerPermutation), typeof(OvenGroup),
            typeof(List<ChromaColour>), typeof(List<Layer>), typeof(List<Permutation>), typeof(List<PartnerPermutation>), typeof(List<OvenGroup>), typeof(List<int>) };

        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type projectType in _projectTypes)
            {
                if (WithoutAssemblyNames(projectType.FullName) == WithoutAssemblyNames(typeName))
                    return projectType;
            }
            throw new SerializationException(typeName + " is not part of a project file");
        }

        // "List`1[[briteLix.Layer, briteLix, Version=1.0.0.0, ...]]" is compared as "List`1[[briteLix.Layer]]", whichever build wrote it
        private static string WithoutAssemblyNames(string typeName)
        {
            return Regex.Replace(typeName, @", [^\[\]]*", "");
        }
    }
}
