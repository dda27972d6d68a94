using BaseLib;
using Xunit;

namespace WpfPicture.Tests
{
    public class StockInfoTests
    {
        // As the price scale labels its grid: the label text is parsed and snapped to the instrument's tick.
        static decimal Label(StockInfo info, string text)
        {
            return info.CorrectPrice(GlobalFunctions.PaseDecimal(text), ChangeDirection.Null);
        }

        [Fact]
        public void Grid_labels_are_snapped_to_the_nearest_tick()
        {
            var info = new StockInfo { priceTick = 0.2m };
            Assert.Equal(2000.4m, Label(info, "2000.37"));
            Assert.Equal(2000.2m, Label(info, "2000.29"));
            Assert.Equal(2000.4m, Label(info, "2000.3"));
            // Text that is no number (a NaN value) becomes 0.
            Assert.Equal(0m, Label(info, "非数值"));
            // Without a tick the price stays as it is.
            Assert.Equal(2000.37m, Label(new StockInfo(), "2000.37"));
        }
    }
}
