using Quartz;
using System;
using System.Reflection;

namespace BrataVel.Shared
{
    /// <summary>
    /// Hooks an AssemblyResolve handler that loads requested assemblies from resources embedded in
    /// this assembly.
    /// </summary>
    public class AssemblyDummy
    {
        public AssemblyDummy()
        {
            // Quartz library workaround
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler((s, e) =>
            {
                // Only the simple name is used, so every requested version or culture maps to the
                // same resource.
                var name = new AssemblyName(e.Name).Name;
                var res = $@"..\..\Lib\3rdParty\Quartznet\4.0\release\Quartz\{name}.dll";
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(res))
                {
                    // Returning null tells the runtime that this handler cannot supply the
                    // assembly.
                    if (stream == null) return null;

                    var _data = new byte[stream.Length];
                    stream.Read(_data, 0, _data.Length);
                    return Assembly.Load(_data);
                }
            });
        }
    }
}
