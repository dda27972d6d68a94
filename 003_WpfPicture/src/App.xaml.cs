using System.Windows;
using BaseLib;

namespace WpfPicture
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// As the trading client does, the indicator definitions are filled in before any chart
        /// is created: the chart reads them when it is built.
        /// </summary>
        public App()
        {
            GlobalValues.strategyAllDic["KLine"] = new StrategyInfo { DrawName = "KLine", DrawPos = "1",
                Pars = "N1:=5,1,100;N2:=10,1,100;N3:=20,1,100;", Argos = "MA1:MA(CLOSE,N1);MA2:MA(CLOSE,N2);MA3:MA(CLOSE,N3);" };
            GlobalValues.strategyAllDic["TradeVol"] = new StrategyInfo { DrawName = "VOL", DrawPos = "3",
                Pars = "N1:=5,1,100;N2:=10,1,100;", Argos = "MA1:MA(VOL,N1);MA2:MA(VOL,N2);" };
            GlobalValues.strategyAllDic["MACD"] = new StrategyInfo { DrawName = "MACD", DrawPos = "3",
                Pars = "SHORT:=12,2,200;LONG:=26,2,200;MID:=9,2,200;", Argos = "DIF:EMA(CLOSE,SHORT)-EMA(CLOSE,LONG);DEA:EMA(DIF,MID);MACD:(DIF-DEA)*2;" };
        }
    }
}
