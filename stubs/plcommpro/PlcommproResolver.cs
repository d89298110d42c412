// Part of the stand-in for plcommpro.dll (see plcommpro.c): loads libplcommpro.so from the
// output folder for every DllImport of plcommpro.dll in the ZKPatrolConnector assembly.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal static class PlcommproResolver
{
    [ModuleInitializer]
    internal static void Register()
    {
        NativeLibrary.SetDllImportResolver(typeof(ZKPatrolConnector.ZKPatrolConnector).Assembly, (name, assembly, path) =>
        {
            if (name.EndsWith("plcommpro.dll", StringComparison.OrdinalIgnoreCase))
            {
                return NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libplcommpro.so"));
            }
            return IntPtr.Zero;
        });
    }
}
