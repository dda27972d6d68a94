namespace WpfPicture.Test
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Hit area of a selected price level. LeftX to RightX and TopY to BottomY bound it, and
    /// nothing here checks that each pair is ordered.
    /// </summary>
    public class FiveSelectXY
    {
        public int FiveFlag
        { get; set; }
        /// <summary>
        /// Price
        /// </summary>
        public string PriceValue
        { get; set; }
        /// <summary>
        /// Num
        /// </summary>
        public string NumValue
        { get; set; }
        /// <summary>
        /// left x
        /// </summary>
        public double LeftX
        { get; set; }
        /// <summary>
        /// right x 
        /// </summary>
        public double RightX
        { get; set; }
        /// <summary>
        /// top y
        /// </summary>
        public double TopY
        { get; set; }
        /// <summary>
        /// bottom y 
        /// </summary>
        public double BottomY
        { get; set; }
    }
}
