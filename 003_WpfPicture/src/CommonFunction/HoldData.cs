/*
 * Holds one open position with its take-profit and stop-loss settings and turns them into display
 * lines. Each text comes in two forms. One form takes a TimeText and pulls labels from it and from
 * resource keys. The other takes a language code, where 1 gives Chinese, -1 gives English and any
 * other value gives an empty string. Direction is tested only for the value 1, so every other code
 * counts as the opposite side.
 */
namespace WpfPicture.CommonFunction
{
    public class HoldData
    {
        /// <summary>
        /// 持仓手数
        /// </summary>
       public int holdNum;
        /// <summary>
        /// 持仓价格
        /// </summary>
       public double holdPrice;
        /// <summary>
        /// 持仓方向
        /// </summary>
       public int holdDire;

        /// <summary>
        /// 持仓参考金额
        /// </summary>
       public double holdMoney;

       /// <summary>
       /// 设置止盈价
       /// </summary>
       public double PosSetProfitPric;
       /// <summary>
       /// 设置止盈点
       /// </summary>
       public double PosSetProfitDot;
       /// <summary>
       /// 设置止损价
       /// </summary>
       public double PosSetStoplossPrice;
       /// <summary>
       /// 设置止损点
       /// </summary>
       public double PosSetStoplossDot;


       /// <summary>
       /// 返回持仓信息
       /// </summary>
       /// <returns></returns>
       public string DataString(Chart.TimeText timeText)
       {            
           // Any direction other than 1 (-1 on the K-line chart, 2 on the minute chart) is
           // labelled short, as in the int-language overload.
           string hireStr = holdDire == 1 ? timeText.Text_Position_Long : timeText.Text_Position_Short;
           // Output is the price, five spaces, the side label, the lot count, the unit text and
           // the reference amount, each printed with default ToString.
           return string.Format("{0}     {1} {2} {3}   {4}",
               holdPrice, hireStr,
               holdNum, timeText.Text_Position_Unit,
               holdMoney);
       }
       /// <summary>
       ///  持仓信息
       /// </summary>
       /// <param name="lan">语言</param>
       /// <param name="dot">小数点后位数</param>
       /// <returns></returns>
       public string DataString(int lan, string dot)
       {
           // Example: holdDire 1, lan -1, holdNum 2, holdPrice 3500 and holdMoney 120 give
           // "Buy:2Shares 3500 Profit:120".
           if (holdDire == 1 && lan == 1)
               return "持买:" + holdNum.ToString() + "手 " + holdPrice.ToString() + " 盈亏:" + holdMoney.ToString();
           else if (holdDire != 1 && lan == 1)
               return "持卖:" + holdNum.ToString() + "手 " + holdPrice.ToString() + " 盈亏:" + holdMoney.ToString();
           else if (holdDire == 1 && lan == -1)
               return "Buy:" + holdNum.ToString() + "Shares " + holdPrice.ToString() + " Profit:" + holdMoney.ToString();
           else if (holdDire != 1 && lan == -1)
               return "SellShort" + holdNum.ToString() + "Shares " + holdPrice.ToString() + " Profit:" + holdMoney.ToString();
           else
               return "";
       }
       /// <summary>
       /// 止盈字符串
       /// </summary>
       /// <returns></returns>
       public string ProfitString(Chart.TimeText timeText,string dot)
       {
           // dot is used as a numeric format string for the price only, so with "F2" a price of
           // 3512.5 prints as 3512.50; the point count prints unformatted. The label comes from
           // the resource key through ResourceValue.
           return string.Format("{0}     {1}: {2} {3}", PosSetProfitPric.ToString(dot),
                BaseLib.ZDExtensionMethods.ResourceValue("tabControl_ParamSet_tabPage_stopProfitSet"), PosSetProfitDot, timeText.Text_Position_Unit);          
       }
       /// <summary>
       ///  返回是止盈字符串
       /// </summary>
       /// <returns></returns>
       public string ProfitString(int lan, string dot)
       {
           // The line is produced only when both the point count and the price are zero or above;
           // a negative value in either gives an empty string.
           if (PosSetProfitDot >= 0 && PosSetProfitPric >= 0 && lan == 1)
               return "止盈:" + PosSetProfitDot.ToString() +"手" + PosSetProfitPric.ToString(dot);
           else if (PosSetProfitDot >= 0 && PosSetProfitPric >= 0 && lan == -1)
               return "SetProfit:" + PosSetProfitDot.ToString() + "Dot" + PosSetProfitPric.ToString(dot);
           else
               return "";
       }
       /// <summary>
       /// 止损字符串
       /// </summary>
       /// <returns></returns>
       public string LossString(Chart.TimeText timeText, string dot)
       {
           // Same layout as the TimeText overload of ProfitString, using the stop-loss price,
           // point count and resource key.
           return string.Format("{0}     {1}: {2} {3}", PosSetStoplossPrice.ToString(dot),
                    BaseLib.ZDExtensionMethods.ResourceValue("tabControl_ParamSet_tabPage_stopLossSet"), PosSetStoplossDot, timeText.Text_Position_Unit);
       }
       /// <summary>
       /// 返回是止损字符串
       /// </summary>
       /// <returns></returns>
       public string LossString(int lan, string dot)
       {
           // Same non-negative rule and language codes as the take-profit overload.
           if (PosSetStoplossDot >= 0 && PosSetStoplossPrice >= 0 && lan == 1)
               return "止损:" + PosSetStoplossDot.ToString() +"手" + PosSetStoplossPrice.ToString(dot);
           else if (PosSetStoplossDot >= 0 && PosSetStoplossPrice >= 0 && lan == -1)
               return "SetLoss:" + PosSetStoplossDot.ToString() + "Dot" + PosSetStoplossPrice.ToString(dot);
           else
               return "";
           
       }

       private string TrimO(double d)
       {
           return d.ToString();
       }
    }
}
