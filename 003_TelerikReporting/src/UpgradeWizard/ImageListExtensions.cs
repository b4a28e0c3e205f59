/*
 * Adds a keyed image and returns the same collection, so several additions can be chained in one
 * expression.
 */
using System.Windows.Forms;

namespace Telerik.Reporting.UpgradeWizard
{
    static internal class ImageListExtensions
    {
        public static ImageList.ImageCollection AddImage(this ImageList.ImageCollection list, string key, System.Drawing.Image image)
        {
            list.Add(key, image);
            return list;
        }
    }
}
