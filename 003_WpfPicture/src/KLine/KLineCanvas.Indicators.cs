/*
 * Turns strategy text from GlobalValues.strategyAllDic into per-pane parameter, color and drawing
 * lists. It widens each pane's vertical range from the newest bar and indicator values, schedules
 * redraws, and deletes the selected drawing, indicator or overlaid K-line. ReadOneDrawContent
 * fills a PicPart's pic_Value_Param, pic_Color_Param and pic_D_Param. CalLastValueAndMaxMin reads
 * the List<double> values held in pic_D_Param of lastPicPartDrawContent entries and moves the
 * per-pane max/min fields in self_Value. DeletePress edits picPartDrawContent and
 * lastPicPartDrawContent at the same index, renumbers pane ids and invalidates the canvases so WPF
 * re-renders them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BaseLib;
using CommonFunction;
using WpfPicture.CommonFunction;
using WpfPicture.Test;
using Color = System.Windows.Media.Color;

// ReSharper disable once CheckNamespace
namespace WpfPicture.KLine
{
    // ReSharper disable once RedundantExtendsListEntry
    public partial class KLineCanvas : UserControl
    {
        /// <summary>
        /// Fills currentPic from the strategy entry keyed by its pic_Name. Pars text becomes type
        /// "1" Paramter entries. Argos text becomes type "2" Paramter entries, DrawColor entries or
        /// DrawParamter entries. Every entry is appended with Add, so calling this twice on the
        /// same PicPart adds each entry twice.
        /// </summary>
        private void ReadOneDrawContent(PicPart currentPic)
        {
            
            // An exception here, such as Byte.Parse on a color component that is not a number,
            // stops parsing at that segment. Entries already added stay on currentPic, and the
            // error text is logged at level 5.
            try
            {
                // True between a segment starting with ColorBegin and one starting with ColorEnd.
                // It carries over across lines and ';' segments of Argos, but is only used for
                // Argos.
                bool colorLastName = false;
                // An empty dictionary or an unknown pic_Name returns at once and leaves currentPic
                // unchanged.
                if (GlobalValues.strategyAllDic.Count == 0)
                    return;
                if (!GlobalValues.strategyAllDic.ContainsKey(currentPic.pic_Name))
                    return;
                // The strategy entry's DrawName and DrawPos are copied before any text parsing, so
                // they are set even if parsing later throws.
                currentPic.pic_drawName = GlobalValues.strategyAllDic[currentPic.pic_Name].DrawName;
                currentPic.pic_drawType = GlobalValues.strategyAllDic[currentPic.pic_Name].DrawPos;
                if (!string.IsNullOrEmpty(GlobalValues.strategyAllDic[currentPic.pic_Name].Pars))
                {
                    // Lines are split on '\r' first. When that yields a single piece, the text is
                    // re-split on '\n', so text using either line ending is handled. With "\r\n"
                    // the pieces keep a leading '\n', which the later Trim calls remove from names
                    // and values.
                    string[] strs =
                        GlobalValues.strategyAllDic[currentPic.pic_Name].Pars.Split(new[] { '\r' },
                            StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length == 1)
                        strs =
                            GlobalValues.strategyAllDic[currentPic.pic_Name].Pars.Split(new[] { '\n' },
                                StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < strs.Length; i++)
                    {
                        // One line may hold several definitions separated by ';'. Blank segments
                        // and segments without ":=" are skipped.
                        string[] subStrs = strs[i].Split(';');
                        for (int j = 0; j < subStrs.Count(); j++)
                        {
                            if (string.IsNullOrEmpty(subStrs[j].Trim()))
                                continue;
                            int keyWordIndex = subStrs[j].IndexOf(":=");
                            if (keyWordIndex < 0)
                                continue;
                            // Example: "N:=12,1,100" gives par_Name "N" and par_Value "12".
                            // Anything after the first comma is dropped. Type "1" marks parameters
                            // read from Pars.
                            Paramter parameter = new Paramter();
                            parameter.par_Name = subStrs[j].Substring(0, keyWordIndex).Trim();
                            parameter.par_Type = "1";
                            // keyWordIndex + 2 skips the two characters of ":=", keeping the rest
                            // of the segment.
                            subStrs[j] = subStrs[j].Substring(keyWordIndex + 2,
                                subStrs[j].Length - (keyWordIndex + 2));

                            string[] infosForOnePar = subStrs[j].Split(',');


                            // A value with no comma is kept whole, because Split then returns the
                            // full string as element 0.
                            parameter.par_Value = infosForOnePar[0].Trim();
                            currentPic.pic_Value_Param.Add(parameter);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(GlobalValues.strategyAllDic[currentPic.pic_Name].Argos))
                {
                    // Argos uses the same '\r'-then-'\n' line splitting as Pars.
                    string[] strs = GlobalValues.strategyAllDic[currentPic.pic_Name].Argos.Split(new[] { '\r' },
                        StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length == 1)
                        strs = GlobalValues.strategyAllDic[currentPic.pic_Name].Argos.Split(new[] { '\n' },
                            StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < strs.Length; i++)
                    {
                        string[] subStrs = strs[i].Split(';');
                        for (int j = 0; j < subStrs.Count(); j++)
                        {
                            // Only whitespace-only segments are skipped here; a segment with
                            // neither ":=" nor ":" is ignored further down.
                            if (subStrs[j].Trim() == "")
                                continue;
                            int idx = -1;
                            // The marker tests run on the trimmed segment before the ":=" test. A
                            // segment starting with ColorBegin opens the color block for itself
                            // and all later segments. A segment starting with ColorEnd closes it
                            // before its own ":=" is examined.
                            if (subStrs[j].Trim().IndexOf("ColorBegin") == 0)
                            {
                                colorLastName = true;
                            }
                            if (subStrs[j].Trim().IndexOf("ColorEnd") == 0)
                            {
                                colorLastName = false;
                            }
                            if (subStrs[j].IndexOf(":=") != -1)
                            {
                                if (colorLastName) //找到颜色位置
                                {
                                    // Inside a color block, "name:=R,G,B" or "name:=A,R,G,B" is
                                    // read. For example "UP:=255,0,0" gives opaque red through
                                    // FromRgb, and "UP:=128,255,0,0" gives red with alpha 128
                                    // through FromArgb, where the first number is alpha. Each part
                                    // must fit a byte (0 to 255), or Byte.Parse throws into the
                                    // catch.
                                    DrawColor tdColor = new DrawColor();
                                    idx = subStrs[j].IndexOf(":=");
                                    tdColor.par_Name = subStrs[j].Substring(0, idx).Trim();
                                    subStrs[j] = subStrs[j].Substring(idx + 2, subStrs[j].Length - (idx + 2));

                                    string[] infosColor = subStrs[j].Split(',');

                                    // With any other number of comma-separated parts, par_Color is
                                    // not assigned, but the DrawColor is still added.
                                    if (infosColor.Count() == 4)
                                    {
                                        tdColor.par_Color = Color.FromArgb(Byte.Parse(infosColor[0].Trim()),
                                            Byte.Parse(infosColor[1].Trim()),
                                            Byte.Parse(infosColor[2].Trim()), Byte.Parse(infosColor[3].Trim()));
                                    }
                                    else if (infosColor.Count() == 3)
                                    {
                                        tdColor.par_Color = Color.FromRgb(Byte.Parse(infosColor[0].Trim()),
                                            Byte.Parse(infosColor[1].Trim()),
                                            Byte.Parse(infosColor[2].Trim()));
                                    }

                                    currentPic.pic_Color_Param.Add(tdColor);
                                }
                                else
                                {
                                    //画线参数
                                    idx = subStrs[j].IndexOf(":=");

                                    // Outside a color block, "name:=expr" becomes a type "2"
                                    // Paramter. The whole trimmed right side, commas included, is
                                    // kept in par_CalStr rather than par_Value.
                                    Paramter parameter = new Paramter();
                                    parameter.par_Name = subStrs[j].Substring(0, idx).Trim();
                                    parameter.par_Type = "2";
                                    subStrs[j] = subStrs[j].Substring(idx + 2, subStrs[j].Length - (idx + 2));
                                    parameter.par_CalStr = subStrs[j].Trim();
                                    currentPic.pic_Value_Param.Add(parameter);
                                }
                            }
                            else
                            {
                                // Reached only when there is no ":=". A segment with a ':' becomes
                                // a drawing entry in pic_D_Param, split at the first colon. For
                                // example "MA5:MA(C,5)" gives par_Name "MA5" and par_CalStr
                                // "MA(C,5)".
                                if (subStrs[j].IndexOf(":") != -1)
                                {
                                    idx = subStrs[j].IndexOf(":");
                                    DrawParamter tdPar = new DrawParamter();
                                    tdPar.par_Name = subStrs[j].Substring(0, idx).Trim();
                                    subStrs[j] = subStrs[j].Substring(idx + 1, subStrs[j].Length - (idx + 1));
                                    tdPar.par_CalStr = subStrs[j].Trim();
                                    currentPic.pic_D_Param.Add(tdPar);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|ReadOneDrawContent|" + ex.ToString());
            }
        }

        /// <summary>
        /// Widens each visible pane's max/min using only the newest values. It returns true when
        /// any bound moved, so a caller can tell whether the scale changed. Panes 1 to drawPicPart,
        /// up to six, use the lastPicPartDrawContent entries whose pic_Id equals the pane number.
        /// Bounds are only ever pushed outward here, never narrowed.
        /// </summary>
        private bool CalLastValueAndMaxMin()
        {
            bool bFlag = false;
            // Pane 1 is the main chart, where the KLine entry lives.
            if (self_Value.drawPicPart >= 1)
            {
                List<PicPart> onePicPartLastContent =
                    self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 1);
                for (int i = 0; i < onePicPartLastContent.Count(); i++)
                {
                    PicPart onePicPart = onePicPartLastContent[i];
                    if (onePicPart.pic_Name == "KLine")
                    {
                        if (self_Value.calLastDataList == null)
                            continue;
                        // Only a null calLastDataList is skipped. An empty list makes Last throw
                        // InvalidOperationException, and this method has no catch.
                        MarketData marketData = self_Value.calLastDataList.Last();
                        // The K-line pads 100 beyond a new extreme. With oneMaxValue 3500 and a
                        // last high of 3520, the max becomes 3620, while a high of 3480 leaves it
                        // unchanged. The low side subtracts 100 the same way.
                        if (self_Value.oneMaxValue < marketData.highPrice)
                        {
                            self_Value.oneMaxValue = marketData.highPrice + 100;
                            bFlag = true;
                        }

                        if (self_Value.oneMinValue > marketData.lowPrice)
                        {
                            self_Value.oneMinValue = marketData.lowPrice - 100;
                            bFlag = true;
                        }
                    }

                    // When drawMainPicMA is 0, main-chart indicators do not stretch pane 1's
                    // range, but the KLine check above has already run for this entry. DeletePress
                    // sets the flag to 0 when the KLine entry is deleted.
                    if (self_Value.drawMainPicMA == 0)
                        continue; //只显示均线，标记线除外
                    //先画标记
                    List<DrawParamter> listPar = onePicPart.pic_D_Param;
                    for (int j = 0; j < listPar.Count(); j++)
                    {
                        DrawParamter oneParamter = listPar[j];

                        // Horizontal reference lines (refLine) never affect the range.
                        if (oneParamter.par_Name == "refLine") //横向切割线，略过
                            continue;
                        // Only series stored as List<double> count; any other par_value type is
                        // ignored.
                        if (oneParamter.par_value is List<double>)
                        {
                            List<double> listPar2 = (List<double>)oneParamter.par_value;
                            List<double> oneMaxMinValue;
                            // Picks a two-value window. With picBeforeData 0 it takes the last two
                            // values, so a count of 10 gives GetRange(8,2). Otherwise it starts at
                            // picBeforeData, so picBeforeData 3 takes indices 3 and 4 and needs at
                            // least 5 values. Shorter lists are skipped before GetRange could
                            // throw.
                            if (self_Value.picBeforeData == 0)
                            {
                                int nIndex = listPar2.Count() - 2;
                                if (nIndex < 0)
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(nIndex, 2);
                            }
                            else
                            {
                                if (self_Value.picBeforeData + 2 > listPar2.Count())
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(self_Value.picBeforeData, 2);
                            }

                            // Only the window's second value, oneMaxMinValue[1], is compared
                            // against both bounds, and element 0 is not used. With picBeforeData 0
                            // this is the newest value of the series. No padding is added for
                            // indicators.
                            if (self_Value.oneMaxValue < oneMaxMinValue[1])
                            {
                                self_Value.oneMaxValue = oneMaxMinValue[1];
                                bFlag = true;
                            }


                            if (self_Value.oneMinValue > oneMaxMinValue[1])
                            {
                                self_Value.oneMinValue = oneMaxMinValue[1];
                                bFlag = true;
                            }
                        }
                    }
                }
            }


            // Pane 2 follows pane 1's indicator logic without padding and without the
            // drawMainPicMA check. A TradeVol entry only raises the max to the last bar's tradeVol
            // and never lowers the min.
            if (self_Value.drawPicPart >= 2)
            {
                List<PicPart> onePicPartLastContent =
                    self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 2);
                for (int i = 0; i < onePicPartLastContent.Count(); i++)
                {
                    PicPart onePicPart = onePicPartLastContent[i];
                    if (onePicPart.pic_Name == "TradeVol")
                    {
                        if (self_Value.calLastDataList == null)
                            continue;
                        MarketData marketData = self_Value.calLastDataList.Last();
                        if (self_Value.twoMaxValue < marketData.tradeVol)
                        {
                            self_Value.twoMaxValue = marketData.tradeVol;
                            bFlag = true;
                        }
                    }

                    //画标记
                    List<DrawParamter> listPar = onePicPart.pic_D_Param;
                    for (int j = 0; j < listPar.Count(); j++)
                    {
                        DrawParamter oneParamter = listPar[j];

                        if (oneParamter.par_Name == "refLine") //横向切割线，略过
                            continue;
                        // Panes 2 and 3 skip indicators when calDrawDataList is null, while panes
                        // 4 to 6 test calLastDataList at this point.
                        if (self_Value.calDrawDataList == null)
                            continue;
                        if (oneParamter.par_value != null && oneParamter.par_value is List<double>)
                        {
                            List<double> listPar2 = (List<double>)oneParamter.par_value;
                            List<double> oneMaxMinValue;
                            if (self_Value.picBeforeData == 0)
                            {
                                int nIndex = listPar2.Count() - 2;
                                if (nIndex < 0)
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(nIndex, 2);
                            }
                            else
                            {
                                if (self_Value.picBeforeData + 2 > listPar2.Count())
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(self_Value.picBeforeData, 2);
                            }
                            if (oneMaxMinValue[1] > self_Value.twoMaxValue)
                            {
                                self_Value.twoMaxValue = oneMaxMinValue[1];
                                bFlag = true;
                            }

                            if (oneMaxMinValue[1] < self_Value.twoMinValue)
                            {
                                self_Value.twoMinValue = oneMaxMinValue[1];
                                bFlag = true;
                            }
                        }
                    }
                }
            }

            // Pane 3 repeats pane 2's steps against the threeMaxValue and threeMinValue fields.
            if (self_Value.drawPicPart >= 3)
            {
                List<PicPart> onePicPartLastContent =
                    self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 3);
                for (int i = 0; i < onePicPartLastContent.Count(); i++)
                {
                    PicPart onePicPart = onePicPartLastContent[i];

                    if (onePicPart.pic_Name == "TradeVol")
                    {
                        if (self_Value.calLastDataList == null)
                            continue;
                        MarketData marketData = self_Value.calLastDataList.Last();
                        if (marketData.tradeVol > self_Value.threeMaxValue)
                        {
                            self_Value.threeMaxValue = marketData.tradeVol;
                            bFlag = true;
                        }
                    }

                    //画标记
                    List<DrawParamter> listPar = onePicPart.pic_D_Param;
                    for (int j = 0; j < listPar.Count(); j++)
                    {
                        DrawParamter oneParamter = listPar[j];

                        if (oneParamter.par_Name == "refLine") //横向切割线，略过
                            continue;
                        if (self_Value.calDrawDataList == null)
                            continue;
                        if (oneParamter.par_value is List<double>)
                        {
                            List<double> listPar2 = (List<double>)oneParamter.par_value;
                            List<double> oneMaxMinValue;
                            if (self_Value.picBeforeData == 0)
                            {
                                int nIndex = listPar2.Count() - 2;
                                if (nIndex < 0)
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(nIndex, 2);
                            }
                            else
                            {
                                if (self_Value.picBeforeData + 2 > listPar2.Count())
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(self_Value.picBeforeData, 2);
                            }
                            if (self_Value.threeMaxValue < oneMaxMinValue[1])
                            {
                                self_Value.threeMaxValue = oneMaxMinValue[1];
                                bFlag = true;
                            }

                            if (self_Value.threeMinValue > oneMaxMinValue[1])
                            {
                                self_Value.threeMinValue = oneMaxMinValue[1];
                                bFlag = true;
                            }
                        }
                    }
                }
            }

            // Pane 4 repeats the same steps against fourMaxValue and fourMinValue.
            if (self_Value.drawPicPart >= 4)
            {
                List<PicPart> onePicPartLastContent =
                    self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 4);
                for (int i = 0; i < onePicPartLastContent.Count(); i++)
                {
                    PicPart onePicPart = onePicPartLastContent[i];

                    if (onePicPart.pic_Name == "TradeVol")
                    {
                        if (self_Value.calLastDataList == null)
                            continue;
                        MarketData marketData = self_Value.calLastDataList.Last();
                        if (self_Value.fourMaxValue < marketData.tradeVol)
                        {
                            self_Value.fourMaxValue = marketData.tradeVol;
                            bFlag = true;
                        }
                    }

                    //画标记
                    List<DrawParamter> listPar = onePicPart.pic_D_Param;
                    for (int j = 0; j < listPar.Count(); j++)
                    {
                        DrawParamter oneParamter = listPar[j];

                        if (oneParamter.par_Name == "refLine") //横向切割线，略过
                            continue;
                        if (self_Value.calLastDataList == null)
                            continue;
                        if (oneParamter.par_value is List<double>)
                        {
                            List<double> listPar2 = (List<double>)oneParamter.par_value;
                            List<double> oneMaxMinValue;
                            if (self_Value.picBeforeData == 0)
                            {
                                int nIndex = listPar2.Count() - 2;
                                if (nIndex < 0)
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(nIndex, 2);
                            }
                            else
                            {
                                if (self_Value.picBeforeData + 2 > listPar2.Count())
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(self_Value.picBeforeData, 2);
                            }
                            if (self_Value.fourMaxValue < oneMaxMinValue[1])
                            {
                                self_Value.fourMaxValue = oneMaxMinValue[1];
                                bFlag = true;
                            }

                            if (self_Value.fourMinValue > oneMaxMinValue[1])
                            {
                                self_Value.fourMinValue = oneMaxMinValue[1];
                                bFlag = true;
                            }
                        }
                    }
                }
            }

            // Pane 5 repeats the same steps against fiveMaxValue and fiveMinValue.
            if (self_Value.drawPicPart >= 5)
            {
                List<PicPart> onePicPartLastContent =
                    self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 5);
                for (int i = 0; i < onePicPartLastContent.Count(); i++)
                {
                    PicPart onePicPart = onePicPartLastContent[i];

                    if (onePicPart.pic_Name == "TradeVol")
                    {
                        if (self_Value.calLastDataList == null)
                            continue;
                        MarketData marketData = self_Value.calLastDataList.Last();
                        if (self_Value.fiveMaxValue < marketData.tradeVol)
                        {
                            self_Value.fiveMaxValue = marketData.tradeVol;
                            bFlag = true;
                        }
                    }

                    //画标记
                    List<DrawParamter> listPar = onePicPart.pic_D_Param;
                    for (int j = 0; j < listPar.Count(); j++)
                    {
                        DrawParamter oneParamter = listPar[j];

                        if (oneParamter.par_Name == "refLine") //横向切割线，略过
                            continue;
                        if (self_Value.calLastDataList == null)
                            continue;
                        if (oneParamter.par_value is List<double>)
                        {
                            List<double> listPar2 = (List<double>)oneParamter.par_value;
                            List<double> oneMaxMinValue;
                            if (self_Value.picBeforeData == 0)
                            {
                                int nIndex = listPar2.Count() - 2;
                                if (nIndex < 0)
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(nIndex, 2);
                            }
                            else
                            {
                                if (self_Value.picBeforeData + 2 > listPar2.Count())
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(self_Value.picBeforeData, 2);
                            }
                            if (self_Value.fiveMaxValue < oneMaxMinValue[1])
                            {
                                self_Value.fiveMaxValue = oneMaxMinValue[1];
                                bFlag = true;
                            }

                            if (self_Value.fiveMinValue > oneMaxMinValue[1])
                            {
                                self_Value.fiveMinValue = oneMaxMinValue[1];
                                bFlag = true;
                            }
                        }
                    }
                }
            }

            // Pane 6 is the last pane handled; a drawPicPart above 6 adds no further panes here.
            if (self_Value.drawPicPart >= 6)
            {
                List<PicPart> onePicPartLastContent =
                    self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 6);
                for (int i = 0; i < onePicPartLastContent.Count(); i++)
                {
                    PicPart onePicPart = onePicPartLastContent[i];

                    if (onePicPart.pic_Name == "TradeVol")
                    {
                        if (self_Value.calLastDataList == null)
                            continue;
                        MarketData marketData = self_Value.calLastDataList.Last();
                        if (self_Value.sixMaxValue < marketData.tradeVol)
                        {
                            self_Value.sixMaxValue = marketData.tradeVol;
                            bFlag = true;
                        }
                    }

                    //画标记
                    List<DrawParamter> listPar = onePicPart.pic_D_Param;
                    for (int j = 0; j < listPar.Count(); j++)
                    {
                        DrawParamter oneParamter = listPar[j];

                        if (oneParamter.par_Name == "refLine") //横向切割线，略过
                            continue;
                        if (self_Value.calLastDataList == null)
                            continue;
                        if (oneParamter.par_value is List<double>)
                        {
                            List<double> listPar2 = (List<double>)oneParamter.par_value;
                            List<double> oneMaxMinValue;
                            if (self_Value.picBeforeData == 0)
                            {
                                int nIndex = listPar2.Count() - 2;
                                if (nIndex < 0)
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(nIndex, 2);
                            }
                            else
                            {
                                if (self_Value.picBeforeData + 2 > listPar2.Count())
                                    continue;
                                oneMaxMinValue = listPar2.GetRange(self_Value.picBeforeData, 2);
                            }

                            if (self_Value.sixMaxValue < oneMaxMinValue[1])
                            {
                                self_Value.sixMaxValue = oneMaxMinValue[1];
                                bFlag = true;
                            }

                            if (self_Value.sixMinValue > oneMaxMinValue[1])
                            {
                                self_Value.sixMinValue = oneMaxMinValue[1];
                                bFlag = true;
                            }
                        }
                    }
                }
            }

            // True if any bound of any handled pane moved during this call.
            return bFlag;
        }

        /// <summary>
        /// InvalidateVisual only marks each element for re-rendering on WPF's next layout pass;
        /// nothing is drawn synchronously here.
        /// </summary>
        public void RePaint()
        {
            picCanvas.InvalidateVisual();
            lastPicCanvas.InvalidateVisual();
            backImage.InvalidateVisual();
            selfFivePic.InvalidateVisual();
        }

        /// <summary>
        /// When selfFivePic is null, the new data is dropped rather than stored.
        /// </summary>
        public void ModifyFiveInfo(FiveMarketData data)
        {
            if (selfFivePic != null)
            {
                selfFivePic.MyMarketData = data;
            }
        }

        //外部远程调用刷新逐笔成交数据
        public void AddTradeData(string strTime, string strPrice, string strNum)
        {
            // Passes the three strings on to selfFivePic unchanged; no parsing or validation
            // happens here.
            selfFivePic.AddTradeData(strTime, strPrice, strNum);
        }

        /// <summary>
        /// Only the background element is invalidated; the chart canvases keep their current
        /// rendering.
        /// </summary>
        public void DrawBackIamge()
        {
            backImage.InvalidateVisual();
        }
      
        /// <summary>
        /// Deletes at most one selected item from each stage, in this order: a self-drawn picture
        /// from selfDrawPicList; otherwise an indicator entry, followed in that same branch by an
        /// overlaid K-line. With noticeFlag true, each deletion first asks with a Yes/No box, and
        /// No ends the whole call. With false, everything is removed without asking.
        /// </summary>
        void DeletePress(bool noticeFlag = true)
        {
            int deleteFlag = -1;
            // The loop stops at the first selected drawing, so other selected drawings stay.
            for (int i = 0; i < self_Value.selfDrawPicList.Count(); i++)
            {
                if (self_Value.selfDrawPicList[i].getSelected())
                {
                    if (noticeFlag)
                    {
                        MessageBoxResult mb = MessageBox.Show(MsgContent2, MsgTitle1, MessageBoxButton.YesNo);
                        if (mb == MessageBoxResult.No)
                            return;
                        deleteFlag = i;
                        break;
                    }
                    else
                    {
                        deleteFlag = i;
                        break;
                    }

                }
            }
            if (deleteFlag != -1)
            {
                if (self_Value.selfDrawPicList[deleteFlag].getSelected())
                {
                    // Removing a drawing repaints only mouseCanvas. The indicator lists, pane ids
                    // and overlay state are left alone.
                    self_Value.selfDrawPicList.RemoveAt(deleteFlag);
                    mouseCanvas.InvalidateVisual();
                }
            }
            else
            {
                // Reached only when no self-drawn picture was selected.
                deleteFlag = -1;
                for (int i = 0; i < self_Value.picPartDrawContent.Count(); i++)
                {
                    if (self_Value.picPartDrawContent[i].pic_Selected)
                    {
                        if (noticeFlag)
                        {
                            MessageBoxResult mb = MessageBox.Show(MsgContent2, MsgTitle1, MessageBoxButton.YesNo);
                            if (mb == MessageBoxResult.No)
                                return;
                            deleteFlag = i;
                            break;
                        }
                        else
                        {
                            deleteFlag = i;
                            break;
                        }
                    }
                }
                if (deleteFlag != -1)
                {
                    // okFlag stays 0 unless a non-KLine entry is removed. It then holds the
                    // removed entry's pane id and drives the renumbering below.
                    int okFlag = 0;
                    if (self_Value.picPartDrawContent[deleteFlag].pic_Selected)
                    {
                        // The KLine entry is never removed. Deleting it only sets drawMainPicMA to
                        // 0, which hides main-chart indicators from CalLastValueAndMaxMin, while
                        // the entry stays in both lists.
                        if (self_Value.picPartDrawContent[deleteFlag].pic_Name == "KLine")
                        {
                            self_Value.drawMainPicMA = 0;
                        }
                        else
                        {
                            okFlag = self_Value.picPartDrawContent[deleteFlag].pic_Id;
                            self_Value.picPartDrawContent.RemoveAt(deleteFlag);
                            // Both lists are removed at the same index, so picPartDrawContent and
                            // lastPicPartDrawContent must stay index-aligned, with matching order
                            // and length.
                            self_Value.lastPicPartDrawContent.RemoveAt(deleteFlag);
                            // Removing an entry from pane 1 keeps drawPicPart and every pane id.
                            // It repaints and returns early, skipping SaveInitDraw and the overlay
                            // check.
                            if (okFlag == 1)
                            {
                                lastPicCanvas.InvalidateVisual();
                                picCanvas.InvalidateVisual();
                                backImage.InvalidateVisual();
                                return;
                            }
                            else
                                self_Value.drawPicPart--;
                        }
                    }

                    // Closes the gap in pane ids. With panes 1 to 4 and pane 2's entry deleted,
                    // okFlag starts at 2: the entry with id 3 becomes 2 and okFlag becomes 3, then
                    // the entry with id 4 becomes 3. Ids are handed out in list order, one per
                    // entry with a larger id, and both lists get the same value.
                    for (int i = 0; i < self_Value.picPartDrawContent.Count(); i++)
                    {
                        if (okFlag != 0)
                        {
                            if (self_Value.picPartDrawContent[i].pic_Id > okFlag)
                            {
                                self_Value.picPartDrawContent[i].pic_Id = okFlag;
                                self_Value.lastPicPartDrawContent[i].pic_Id = okFlag;
                                okFlag++;
                            }
                        }
                    }

                    // SaveInitDraw runs after any confirmed indicator deletion, including the
                    // KLine case where no entry was removed.
                    if (deleteFlag != -1)
                    {
                        SaveInitDraw();
                    }
                }

                // Runs after the indicator step in the same call, so with noticeFlag true two
                // confirmations can appear in a row. It applies only when a K-line is selected
                // with selectKLineType 1. It raises uInfoEvent with code "7" before resetting the
                // overlay flags and clearing both append lists.
                if (self_Value.selectedKLinePic && self_Value.selectKLineType == 1)
                {
                    if (noticeFlag)
                    {
                        MessageBoxResult mb = MessageBox.Show("确认要删除叠加商品合约？", "提示", MessageBoxButton.YesNo);
                        if (mb == MessageBoxResult.No)
                            return;
                        // The event is raised only when a handler is attached; the overlay state
                        // is reset either way.
                        if (uInfoEvent != null)
                            uInfoEvent(this, new UserControlInfoEvent("7"));
                        self_Value.selectedKLinePic = false;
                        self_Value.selectKLineType = 0;
                        self_Value.drawAppend = false;
                        self_Value.drawAppendDataList.Clear();
                        self_Value.appendDrawKLinePicList.Clear();
                    }
                    else
                    {
                        // Same reset as the confirmed path, without the prompt.
                        if (uInfoEvent != null)
                            uInfoEvent(this, new UserControlInfoEvent("7"));
                        self_Value.selectedKLinePic = false;
                        self_Value.selectKLineType = 0;
                        self_Value.drawAppend = false;
                        self_Value.drawAppendDataList.Clear();
                        self_Value.appendDrawKLinePicList.Clear();
                    }

                }
                //使用重绘代替，可能存在问题，因为在移动图形时，也调用了mouseMove事件
                lastPicCanvas.InvalidateVisual();
                // These redraws run whether or not anything was removed in this branch.
                // mouseCanvas is not invalidated here, unlike the self-drawn picture path.
                picCanvas.InvalidateVisual();
                backImage.InvalidateVisual();
            }
        }
    }
}
