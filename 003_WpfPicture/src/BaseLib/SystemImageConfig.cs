/*
 * Returns a 1×1 Bgra32 bitmap at 96 DPI with every byte zero, so transparent, whatever name is
 * asked for.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BaseLib
{
    public static class SystemImageConfig
    {
        /// <summary>
        /// 按名称取图片。图片资源没有随程序提供，返回空白的占位图。
        /// </summary>
        public static ImageSource GetImageSource(string name)
        {
            return BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[4], 4);
        }
    }
}
