using System;
using System.Windows;
using System.Windows.Controls;
using WpfPicture.KLine;
using CommonFunction;

namespace WpfPicture
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private KLineCanvas KLINE = new KLineCanvas(0, 1, "");
        public MainWindow()
        {
            InitializeComponent();
            gridContainer.Children.Add(KLINE);
            // The host gives the chart its instrument, as the trading client does; the chart
            // draws its scale and panes only once it has one.
            KLINE.self_Value.StockInfo = new BaseLib.StockInfo { priceTick = 1 };
            DateTime dt = DateTime.Now;
            // Feeds 100 sample bars on consecutive days from now; every bar has the same prices
            // and volumes.
            for (int i = 0; i < 100; i++)
            {
                string dataTime = dt.AddDays(i).ToString("yyyyMMdd HH:mm:ss");
                MarketData t1 = new MarketData {
                    closePrice = 2000,
                    dateTime = dataTime,
                    highPrice = 3000,
                    holdVol = 10000,
                    lowPrice = 1000,
                    openPrice = 1500,
                    tradeVol = 200000
                };
                KLINE.InitMarketData(t1);
            }
            // Runs once, after every sample bar has been passed to InitMarketData.
            KLINE.InitOverMarketData();
        }
    }
}
