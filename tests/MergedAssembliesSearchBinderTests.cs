/*
 * Checks that type names saved under an assembly name that isn't loaded resolve to loaded types by
 * full name, generic arguments included, and that an unknown name yields null rather than an
 * exception.
 */
using System.Collections.Generic;
using System.Reflection;
using Belvitec.Library;
using Xunit;

namespace Belvitec.Library.Tests
{
    public class MergedAssembliesSearchBinderTests
    {
        [Fact]
        public void BindToTypeFindsOldNamesInTheCurrentAssemblies()
        {
            // The runner's entry assembly does not reference the library; this one does.
            Assembly.SetEntryAssembly(typeof(MergedAssembliesSearchBinderTests).Assembly);
            MergedAssembliesSearchBinder binder = new MergedAssembliesSearchBinder();

            Assert.Equal(typeof(RecFrame), binder.BindToType("OldLib, Version=0.9.0.0", "Belvitec.Library.RecFrame"));
            // The assembly-qualified name inside the generic argument is rebound as well.
            Assert.Equal(typeof(List<RecHeader>), binder.BindToType("OldLib, Version=0.9.0.0",
                "System.Collections.Generic.List`1[[Belvitec.Library.RecHeader, OldLib, Version=0.9.0.0, Culture=neutral, PublicKeyToken=null]]"));
            Assert.Null(binder.BindToType("OldLib, Version=0.9.0.0", "Belvitec.Library.NoSuchType"));
        }
    }
}
