// Stands in for Outlook's loading of a COM add-in: the registration regasm does through the
// assembly's [ComRegisterFunction], and the lookup Outlook does at startup (the Addins key, the
// ProgId's CLSID, its InprocServer32 CodeBase and Class) before it creates the add-in's class.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using ObroVik.MSO;

namespace OutlookHost
{
    internal static class AddinLoader
    {
        private const string AddinsKey = @"Software\Microsoft\Office\Outlook\Addins\";
        private const string ClassesKey = @"Software\Classes\";

        /// <summary>
        /// As regasm does: calls the [ComRegisterFunction] of the assembly's public class with that
        /// class, and gives its ProgId (the class name when it has no ProgId attribute).
        /// </summary>
        public static string Register(string assemblyPath)
        {
            Assembly assembly = Assembly.LoadFrom(assemblyPath);
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (!type.IsClass || type.IsAbstract)
                    continue;
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Attribute.IsDefined(method, typeof(ComRegisterFunctionAttribute)))
                        continue;
                    method.Invoke(null, new object[] { type });
                    return GetProgId(type);
                }
            }
            throw new InvalidOperationException(assemblyPath + " has no class with a [ComRegisterFunction].");
        }

        /// <summary>
        /// As Outlook does: reads the add-in's keys from the current user's registry, loads the
        /// assembly named in CodeBase and creates the class there that carries the ProgId.
        /// </summary>
        public static OBDELIXAddinModule Create(string progId)
        {
            using (RegistryKey addin = Registry.CurrentUser.OpenSubKey(AddinsKey + progId))
            {
                if (addin == null)
                    throw new InvalidOperationException(progId + " is not registered as an Outlook add-in.");
                if (Convert.ToInt32(addin.GetValue("LoadBehavior", 0)) != 3)
                    throw new InvalidOperationException(progId + " is not set to load at startup.");
            }

            string clsid = ReadValue(ClassesKey + progId + @"\CLSID", "");
            string inprocServer = ClassesKey + @"CLSID\" + clsid + @"\InprocServer32";
            string codeBase = ReadValue(inprocServer, "CodeBase");
            string className = ReadValue(inprocServer, "Class");

            Assembly assembly = Assembly.LoadFrom(codeBase.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(codeBase).LocalPath : codeBase);
            Type type = assembly.GetType(className, true);
            if (GetProgId(type) != progId)
                throw new InvalidOperationException(className + " does not carry the ProgId " + progId + ".");
            return (OBDELIXAddinModule)Activator.CreateInstance(type);
        }

        private static string ReadValue(string keyName, string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                string value = key == null ? null : key.GetValue(valueName) as string;
                if (string.IsNullOrEmpty(value))
                    throw new InvalidOperationException(@"HKEY_CURRENT_USER\" + keyName + " has no value " + (valueName.Length == 0 ? "(default)" : valueName) + ".");
                return value;
            }
        }

        private static string GetProgId(Type type)
        {
            ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
            return attribute != null ? attribute.Value : type.FullName;
        }
    }
}
