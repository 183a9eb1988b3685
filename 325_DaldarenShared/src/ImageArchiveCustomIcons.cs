using System.Drawing;

namespace Daldaren.Shared
{
    public static partial class ImageArchiveCustom
    {
        /// <summary>
        /// A common image (see GetCommonImage) as a window's icon.
        /// </summary>
        public static Icon GetCommonIcon(string fileName)
        {
            using (Bitmap bitmap = new Bitmap(GetCommonImage(fileName)))
            {
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }
    }
}
