using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace KitManagement.Core
{
    /// <summary>
    /// A platform kit, whose manifest lists &lt;IncludePath&gt; elements, relative to the kit's
    /// folder or absolute.
    /// </summary>
    public class Platform : Kit
    {
        public Platform(string directory)
            : base(KitRequestEnum.Platform, directory)
        {
        }

        /// <summary>
        /// Gets the full paths of the include paths.
        /// </summary>
        public IEnumerable<string> IncludePath
        {
            get
            {
                List<string> paths = new List<string>();
                foreach (XElement element in LoadManifest().Root.Elements("IncludePath"))
                {
                    paths.Add(Path.GetFullPath(Path.Combine(Directory, element.Value.Trim())));
                }
                return paths;
            }
        }
    }
}
