using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    /// <summary>
    /// The add-in's options, kept under Consts.RegistryOptionsKey in the current user's registry,
    /// and the names of the files it reads and writes. The options are loaded on first use, so the
    /// logger and the ribbon, which are built before startup completes, see the saved values.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal static class AppOptions
    {
        public static bool boEnableLogging = false;
        public static bool boCheckFirst = false;
        public static bool boEnableReplyWarning = false;
        public static bool boEnableReplyAllWarning = true;
        public static bool boEnableAnd4ValueList = false;
        public static bool boChangeLinkColors = false;
        public static bool boShowPrefix = false;

        static AppOptions()
        {
            Load();
        }

        /// <summary>
        /// The rules file and the log live in the user's application-data folder.
        /// </summary>
        private static readonly string stDataFolder = Directory.CreateDirectory(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Consts.ProductDirFull)).FullName;

        public static string stRulesFileName
        {
            get { return Path.Combine(stDataFolder, Consts.ADDIN_MAIL_RULES_FILE_NAME); }
        }

        public static string stLogFileName
        {
            get { return Path.Combine(stDataFolder, Consts.ADDIN_LOG_FILE_NAME); }
        }

        /// <summary>
        /// The templates ship beside the add-in's assembly.
        /// </summary>
        public static string stRuleTemplatesFileName
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Consts.ADDIN_MAIL_RULETEMPLATES_FILE_NAME); }
        }

        public static void Load()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Consts.RegistryOptionsKey))
            {
                if (key == null)
                    return;
                boEnableLogging = readBool(key, "EnableLogging", boEnableLogging);
                boCheckFirst = readBool(key, "CheckFirst", boCheckFirst);
                boEnableReplyWarning = readBool(key, "EnableReplyWarning", boEnableReplyWarning);
                boEnableReplyAllWarning = readBool(key, "EnableReplyAllWarning", boEnableReplyAllWarning);
                boEnableAnd4ValueList = readBool(key, "EnableAnd4ValueList", boEnableAnd4ValueList);
                boChangeLinkColors = readBool(key, "ChangeLinkColors", boChangeLinkColors);
                boShowPrefix = readBool(key, "ShowPrefix", boShowPrefix);
            }
        }

        public static void Save()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Consts.RegistryOptionsKey))
            {
                key.SetValue("EnableLogging", boEnableLogging ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue("CheckFirst", boCheckFirst ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue("EnableReplyWarning", boEnableReplyWarning ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue("EnableReplyAllWarning", boEnableReplyAllWarning ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue("EnableAnd4ValueList", boEnableAnd4ValueList ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue("ChangeLinkColors", boChangeLinkColors ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue("ShowPrefix", boShowPrefix ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        private static bool readBool(RegistryKey key, string name, bool defaultValue)
        {
            object value = key.GetValue(name);
            return value == null ? defaultValue : Convert.ToInt32(value) != 0;
        }
    }
}
