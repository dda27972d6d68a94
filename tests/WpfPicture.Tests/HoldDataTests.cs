/*
 * Checks that HoldData.DataString gives the long label only for holdDire 1, so both short
 * markings, 2 and -1, read as short.
 */
using WpfPicture.CommonFunction;
using Xunit;

namespace WpfPicture.Tests
{
    public class HoldDataTests
    {
        // The minute chart's DrawHoldInfo2 marks the short position with 2, the K-line chart with -1;
        // MinutePic draws DataString(1, ...) for both positions.
        [Fact]
        public void Position_labels_name_every_non_long_direction_short()
        {
            var minuteShort = new HoldData { holdDire = 2, holdNum = 3, holdPrice = 2000.5, holdMoney = -150 };
            Assert.Equal("持卖:3手 2000.5 盈亏:-150", minuteShort.DataString(1, "0.0"));
            // The first argument picks the language: 1 yields the Chinese label and -1 the English
            // one, with the same count, price and profit.
            Assert.Equal("SellShort3Shares 2000.5 Profit:-150", minuteShort.DataString(-1, "0.0"));
            var kLineShort = new HoldData { holdDire = -1, holdNum = 1, holdPrice = 10, holdMoney = 5 };
            Assert.Equal("持卖:1手 10 盈亏:5", kLineShort.DataString(1, "0.0"));
            // Direction 1 is the case that yields the long label.
            var minuteLong = new HoldData { holdDire = 1, holdNum = 2, holdPrice = 10, holdMoney = 5 };
            Assert.Equal("持买:2手 10 盈亏:5", minuteLong.DataString(1, "0.0"));
        }
    }
}
