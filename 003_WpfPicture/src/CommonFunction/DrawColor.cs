/*
 * Pairs a display name with a WPF Color as two settable properties.
 */
using System.Windows.Media;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 颜色类
    /// </summary>
    public class DrawColor
    {
        public string par_Name { get; set; }
        public Color par_Color { get; set; }
    }
}
