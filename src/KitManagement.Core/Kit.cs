using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

namespace KitManagement.Core
{
    /// <summary>
    /// A kit in a repository: a folder holding manifest.xml, whose root is &lt;Kit name="..."&gt;.
    /// </summary>
    public abstract class Kit
    {
        private KitRequestEnum kitType;
        private string directory;
        private string name;

        protected Kit(KitRequestEnum kitType, string directory)
        {
            this.kitType = kitType;
            this.directory = directory;
            name = (string)LoadManifest().Root.Attribute("name");
        }

        /// <summary>
        /// Gets the name that the manifest gives the kit.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the full path of the kit's folder.
        /// </summary>
        internal string Directory
        {
            get { return directory; }
        }

        /// <summary>
        /// Gets the full path of the kit's manifest.
        /// </summary>
        internal string ManifestPath
        {
            get { return Path.Combine(directory, KitManager.MANIFEST_FILE); }
        }

        /// <summary>
        /// Gets whether this kit is the current one of its type.
        /// </summary>
        public bool IsDefault
        {
            get { return string.Equals(KitManager.ReadSetting(KitManager.DefaultKey(kitType)), directory); }
        }

        /// <summary>
        /// Makes this kit the current one of its type.
        /// </summary>
        public void MakeDefault()
        {
            KitManager.WriteSetting(KitManager.DefaultKey(kitType), directory);
        }

        /// <summary>
        /// Looks up an xpath in the manifest.
        /// </summary>
        /// <param name="xpath">The xpath to look up.</param>
        /// <param name="value">Receives the value of the first match.</param>
        /// <returns>0 when the xpath matches, 1 when nothing matches.</returns>
        public int QueryXPath(string xpath, ref string value)
        {
            XPathNodeIterator nodes = new XPathDocument(ManifestPath).CreateNavigator().Select(xpath);
            if (!nodes.MoveNext())
            {
                return 1;
            }
            value = nodes.Current.Value;
            return 0;
        }

        /// <summary>
        /// Reads the manifest from disk.
        /// </summary>
        protected XDocument LoadManifest()
        {
            return XDocument.Load(ManifestPath);
        }
    }
}
