using System;
using System.IO;
using System.Xml.Linq;

namespace KitManagement.Core
{
    /// <summary>
    /// Finds, selects and removes the kits kept in one repository folder per kit type. The
    /// repository folders and the current kit of each type are kept in a small settings file
    /// under the user's application data folder.
    /// </summary>
    public static class KitManager
    {
        /// <summary>
        /// The name of the manifest in every kit folder.
        /// </summary>
        internal const string MANIFEST_FILE = "manifest.xml";

        /// <summary>
        /// Raised with a line about what the kit manager did.
        /// </summary>
        public static event Action<GenericMessageEventArgs> MessageAvailable;

        /// <summary>
        /// Gets the toolset repository folder; empty when it is not set.
        /// </summary>
        public static string ToolsetsAllDirectory
        {
            get { return ReadSetting(DirectoryKey(KitRequestEnum.Toolset)); }
        }

        /// <summary>
        /// Gets the platform repository folder; empty when it is not set.
        /// </summary>
        public static string PlatformsAllDirectory
        {
            get { return ReadSetting(DirectoryKey(KitRequestEnum.Platform)); }
        }

        /// <summary>
        /// Gets the testset repository folder; empty when it is not set.
        /// </summary>
        public static string TestsetsAllDirectory
        {
            get { return ReadSetting(DirectoryKey(KitRequestEnum.Testset)); }
        }

        /// <summary>
        /// Sets the toolset repository folder, creating it when it is missing.
        /// </summary>
        public static void SetToolsetsAllDirectory(string path)
        {
            SetAllDirectory(KitRequestEnum.Toolset, path);
        }

        /// <summary>
        /// Sets the platform repository folder, creating it when it is missing.
        /// </summary>
        public static void SetPlatformsAllDirectory(string path)
        {
            SetAllDirectory(KitRequestEnum.Platform, path);
        }

        /// <summary>
        /// Sets the testset repository folder, creating it when it is missing.
        /// </summary>
        public static void SetTestsetsAllDirectory(string path)
        {
            SetAllDirectory(KitRequestEnum.Testset, path);
        }

        /// <summary>
        /// Gets the kits in the repository of a type, ordered by folder name: a Toolset[],
        /// Platform[] or Testset[], empty when no repository is set or the type is none of the
        /// three.
        /// </summary>
        public static object[] GetKits(KitRequestEnum kitType)
        {
            string repository = ReadSetting(DirectoryKey(kitType));
            string[] folders = new string[0];
            if (Directory.Exists(repository))
            {
                folders = Array.FindAll(Directory.GetDirectories(repository), folder => File.Exists(Path.Combine(folder, MANIFEST_FILE)));
                Array.Sort(folders, StringComparer.Ordinal);
            }
            switch (kitType)
            {
                case KitRequestEnum.Toolset:
                    return Array.ConvertAll(folders, folder => new Toolset(folder));
                case KitRequestEnum.Platform:
                    return Array.ConvertAll(folders, folder => new Platform(folder));
                case KitRequestEnum.Testset:
                    return Array.ConvertAll(folders, folder => new Testset(folder));
                default:
                    return new object[0];
            }
        }

        /// <summary>
        /// Gets the kit of a type whose name matches, else the one whose folder name matches;
        /// null when there is none.
        /// </summary>
        public static object GetKit(KitRequestEnum kitType, string name)
        {
            Kit[] kits = Array.ConvertAll(GetKits(kitType), kit => (Kit)kit);
            Kit found = Array.Find(kits, kit => kit.Name == name);
            if (found == null)
            {
                found = Array.Find(kits, kit => Path.GetFileName(kit.Directory) == name);
            }
            return found;
        }

        /// <summary>
        /// Leaves no kit of a type current.
        /// </summary>
        /// <exception cref="ToolsetInstructionException">The type is none of the three kit types.</exception>
        public static void Disable(KitRequestEnum kitType)
        {
            CheckKitType(kitType);
            foreach (Kit kit in GetKits(kitType))
            {
                if (kit.IsDefault && MessageAvailable != null)
                {
                    MessageAvailable(new GenericMessageEventArgs(string.Format("Disabled the current {0} \"{1}\".", kitType, kit.Name)));
                }
            }
            WriteSetting(DefaultKey(kitType), null);
        }

        /// <summary>
        /// Deletes the folder of a kit.
        /// </summary>
        /// <exception cref="ToolsetInstructionException">There is no such kit.</exception>
        public static void Remove(KitRequestEnum kitType, string name)
        {
            Kit kit = (Kit)GetKit(kitType, name);
            if (kit == null)
            {
                throw new ToolsetInstructionException(string.Format("There is no {0} \"{1}\".", kitType, name));
            }
            Directory.Delete(kit.Directory, true);
        }

        /// <summary>
        /// Deletes the folders of every kit of a type.
        /// </summary>
        /// <exception cref="ToolsetInstructionException">The type is none of the three kit types.</exception>
        public static void RemoveAll(KitRequestEnum kitType)
        {
            CheckKitType(kitType);
            foreach (Kit kit in GetKits(kitType))
            {
                Directory.Delete(kit.Directory, true);
            }
        }

        /// <summary>
        /// Refuses a value that is none of the three kit types.
        /// </summary>
        private static void CheckKitType(KitRequestEnum kitType)
        {
            if (kitType != KitRequestEnum.Toolset && kitType != KitRequestEnum.Platform && kitType != KitRequestEnum.Testset)
            {
                throw new ToolsetInstructionException(string.Format("\"{0}\" is not a kit type; use Toolset, Platform or Testset.", kitType));
            }
        }

        /// <summary>
        /// Gets the settings key of the current kit of a type.
        /// </summary>
        internal static string DefaultKey(KitRequestEnum kitType)
        {
            return string.Format("Default{0}", kitType);
        }

        /// <summary>
        /// Reads a setting; empty when it is not set.
        /// </summary>
        internal static string ReadSetting(string key)
        {
            string path = SettingsPath();
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            return (string)XDocument.Load(path).Root.Element(key) ?? string.Empty;
        }

        /// <summary>
        /// Writes a setting; null removes it.
        /// </summary>
        internal static void WriteSetting(string key, string value)
        {
            string path = SettingsPath();
            XDocument settings = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("KitManager"));
            settings.Root.SetElementValue(key, value);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            settings.Save(path);
        }

        private static string SettingsPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "KitMgr", "Settings.xml");
        }

        private static string DirectoryKey(KitRequestEnum kitType)
        {
            return string.Format("{0}sAllDirectory", kitType);
        }

        private static void SetAllDirectory(KitRequestEnum kitType, string path)
        {
            string fullPath = Path.GetFullPath(path);
            Directory.CreateDirectory(fullPath);
            WriteSetting(DirectoryKey(kitType), fullPath);
        }
    }
}
