// Stand-in for the explorer program's image manager (Connectivity.Explorer.Framework.ImageManager) as the item
// extension uses it: images merged by size set and category, looked up by index in the current skin.
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;

namespace Connectivity.Explorer.Framework
{
    public partial class ImageManager
    {
        readonly Dictionary<string, List<Func<Image>>> m_images = new Dictionary<string, List<Func<Image>>>();

        /// <summary>Adds an assembly's images to a category of a size set ("stock16x16"), in the maps' order.</summary>
        public void MergeAssemblyImages<T>(string imageSet, string category, ImageResourceManager.ResourceMap<T>[] maps)
        {
            List<Func<Image>> images;
            string key = imageSet + "/" + category;
            if (!m_images.TryGetValue(key, out images)) m_images[key] = images = new List<Func<Image>>();
            foreach (var map in maps) images.Add(() => map.Current);
        }

        /// <summary>The image at an index of a category, in the current skin; null when there is none.</summary>
        public Image GetImage(string imageSet, string category, short index)
        {
            List<Func<Image>> images;
            return m_images.TryGetValue(imageSet + "/" + category, out images) && index >= 0 && index < images.Count ? images[index]() : null;
        }
    }
}
