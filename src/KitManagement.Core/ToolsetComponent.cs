using System.Linq;
using System.Xml.Linq;

namespace KitManagement.Core
{
    /// <summary>
    /// A component of a toolset; installing or uninstalling it records the new state in the
    /// toolset's manifest.
    /// </summary>
    public class ToolsetComponent
    {
        private string manifestPath;
        private string name;
        private bool? isInstalled;

        public ToolsetComponent(string manifestPath, string name, bool? isInstalled)
        {
            this.manifestPath = manifestPath;
            this.name = name;
            this.isInstalled = isInstalled;
        }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets whether the component is installed; null when the manifest does not say.
        /// </summary>
        public bool? IsInstalled
        {
            get { return isInstalled; }
        }

        /// <summary>
        /// Marks the component installed.
        /// </summary>
        public void Install()
        {
            SetInstalled(true);
        }

        /// <summary>
        /// Marks the component not installed.
        /// </summary>
        public void UnInstall()
        {
            SetInstalled(false);
        }

        private void SetInstalled(bool installed)
        {
            XDocument manifest = XDocument.Load(manifestPath);
            XElement element = manifest.Root.Elements("Component").First(e => (string)e.Attribute("name") == name);
            element.SetAttributeValue("installed", installed ? "true" : "false");
            manifest.Save(manifestPath);
            isInstalled = installed;
        }
    }
}
