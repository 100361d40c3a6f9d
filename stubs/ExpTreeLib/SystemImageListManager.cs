// Stand-in for ExpTreeLib's SystemImageListManager, which no registry serves: instead of the
// shell's system image list, one shared ImageList with blank folder and file images.
using System.Drawing;
using System.Windows.Forms;

namespace ExpTreeLib
{
    public static class SystemImageListManager
    {
        /// <summary>
        /// Image 0 is the folder, image 1 the file.
        /// </summary>
        private static readonly ImageList Images = MakeImages();

        private static ImageList MakeImages()
        {
            ImageList images = new ImageList();
            images.Images.Add(new Bitmap(16, 16));
            images.Images.Add(new Bitmap(16, 16));
            return images;
        }

        public static void SetListViewImageList(ListView listView, bool forLargeIcons, bool forceUpdate)
        {
            if (forLargeIcons)
            {
                listView.LargeImageList = Images;
            }
            else
            {
                listView.SmallImageList = Images;
            }
        }

        public static int GetIconIndex(ref CShItem item, bool largeIcon, bool openIcon)
        {
            return item.IsFolder ? 0 : 1;
        }
    }
}
