/*
 * Defines an empty class with a constructor that does nothing, so an instance holds no state.
 */
using System.Windows;
using static WpfPicture.KLine.KLineChart;
using System.Windows.Controls;


using System.Windows.Controls.Primitives;

namespace WpfPicture.KLine
{
    public class Args
    {
       
        
        public Args()
        {
          
        }
    }
}
