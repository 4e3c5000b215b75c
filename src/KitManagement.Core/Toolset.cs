using System.Collections.Generic;
using System.Xml.Linq;

namespace KitManagement.Core
{
    /// <summary>
    /// A toolset kit, whose manifest lists its components as
    /// &lt;Component name="..." optional="true|false" installed="true|false"/&gt;.
    /// </summary>
    public class Toolset : Kit
    {
        public Toolset(string directory)
            : base(KitRequestEnum.Toolset, directory)
        {
        }

        /// <summary>
        /// Gets the components marked optional="true".
        /// </summary>
        public IEnumerable<ToolsetComponent> OptionalComponents
        {
            get { return GetComponents(true); }
        }

        /// <summary>
        /// Gets the components that are not marked optional.
        /// </summary>
        public IEnumerable<ToolsetComponent> DefaultComponents
        {
            get { return GetComponents(false); }
        }

        private List<ToolsetComponent> GetComponents(bool optional)
        {
            List<ToolsetComponent> components = new List<ToolsetComponent>();
            foreach (XElement element in LoadManifest().Root.Elements("Component"))
            {
                if (((bool?)element.Attribute("optional") ?? false) == optional)
                {
                    components.Add(new ToolsetComponent(ManifestPath, (string)element.Attribute("name"), (bool?)element.Attribute("installed")));
                }
            }
            return components;
        }
    }
}
