namespace WpfPicture.Test
{
    /// <summary>
    /// Trade record whose time, price and volume are all kept as unparsed strings.
    /// </summary>
    public class TradeData
    {
        /// <summary>
        /// time:
        /// </summary>
        public string timeValue
        { get; set; }
        /// <summary>
        /// price:
        /// </summary>
        public string priceValue
        { get; set; }
        /// <summary>
        /// num:
        /// </summary>
        public string numValue
        { get; set; }
    }
}
