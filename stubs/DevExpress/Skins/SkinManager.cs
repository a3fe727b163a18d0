// Replacement for DevExpress, written from this project's calls: SkinManager, which records the
// assemblies registered as skin sources. Skins are names only here, so nothing is read from them.
using System.Collections.Generic;
using System.Reflection;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        private static readonly SkinManager defaultManager = new SkinManager();
        private readonly List<Assembly> assemblies = new List<Assembly>();

        public static SkinManager Default
        {
            get { return defaultManager; }
        }

        public void RegisterAssembly(Assembly assembly)
        {
            lock (assemblies)
            {
                if (!assemblies.Contains(assembly))
                    assemblies.Add(assembly);
            }
        }
    }
}
