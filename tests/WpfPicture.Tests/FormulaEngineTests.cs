using System;
using System.Collections.Generic;
using System.Linq;
using CommonFunction;
using Xunit;

namespace WpfPicture.Tests
{
    public class FormulaEngineTests
    {
        static readonly double[] Closes = { 10, 12, 11, 13, 15, 14 };

        static List<MarketData> Bars()
        {
            return Closes.Select((c, i) => new MarketData
            {
                dateTime = "2024010" + (i + 1) + " 09:00:00",
                openPrice = c - 1,
                highPrice = c + 1,
                lowPrice = c - 2,
                closePrice = c,
                tradeVol = 100 * (i + 1),
                holdVol = 1000,
            }).ToList();
        }

        static ZDMarketExpression Engine(List<Paramter> pars = null, List<DrawParamter> lines = null)
        {
            return new ZDMarketExpression { ParList = pars ?? new List<Paramter>(), DrawParList = lines ?? new List<DrawParamter>() };
        }

        static double[] Calc(string formula)
        {
            return Engine().CalExpression(Bars(), formula).Select(v => Math.Round(v, 4)).ToArray();
        }

        [Fact]
        public void CalExpression_evaluates_a_formula_over_the_bars()
        {
            Assert.Equal(Closes, Calc("CLOSE"));
            Assert.Equal(new[] { 9.5, 11.5, 10.5, 12.5, 14.5, 13.5 }, Calc("(h+l)/2"));
            Assert.Equal(new[] { 9.0, 11, 10, 12, 14, 13 }, Calc("c-1"));
            Assert.Equal(new[] { double.NaN, double.NaN, 11, 12, 13, 14 }, Calc("MA(C,3)"));
            Assert.Equal(new[] { 10, 11, 11, 12, 13.5, 13.75 }, Calc("ema(c,3)"));
            Assert.Equal(new[] { double.NaN, double.NaN, double.NaN, 14, 16, 16 }, Calc("hhv(h,3)"));
            Assert.Equal(new[] { double.NaN, double.NaN, double.NaN, 13, 15, 15 }, Calc("hhv(c*1,3)"));
            Assert.Equal(new[] { double.NaN, double.NaN, double.NaN, 9, 9, 11 }, Calc("llv(l,3)"));
            Assert.Equal(new[] { 10.0, 22, 23, 24, 28, 29 }, Calc("sum(c*1,2)"));
            Assert.Equal(new[] { 0.0, 0, 0, 1, 1, 1 }, Calc("c>12"));
            Assert.Equal(new[] { double.NaN, double.NaN, 0, 1, 2, 3 }, Calc("count(c>12,3)"));
            Assert.Equal(new[] { 5.0, 5, 5, 5, 5, 5 }, Calc("if(c>o,5,0)"));
            Assert.Equal(new[] { double.NaN, double.NaN, 1, 1, 2, 1 }, Calc("std(c*1,3)"));
            // Equal priorities group left to right; '^' still binds tighter than '/'.
            Assert.Equal(new[] { 8.0, 10, 9, 11, 13, 12 }, Calc("c-1-1"));
            Assert.Equal(new[] { 2.5, 3, 2.75, 3.25, 3.75, 3.5 }, Calc("c/2^2"));
            Assert.Equal(new[] { 190.0, 276, 231, 325, 435, 378 }, Calc("c*(h+l)"));
            // A comparison takes the whole arithmetic on each side.
            Assert.Equal(new[] { 1.0 }, Calc("3>2"));
            Assert.Equal(new[] { 1.0, 1, 1, 1, 1, 1 }, Calc("c-o>0"));
            Assert.Equal(new[] { 1.0, 1, 1, 1, 1, 1 }, Calc("c>o+0.5"));
            // An argument after a price name is evaluated; datacount counts the bars; acot is the inverse cotangent.
            Assert.Equal(new[] { 10.0, 12, 10, 12, 11, 13 }, Calc("ref(c,1+1)"));
            Assert.Equal(new[] { 6.0 }, Calc("datacount(c)"));
            Assert.Equal(new[] { 1.5708 }, Calc("acot(0)"));
        }

        [Fact]
        public void CalAllExpression_evaluates_parameters_then_lines_in_order()
        {
            var pars = new List<Paramter>
            {
                new Paramter { par_Name = "N", par_Type = "1", par_Value = "3" },
                new Paramter { par_Name = "MID", par_Type = "2", par_CalStr = "MA(CLOSE,N)" },
            };
            var lines = new List<DrawParamter>
            {
                new DrawParamter { par_Name = "DIF", par_CalStr = "CLOSE-MID" },
                new DrawParamter { par_Name = "UP", par_CalStr = "MID+DIF*2" },
                new DrawParamter { par_Name = "STOP", par_CalStr = "SAR(4,2,20)" },
            };
            Assert.True(Engine(pars, lines).CalAllExpression(Bars()));
            Assert.Equal(new[] { double.NaN, double.NaN, 11, 12, 13, 14 }, (List<double>)pars[1].par_Value);
            Assert.Equal(new[] { double.NaN, double.NaN, 0, 1, 2, 0 }, (List<double>)lines[0].par_value);
            Assert.Equal(new[] { double.NaN, double.NaN, 11, 14, 17, 14 }, (List<double>)lines[1].par_value);
            // A condition that is a scalar parameter picks one branch for every bar.
            var flag = new List<Paramter> { new Paramter { par_Name = "FLAG", par_Type = "1", par_Value = "1" } };
            Assert.Equal(new[] { 5.0 }, Engine(flag).CalExpression(Bars(), "if(flag,5,0)"));
            // SAR leaves the first N bars (the largest type "1" parameter) empty.
            var sar = (List<double>)lines[2].par_value;
            Assert.Equal(Closes.Length, sar.Count);
            Assert.True(sar.Take(3).All(double.IsNaN));
            Assert.False(sar.Skip(3).Any(double.IsNaN));
        }

        [Fact]
        public void Sar_follows_the_short_side_and_reverses_to_the_period_extreme()
        {
            // open, high, low, close; bar 3 falls, so SAR starts short at the highest high of bars 0-3.
            double[][] ohlc =
            {
                new[] { 10, 11, 9, 10.0 }, new[] { 10, 12, 9, 11.0 }, new[] { 11, 12, 10, 11.0 },
                new[] { 11, 11, 8, 9.0 }, new[] { 9, 10, 7, 8.0 }, new[] { 8, 9, 6, 7.0 },
                new[] { 7, 13, 6.5, 12.5 }, new[] { 12, 14, 12, 13.0 }, new[] { 13, 13.5, 5, 5.5 },
            };
            var bars = ohlc.Select(b => new MarketData { openPrice = b[0], highPrice = b[1], lowPrice = b[2], closePrice = b[3] }).ToList();
            var engine = Engine(new List<Paramter> { new Paramter { par_Name = "N", par_Type = "1", par_Value = "3" } });
            // Short: pulled toward the last low, faster on a new low; the turn to long starts at
            // the lowest low of the period and the turn back to short at the highest high.
            Assert.Equal(new[] { double.NaN, double.NaN, double.NaN, 12, 11.92, 11.7232, 6, 6.14, 14 },
                engine.CalExpression(bars, "SAR(4,2,20)").Select(v => Math.Round(v, 4)));
        }

        [Fact]
        public void Bad_formulas()
        {
            // An unknown name or function fails with the engine's generic error.
            Assert.Equal("表达式错误", Assert.Throws<Exception>(() => Calc("zzz")).Message);
            Assert.Equal("表达式错误", Assert.Throws<Exception>(() => Calc("foo(c)")).Message);
            // A function without its closing bracket is not a call: its last token is left as the result.
            Assert.Equal(new[] { 3.0 }, Calc("ma(c,3"));
        }
    }
}
