/*
 * Registers this assembly's 16- and 32-pixel images with the explorer image manager and looks them
 * up by enum id. The static constructor merges both maps under ImageCategory into the "stock16x16"
 * and "stock32x32" sets. GetImage asks the manager for the same set and category, using the enum
 * value converted to Int16. In design mode nothing is registered and every lookup returns null.
 * Each map entry pairs one id with a default, a dark and a light resource.
 */
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Connectivity.Explorer.Framework;
using System;
using System.Drawing;
using System.Resources;

namespace Connectivity.Explorer.Item.Utils
{
    public class ItemImages
    {
        public const string ImageCategory = "ItemImagesCategory";

        /// <summary>
        /// Values run 0 and 1 in declaration order and are sent to the image manager as Int16
        /// indexes.
        /// </summary>
        public enum ImageIds16 : int
        {
            RemoveWaterMarkItem,
            AddWaterMarkItem
        }

        /// <summary>
        /// Values run 0, 1 and 2 in declaration order, and GetImage for 32-pixel images uses them
        /// as indexes.
        /// </summary>
        public enum ImageIds32 : int
        {
            ChangeOrderVis,
            ItemVis,
            ItemPropertyWriteBack
        }

        /// <summary>
        /// Each entry binds one 16-pixel id to its default, dark and light variants.
        /// </summary>
        private static ImageResourceManager.ResourceMap<ImageIds16>[] Map16 = new ImageResourceManager.ResourceMap<ImageIds16>[]
        {
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.RemoveWaterMarkItem,
                                                             Connectivity.Explorer.Item.Resource.RemoveWaterMarkItem_16,
                                                             DarkResource.RemoveWaterMarkItem_16,
                                                             LightResource.RemoveWaterMarkItem_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.AddWaterMarkItem,
                                                             Connectivity.Explorer.Item.Resource.AddWaterMarkItem_16,
                                                             DarkResource.AddWaterMarkItem_16,
                                                             LightResource.AddWaterMarkItem_16)
        };


        /// <summary>
        /// Each entry binds one 32-pixel id to its default, dark and light variants.
        /// </summary>
        private static ImageResourceManager.ResourceMap<ImageIds32>[] Map32 = new ImageResourceManager.ResourceMap<ImageIds32>[]
        {
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.ChangeOrderVis,
                                     Connectivity.Explorer.Item.Resource.ChangeOrder_Vis_32,
                                     DarkResource.ChangeOrder_Vis_32,
                                     LightResource.ChangeOrder_Vis_32),
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.ItemVis,
                                                             Connectivity.Explorer.Item.Resource.Item_Vis_32,
                                                             DarkResource.Item_Vis_32,
                                                             LightResource.Item_Vis_32),
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.ItemPropertyWriteBack,
                                                             Connectivity.Explorer.Item.Resource.ItemPropertyWriteBack_32,
                                                             DarkResource.ItemPropertyWriteBack_32,
                                                             LightResource.ItemPropertyWriteBack_32)
        };
        /// <summary>
        /// C# runs a static constructor once, before the first static member is used, so the first
        /// GetImage call triggers registration.
        /// </summary>
        static ItemImages()
        {
            RegisterWithImageManager();
        }

        static void RegisterWithImageManager()
        {
            // Design mode skips registration, which matches GetImage returning null in that mode.
            if (Connectivity.Common.CommonApp.DesignMode) return;

            ExplorerApp.ImageManager.MergeAssemblyImages<ImageIds16>("stock16x16", ImageCategory, Map16);
            ExplorerApp.ImageManager.MergeAssemblyImages<ImageIds32>("stock32x32", ImageCategory, Map32);
        }

        public static Image GetImage(ImageIds16 imageId)
        {
            if (Connectivity.Common.CommonApp.DesignMode)
            {
                return null;
            }
            else
            {
                // For example, AddWaterMarkItem has the value 1, so it is requested as index 1 of
                // the 16x16 set in ImageCategory.
                return ExplorerApp.ImageManager.GetImage("stock16x16", ImageCategory, Convert.ToInt16(imageId));
            }
        }

        public static Image GetImage(ImageIds32 imageId)
        {
            if (Connectivity.Common.CommonApp.DesignMode)
            {
                return null;
            }
            else
            {
                // For example, ItemPropertyWriteBack has the value 2, so it is requested as index
                // 2 of the 32x32 set.
                return ExplorerApp.ImageManager.GetImage("stock32x32", ImageCategory, Convert.ToInt16(imageId));
            }
        }
    }
}
