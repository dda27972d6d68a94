/*
 * Computes stock-formula style indicators and element-wise math over numeric series held as
 * List<double>, where position i of each input is read together with position i of the others.
 * Most windowed functions (moving averages, highs and lows, deviations, counts) keep the input
 * length and fill positions without a full window with NaN, and most functions that combine two
 * lists stop at the shorter one. Results are meant to be chained: CallIsSTD is built from CalMA,
 * the IF and AND/OR helpers treat exactly 1 as true so they can consume the 1/0 series from
 * CalIsUp and CalIsDown, and CallSAR works directly on MarketData bars. Most functions return a
 * new list, but CalArrayMult and CalArrayDiv rewrite their input and CalBackValue can hand it back
 * unchanged. WriteCalReultToFile appends a finished series to a text file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace CommonFunction
{
    /// <summary>
    /// Has no fields and every member is static, so calls share no state and can be made in any
    /// order; only the lists passed between them carry data from one step to the next.
    /// </summary>
    public class MarketFunctions
    {
        /// <summary>
        /// MA天数
        /// 求取数据list的D天均值，并返回该组均值列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public static List<double> CalMA(List<double> list, int days)
        {
            List<double> mList = new List<double>();
            // An empty list leaves maxCount at -1, so the loop is skipped and an empty list is
            // returned.
            int maxCount = list.Count() - 1;
            double dVal = 0;

            for (int i = 0; i <= maxCount; i++)
            {
                dVal = 0;

                // A full window needs days values ending at i, so indexes 0 through days-2 get
                // NaN. Example: list [1,2,3,4] with days 3 gives [NaN, NaN, 2, 3], where 2 =
                // (3+2+1)/3. A NaN anywhere inside a window makes that average NaN.
                if (i >= (days - 1))
                {
                    for (int j = 0; j < days; j++)
                    {
                        dVal = dVal + list[i - j];
                    }
                    dVal = dVal / days;
                    mList.Add(dVal);
                }
                else
                {
                    mList.Add(double.NaN);
                }
            }

            return mList;
        }


        /// <summary>
        /// SMA 天数 权值
        /// Y=(X*M+Y'*(N- M ))/N 
        /// 求取数据list的前D天的SMA，并返回该组SMA列表 
        /// </summary>
        /// <param name="list"></param>
        /// <param name="days"></param>
        /// <param name="smaValue"></param>
        /// <returns></returns>
        public static List<double> CalSMA(List<double> list, int days, int smaValue)
        {
            //最终保存过程结果的List
            List<double> mList = new List<double>();
            int maxCount = list.Count() - 1;
            double dVal = 0;
            // Status drives the recursion: 1 means the previous position was NaN or index 0, so
            // the next real value seeds the series as-is; 2 means a previous output exists to
            // blend with. It starts at 0, but index 0 always sets it to 1 before any blend can
            // happen.
            int Status = 0;

            for (int i = 0; i <= maxCount; i++)
            {
                // Index 0 is always NaN even when list[0] is a number, and any NaN input resets
                // Status to 1, so the first real value after a gap restarts the series from that
                // raw value.
                if (double.IsNaN(list[i]) || i == 0)
                {
                    mList.Add(double.NaN);
                    Status = 1;
                }
                else
                {
                    if (Status == 1)
                    {
                        mList.Add(list[i]);
                        Status = 2;
                    }
                    else if (Status == 2)
                    {
                        //获取当前该位置的计算值
                        dVal = (list[i] * smaValue + mList[i - 1] * (days - smaValue)) / days;
                        mList.Add(dVal);
                    }
                }
            }

            return mList;
        }

        /// <summary>
        /// REF 天数
        /// 返回与原序列等长的List
        /// 将序列向后移动dayS，前dayS个元素保持原值
        /// </summary>
        /// <param name="list"></param>
        /// <param name="dayS"></param>
        /// <returns></returns>
        public static List<double> CalREF(List<double> list, int dayS)
        {
            List<double> mList = new List<double>();
            for (int i = 0; i < list.Count(); i++)
            {
                // The first dayS positions copy the input instead of becoming NaN, so the result
                // keeps the input length. Example: [5,6,7,8] with dayS 2 gives [5,6,5,6]. dayS 0
                // returns an element-by-element copy; a negative dayS reads ahead and throws once
                // i - dayS passes the end.
                if (i < dayS)
                {
                    mList.Add(list[i]);
                }
                else
                {
                    mList.Add(list[i - dayS]);
                }
            }
            return mList;
        }

        /// <summary>
        /// 调用该函数以固定的值进行返回
        /// </summary>
        /// <param name="list"></param>
        /// <param name="curDay"></param>
        /// <param name="dayS"></param>
        /// <returns></returns>
        public static double CalREFX(List<double> list, int curDay, int dayS)
        {
            // Reads a single element at curDay + dayS, counting forward from curDay; an index
            // outside the list throws ArgumentOutOfRangeException.
            return list[curDay + dayS];
        }

        /// <summary>
        /// MAX
        /// 比较两个数的大小，返回较大的数
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static double CalMax(double d1, double d2)
        {
            // If either value is NaN the comparison is false and d2 is returned; ties also return
            // d2.
            if (d1 > d2)
            {
                return d1;
            }
            else
            {
                return d2;
            }
        }

        /// <summary>
        /// MAX
        /// 一组数与一个数比较，返回较大值组成的序列
        /// </summary>
        /// <param name="list"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public static List<double> CalMax(List<double> list, double d)
        {
            List<double> mList = new List<double>();
            //返回一个大的List
            foreach (double item in list)
            {
                // A NaN item fails the comparison and is replaced by d; the output always has the
                // input's length.
                if (item > d)
                {
                    mList.Add(item);
                }
                else
                {
                    mList.Add(d);
                }
            }
            return mList;
        }

        /// <summary>
        /// MAX
        /// 比较两个序列内数的大小，返回较大的那个数作为新的数据存入另一个集合
        /// </summary>
        /// <param name="list"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<double> CalMax(List<double> list, List<double> list2)
        {
            List<double> mList = new List<double>();

            // The result stops at the shorter input, so surplus elements of the longer list are
            // dropped.
            int count = list.Count();
            if (count > list2.Count())
            {
                count = list2.Count();
            }


            for (int i = 0; i < count; i++)
            {
                // A NaN on either side makes the test false, so list2[i] is taken.
                if (list[i] > list2[i])
                {
                    mList.Add(list[i]);
                }
                else
                {
                    mList.Add(list2[i]);
                }
            }
            return mList;
        }

        /// <summary>
        /// MIN
        /// 求两个数的最小值
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static double CalMin(double d1, double d2)
        {
            // When either value is NaN the test is false and d1 is returned; ties also return d1.
            if (d1 > d2)
            {
                return d2;
            }
            else
            {
                return d1;
            }
        }

        /// <summary>
        /// MIN
        /// 求一组数与一个数的MIN
        /// </summary>
        /// <param name="list"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static List<double> CalMin(List<double> list, double d2)
        {
            List<double> mList = new List<double>();

            foreach (double d in list)
            {
                // A NaN element fails the test and stays NaN in the output, which keeps the
                // input's length.
                if (d > d2)
                {
                    mList.Add(d2);
                }
                else
                {
                    mList.Add(d);
                }
            }

            return mList;
        }

        /// <summary>
        /// MIN
        /// 求两组数的MIN
        /// </summary>
        /// <param name="list"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<double> CalMin(List<double> list, List<double> list2)
        {
            List<double> mList = new List<double>();

            // Length is the shorter of the two inputs, as in the two-list CalMax.
            int count = list.Count();
            if (count > list2.Count())
            {
                count = list2.Count();
            }

            for (int i = 0; i < count; i++)
            {
                // When list2[i] is NaN the test fails and list[i] is kept; when list[i] is NaN it
                // is kept as NaN too.
                if (list[i] > list2[i])
                {
                    mList.Add(list2[i]);
                }
                else
                {
                    mList.Add(list[i]);
                }
            }

            return mList;
        }

        /// <summary>
        /// SUM天数
        /// 求和
        /// </summary>
        /// <param name="list"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public static List<double> CalSum(List<double> list, int days)
        {
            double dTemp = 0;
            List<double> mList = new List<double>();
            for (int i = 0; i < list.Count(); i++)
            {
                dTemp = 0;

                // Positions before a full window sum everything from index 0, so the head holds
                // running totals instead of NaN. Example: [1,2,3,4] with days 2 gives [1, 3, 5,
                // 7].
                if (i < days)
                {
                    for (int j = 0; j <= i; j++)
                    {
                        dTemp += list[j];
                    }

                    mList.Add(dTemp);
                }
                else
                {
                    // Sums the days values ending at i, walking backwards from i. With days 0
                    // neither branch adds anything, so every output is 0.
                    for (int k = i; k > (i - days); k--)
                    {
                        dTemp = dTemp + list[k];
                    }
                    mList.Add(dTemp);
                }
            }
            return mList;
        }

        /// <summary>
        /// 求指数平滑移动平均
        /// </summary>
        /// <param name="list"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public static List<double> CalEMA(List<double> list, int days)
        {
            int count = list.Count();

            List<double> mList = new List<double>();

            // The seed is the first non-NaN value, so leading NaNs don't poison the recursion; if
            // every value is NaN the seed stays NaN. An empty list throws here because list[0] is
            // read before any count check.
            double dS = list[0];
            if (double.IsNaN(dS))
            {
                for (int i = 0; i < count; i++)
                {
                    if (!double.IsNaN(list[i]))
                    {
                        dS = list[i];
                        break;
                    }
                }
            }

            // Smoothing rate 2/(N+1); days 3 gives 0.5 and days 9 gives 0.2. The 2.0 literal keeps
            // the division in floating point.
            double dRate = 2.0 / (days + 1);

            for (int k = 0; k < count; k++)
            {
                // Position 0 blends the seed with itself, so it equals the seed when list[0] is a
                // number. Example with days 3: [10, 20] gives 10, then 20*0.5 + 10*0.5 = 15.
                double value = list[k] * dRate + dS * (1 - dRate);
                mList.Add(value);
                // A NaN input yields a NaN output, but the carried value keeps the last real
                // output, so the series resumes from there after a gap.
                if (!double.IsNaN(mList.Last()))
                    dS = mList.Last();
            }
            return mList;
        }

        /// <summary>
        /// AND OR关系
        /// </summary>
        /// <param name="exp"></param>
        /// <returns></returns>
        public static bool CalAndOr(double d1, string exp, double d2)
        {
            // The operator is matched by exact string; any other text, including different casing
            // or spacing, falls through and returns false.
            if (exp == ">")
            {
                if (d1 > d2)
                    return true;
                else
                    return false;
            }
            else if (exp == ">=")
            {
                if (d1 >= d2)
                    return true;
                else
                    return false;
            }
            else if (exp == "<")
            {
                if (d1 < d2)
                    return true;
                else
                    return false;
            }
            else if (exp == "<=")
            {
                if (d1 <= d2)
                    return true;
                else
                    return false;
            }
            else if (exp == "==")
            {
                if (d1 == d2)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (exp == "and")
            {
                // For 'and' and 'or' only an exact 1 counts as true, matching the 1/0 series
                // produced by CalIsUp and CalIsDown and tested by CalIF; 2 or NaN count as false.
                if (d1 == 1 && d2 == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (exp == "or")
            {
                if (d1 == 1 || d2 == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// 对包含逻辑的返回1和0进行False和true的and和or操作
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="exp"></param>
        /// <param name="b2"></param>
        /// <returns></returns>
        public static bool CalAndOr(bool b1, string exp, bool b2)
        {
            // Anything other than 'and', null included, is treated as 'or'.
            if (exp == "and")
            {
                return b1 && b2;
            }
            else
            {
                return b1 || b2;
            }
        }

        /// <summary>
        /// IF
        ///当满足一个序列数值为TRUE时，返回1，否则返回0，和另一个序列对应相乘得到的新数序列存入新的集合返回。
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<double> CalIF(List<double> list1, List<double> list2, double d)
        {
            List<double> mList = new List<double>();

            // Length is the shorter of list1 and list2; d has no list to limit it.
            int count = list1.Count();
            if (count > list2.Count())
            {
                count = list2.Count();
            }

            for (int i = 0; i < count; i++)
            {
                // Only a value exactly equal to 1 selects list2[i]; 0, NaN or any other number
                // selects d. Example: list1 [1,0], list2 [5,6], d 0 gives [5, 0].
                if (list1[i] == 1)
                {
                    mList.Add(list2[i]);
                }
                else
                {
                    mList.Add(d);
                }
            }
            return mList;
        }

        /// <summary>
        /// 带人两个list
        /// 当满足一个序列数值为TRUE时，返回1，否则返回0，和另一个序列对应相乘得到的新数序列存入新的集合返回。
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="list3"></param>
        /// <returns></returns>
        public static List<double> CalIF(List<double> list1, List<double> list2, List<double> list3)
        {
            List<double> mList = new List<double>();
            // The result is trimmed to the shortest of the three lists.
            int count = list1.Count();
            if (count > list2.Count())
            {
                count = list2.Count();
            }
            if (count > list3.Count())
            {
                count = list3.Count();
            }


            for (int i = 0; i < count; i++)
            {
                // Example: list1 [1,0,NaN], list2 [5,6,7], list3 [8,9,10] gives [5,9,10]; NaN
                // fails the test and takes the list3 value.
                if (list1[i] == 1)
                {
                    mList.Add(list2[i]);
                }
                else
                {
                    mList.Add(list3[i]);
                }
            }
            return mList;
        }

        /// <summary>
        /// if
        /// CalIF(MinValue*MinValue + MaxValue*MaxValue<0, sqrt(sqrt(0x7fffffffffffffff)), 0) 
        /// list1为条件，为0时取list2的值，否则取d
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="d"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<double> CalIF(List<double> list1, double d, List<double> list2)
        {
            List<double> mList = new List<double>();
            int count = list1.Count();
            if (count > list2.Count())
            {
                count = list2.Count();
            }

            for (int i = 0; i < count; i++)
            {
                // The condition sense is the reverse of the other overloads: 0 selects list2[i]
                // and anything else, NaN included, selects d. Example: list1 [0,1], d 9, list2
                // [4,5] gives [4, 9].
                if (list1[i] == 0)
                {
                    mList.Add(list2[i]);
                }
                else
                {
                    mList.Add(d);
                }
            }
            return mList;
        }

        /// <summary>
        /// Scalar form of the flag test: exactly 1 picks d1, any other value including NaN picks
        /// d2.
        /// </summary>
        public static double CalIF(double d, double d1, double d2)
        {
            if (d == 1)
            {
                return d1;
            }
            else
            {
                return d2;
            }
        }

        /// <summary>
        /// if
        /// CalIF(MinValue*MinValue + MaxValue*MaxValue<0, sqrt(sqrt(0x7fffffffffffffff)), 0) 
        /// list1为条件，如果满足条件则值为带人的值d1，否则为d2
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static List<double> CalIF(List<double> list1, double d1, double d2)
        {
            List<double> mList = new List<double>();
            int count = list1.Count();
            // Unlike the overloads that take two lists, the output length always equals list1's;
            // exactly 1 maps to d1 and everything else to d2.
            for (int i = 0; i < count; i++)
            {
                if (list1[i] == 1)
                    mList.Add(d1);
                else
                    mList.Add(d2);
            }

            return mList;
        }


        /// <summary>
        /// ARRSUB1
        /// 数组的相应项的减法
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        public static List<double> CalArraySub(List<double> list1, List<double> list2)
        {
            int count = 0;
            // Length is the shorter input; each output is list1 minus list2 at the same position,
            // NaN on either side giving NaN.
            if (list1.Count() > list2.Count())
                count = list2.Count();
            else
                count = list1.Count();

            List<double> mList = new List<double>();
            for (int i = 0; i < count; i++)
            {
                double dInfo = list1[i] - list2[i];
                mList.Add(dInfo);
            }
            return mList;
        }

        /// <summary>
        /// 数组的相应项的加法
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<double> CalArraySum(List<double> list1, List<double> list2)
        {
            int count = 0;
            // Same trimming as CalArraySub; NaN in either input gives NaN at that position.
            if (list1.Count() > list2.Count())
                count = list2.Count();
            else
                count = list1.Count();

            List<double> mList = new List<double>();
            for (int i = 0; i < count; i++)
            {
                double dInfo = list1[i] + list2[i];
                mList.Add(dInfo);
            }
            return mList;
        }

        /// <summary>
        /// *
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static List<double> CalArrayMult(List<double> list1, int count)
        {
            // Scales in place: the caller's list is changed and the same instance is returned, so
            // any other holder of that list sees the new values.
            for (int i = 0; i < list1.Count(); i++)
            {
                list1[i] = list1[i] * count;
            }

            return list1;
        }

        /// <summary>
        /// /
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static List<double> CalArrayDiv(List<double> list1, int count)
        {
            for (int i = 0; i < list1.Count(); i++)
            {
                // Divides in place like CalArrayMult. count is an int but the division is
                // floating-point, so count 0 gives plus or minus Infinity or NaN instead of
                // throwing.
                list1[i] = list1[i] / count;
            }
            return list1;
        }

        /// <summary>
        /// DATACOUNT
        /// 返回市场数据记录长度
        /// </summary>
        /// <returns></returns>
        public static List<double> CalDATACOUNT(List<MarketData> list)
        {
            List<double> mList = new List<double>();
            // Returns a one-element list holding the record count, so it can go wherever a series
            // is expected; an empty input yields [0].
            mList.Add(list.Count());
            return mList;
        }

        public static double CalABS(double d1)
        {
            return Math.Abs(d1);
        }

        public static List<double> CalABS(List<double> d1)
        {
            // Maps every element including NaN; these early list overloads (ABS, Ceil, Floor,
            // Fracpart, Int) transform every value, with no pass-through case.
            List<double> mList = new List<double>();
            foreach (double d2 in d1)
            {
                double d3 = Math.Abs(d2);
                mList.Add(d3);
            }
            return mList;
        }

        public static double CalCeil(double d)
        {
            // Math.Ceiling rounds toward positive infinity: 2.1 gives 3 and -2.5 gives -2.
            return Math.Ceiling(d);
        }

        public static List<double> CalCeil(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                double d1 = Math.Ceiling(d);
                mList.Add(d1);
            }
            return mList;
        }

        public static double CalFloor(double d)
        {
            // Math.Floor rounds toward negative infinity: 2.9 gives 2 and -2.5 gives -3.
            return Math.Floor(d);
        }

        public static List<double> CalFloor(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                double d1 = Math.Floor(d);
                mList.Add(d1);
            }
            return mList;
        }

        public static double CalFracpart(double d)
        {
            // The fraction is taken from the text form of d: everything from the first '.' is
            // parsed back as a number, so 3.25 becomes ".25" and returns 0.25, while 7 has no '.'
            // and returns 0.
            string temp = d.ToString();
            int i = temp.IndexOf('.');
            if (i != -1)
            {
                string temp1 = temp.Substring(i);
                // If the parse fails, TryParse sets d to 0 and that 0 is returned.
                double.TryParse(temp1, out d);
                return d;
            }
            return 0;
        }

        public static List<double> CalFracpart(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                string temp = d.ToString();
                int i = temp.IndexOf('.');
                if (i != -1)
                {
                    string temp1 = temp.Substring(i);
                    double d1;
                    // Same text-based split as the scalar version; a failed parse leaves d1 at 0,
                    // which is added.
                    double.TryParse(temp1, out d1);
                    mList.Add(d1);
                }
                else
                {
                    mList.Add(0);
                }
            }
            return mList;
        }

        public static double CalInt(double d)
        {
            // The cast truncates toward zero: 2.7 gives 2 and -2.7 gives -2.
            return ((int)d);
        }

        public static List<double> CalInt(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                int i = (int)d;
                mList.Add(i);
            }
            return mList;
        }

        public static double CalMod(double d1, double d2)
        {
            // The C# remainder keeps the sign of d1: -7 % 3 is -1 and 7 % -3 is 1; d2 0 gives NaN
            // rather than an exception.
            double d = d1 % d2;
            return d;
        }

        public static List<double> CalMod(List<double> l, double d2)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                // Elements equal to -1976 are copied through unchanged; the same check recurs in
                // each element-wise list function below, which keep that exact value instead of
                // transforming it.
                if (d != -1976)
                {
                    double d1 = d % d2;
                    mList.Add(d1);
                }
                else
                {
                    mList.Add(-1976);
                }
            }
            return mList;
        }

        public static double CalReverse(double d)
        {
            return -d;
        }

        public static List<double> CalReverse(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                // The check keeps -1976 as it is instead of turning it into 1976.
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    mList.Add(-d);
                }
            }
            return mList;
        }

        public static double CalSgn(double d)
        {
            // NaN fails both tests and returns 0.
            if (d > 0)
            {
                return 1;
            }
            else if (d < 0)
            {
                return -1;
            }
            else
                return 0;
        }

        public static List<double> CalSgn(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                // The -1976 check comes first; without it that element would become -1.
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else if (d > 0)
                {
                    mList.Add(1);
                }
                else if (d < 0)
                {
                    mList.Add(-1);
                }
                else
                {
                    mList.Add(0);
                }
            }
            return mList;
        }

        public static double CalSqrt(double d)
        {
            // Math.Sqrt returns NaN for negative inputs.
            return Math.Sqrt(d);
        }

        public static List<double> CalSqrt(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                // Negative elements other than -1976 come out NaN.
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    mList.Add(Math.Sqrt(d));
                }
            }
            return mList;
        }

        public static double CalPow(double d1, double d2)
        {
            // Math.Pow(d1, d2): Pow(2, 3) is 8 and Pow(4, 0.5) is 2; a negative base with a
            // fractional exponent gives NaN.
            return Math.Pow(d1, d2);
        }

        public static List<double> CalPow(List<double> l, double d2)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Pow(d, d2);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalExp(double d)
        {
            // e raised to d; very large inputs overflow to +Infinity.
            return Math.Exp(d);
        }

        public static List<double> CalExp(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Exp(d);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalTrunc(double d)
        {
            // Drops the fraction toward zero like CalInt, but the result stays a double, so no int
            // conversion limits its range.
            return Math.Truncate(d);
        }

        public static List<double> CalTrunc(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Truncate(d);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalASin(double d)
        {
            // Inputs outside [-1, 1] give NaN; the result is in radians.
            return Math.Asin(d);
        }

        public static List<double> CalASin(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Asin(d);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalACos(double d)
        {
            // Inputs outside [-1, 1] give NaN; the result is in radians within [0, π].
            return Math.Acos(d);
        }

        public static List<double> CalACos(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Acos(d);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalATan(double d)
        {
            // The result is in radians within (-π/2, π/2).
            return Math.Atan(d);
        }

        public static List<double> CalATan(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Atan(d);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        /// <summary>
        /// The inverse cotangent, in (0, pi); input 0 gives pi/2.
        /// </summary>
        public static double CalACot(double d)
        {
            return (Math.PI / 2 - Math.Atan(d));
        }

        public static List<double> CalACot(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    // Same formula as the scalar CalACot; -1976 itself is passed through rather
                    // than mapped.
                    double d1 = (Math.PI / 2 - Math.Atan(d));
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalSin(double d)
        {
            // The input is in radians.
            return Math.Sin(d);
        }

        public static List<double> CalSin(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Sin(d);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalCos(double d)
        {
            return Math.Cos(d);
        }

        public static List<double> CalCos(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Cos(d);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalTan(double d)
        {
            return Math.Tan(d);
        }

        public static List<double> CalTan(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Tan(d);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalCot(double d)
        {
            // Cotangent as 1/tan: d 0 gives +Infinity rather than an exception, since double
            // division by zero doesn't throw.
            return (1 / Math.Tan(d));
        }

        public static List<double> CalCot(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = (1 / Math.Tan(d));
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalLog(double d1, double d2)
        {
            // Logarithm of d1 in base d2: CalLog(8, 2) is 3; a negative d1 gives NaN.
            return Math.Log(d1, d2);
        }

        public static List<double> CalLog(List<double> l, double d)
        {
            List<double> mList = new List<double>();
            foreach (double d1 in l)
            {
                if (d1 == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d2 = Math.Log(d1, d);
                    mList.Add(d2);
                }
            }
            return mList;
        }

        public static double CalLn(double d)
        {
            // Natural logarithm through the two-argument overload with base e; 0 gives -Infinity
            // and negatives give NaN.
            return Math.Log(d, Math.E);
        }

        public static List<double> CalLn(List<double> l)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Log(d, Math.E);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static double CalRound(double d1, int d2)
        {
            // Math.Round with a digit count rounds midpoints to even: at 0 digits 2.5 gives 2 and
            // 3.5 gives 4; d2 outside 0..15 throws ArgumentOutOfRangeException.
            return Math.Round(d1, d2);
        }

        public static List<double> CalRound(List<double> l, int d2)
        {
            List<double> mList = new List<double>();
            foreach (double d in l)
            {
                if (d == -1976)
                {
                    mList.Add(-1976);
                }
                else
                {
                    double d1 = Math.Round(d, d2);
                    mList.Add(d1);
                }
            }
            return mList;
        }

        public static List<double> CalHHV(List<double> l, int d2)
        {
            List<double> mList = new List<double>();
            int maxCount = l.Count();
            double dVal = 0;
            for (int i = 0; i < maxCount; i++)
            {
                dVal = 0;

                // Unlike CalMA, the first d2 positions are NaN rather than d2-1, though each full
                // window still covers the d2 values ending at i. Example: [3,5,4,1] with d2 2
                // gives [NaN, NaN, 5, 4]. With d2 0 every output is 0.
                if (i < d2)
                {
                    mList.Add(double.NaN);
                }
                else
                {
                    for (int j = 0; j < d2; j++)
                    {
                        // The window's newest value seeds the maximum. A NaN there stays as the
                        // result because later comparisons against NaN are false; a NaN elsewhere
                        // in the window is skipped.
                        if (j == 0)
                        {
                            dVal = l[i - j];
                        }
                        else
                        {
                            if (dVal < l[i - j])
                            {
                                dVal = l[i - j];
                            }
                        }
                    }
                    mList.Add(dVal);
                }
            }
            return mList;
        }

        public static List<double> CalLLV(List<double> l, int d2)
        {
            List<double> mList = new List<double>();
            int maxCount = l.Count();
            double dVal = 0;
            for (int i = 0; i < maxCount; i++)
            {
                dVal = 0;

                if (i < d2)
                {
                    mList.Add(double.NaN);
                }
                else
                {
                    // Mirror of CalHHV with the minimum: [3,5,4,1] with d2 2 gives [NaN, NaN, 4,
                    // 1].
                    for (int j = 0; j < d2; j++)
                    {
                        if (j == 0)
                        {
                            dVal = l[i - j];
                        }
                        else
                        {
                            if (dVal > l[i - j])
                            {
                                dVal = l[i - j];
                            }
                        }
                    }
                    mList.Add(dVal);
                }
            }
            return mList;
        }

        public static List<double> CalSD(List<double> lp, List<double> l, int days)
        {
            List<double> mList = new List<double>();
            double dVal = 0;

            for (int i = 0; i < l.Count(); i++)
            {
                dVal = 0;

                // The first days positions are NaN, as in CalHHV.
                if (i < days)
                {
                    mList.Add(double.NaN);
                }
                else
                {
                    // lp supplies the centre for each position and is read only at index i, so
                    // every deviation in the window is measured from lp[i]; lp must be at least as
                    // long as l.
                    for (int j = 0; j < days; j++)
                    {
                        // Population form: squared deviations averaged over days, then square
                        // root. Example: l [1,2,3,4], days 2, lp[3] = 3.5 gives ((4-3.5)² +
                        // (3-3.5)²)/2 = 0.25, root 0.5.
                        dVal += (l[i - j] - lp[i]) * (l[i - j] - lp[i]);
                    }
                    dVal /= days;
                    dVal = Math.Sqrt(dVal);
                    mList.Add(dVal);
                }
            }

            return mList;
        }

        /// <summary>
        /// BACKSET 
        /// CalBackValue(lK, '-')
        /// </summary>
        /// <param name="d"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static double CalBackValue(double d, char c)
        {
            // '-' negates; any other character returns d unchanged.
            if (c == '-')
            {
                return 0 - d;
            }
            return d;
        }

        /// <summary>
        /// BACKSET 
        /// CalBackValue(lK, '-')
        /// </summary>
        /// <param name="ll"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static List<double> CalBackValue(List<double> ll, char c)
        {
            List<double> mList = new List<double>();
            if (c == '-')
            {
                double d;
                for (int i = 0; i < ll.Count; i++)
                {
                    d = 0 - ll[i];
                    //添加到数据里面去
                    mList.Add(d);
                }
            }
            else
            {
                // No copy is made here: the caller's list itself is returned, so later edits
                // through either reference affect both.
                mList = ll;
            }

            return mList;
        }

        /// <summary>
        /// IsUp1 => 左<右则为1，否则 为0
        /// CalIsUp(lC, lOpen) {
        /// </summary>
        /// <param name="lk"></param>
        /// <param name="lC"></param>
        /// <returns></returns>
        public static List<double> CalIsUp(List<double> lk, List<double> lC)
        {
            List<double> mList = new List<double>();
            // The loop runs over lk's length, so lC must be at least that long or indexing throws.
            int count = lk.Count;
            for (int i = 0; i < count; i++)
            {
                // Writes 1 where the left series is below the right and 0 otherwise, ties and NaN
                // included. Example: lk [1,3], lC [2,3] gives [1, 0].
                if (lk[i] < lC[i])
                {
                    mList.Add(1);
                }
                else
                {
                    mList.Add(0);
                }
            }

            return mList;
        }


        /// <summary>
        /// IsDown1 
        /// A1=(OPEN>CLOSE)
        /// </summary>
        /// <param name="lk"></param>
        /// <param name="lC"></param>
        /// <returns></returns>
        public static List<double> CalIsDown(List<double> lk, List<double> lC)
        {
            List<double> mList = new List<double>();
            int count = lk.Count;
            for (int i = 0; i < count; i++)
            {
                // 1 where lk is above lC; ties and NaN give 0. lC must be at least as long as lk.
                if (lk[i] > lC[i])
                {
                    mList.Add(1);
                }
                else
                {
                    mList.Add(0);
                }
            }
            return mList;
        }

        /// <summary>
        /// IsUpCross1
        /// CROSS(K,D)
        /// </summary>
        /// <param name="lk"></param>
        /// <param name="lC"></param>
        /// <returns></returns>
        public static List<double> CalIsUpCross(List<double> lk, List<double> lC)
        {
            return null;
        }

        /// <summary>
        /// IsDownCross1
        /// CROSS(D,K);
        /// </summary>
        /// <param name="lk"></param>
        /// <param name="lC"></param>
        /// <returns></returns>
        public static List<double> CalIsDownCross(List<double> lk, List<double> lC)
        {
            return null;
        }

        /// <summary>
        /// IsSTD1 = STD(IsK,3);
        /// </summary>
        /// <param name="lk"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static List<double> CallIsSTD(List<double> lk, int n)
        {
            List<double> mList = new List<double>();

            double dTemp;
            List<double> lTempSTD = new List<double>();
            // Builds three helper series: the square of each value, a moving mean of those
            // squares, and the square of the moving mean; NaN inputs stay NaN so CalMA spreads
            // them to every window containing them.
            for (int i = 0; i < lk.Count; i++)
            {
                if (double.IsNaN(lk[i]))
                {
                    lTempSTD.Add(double.NaN);
                }
                else
                {
                    dTemp = lk[i];
                    dTemp *= dTemp;
                    lTempSTD.Add(dTemp);
                }
            }

            List<double> lTempAVEDATA = new List<double>();
            lTempAVEDATA = MarketFunctions.CalMA(lTempSTD, n);

            List<double> lTempMA = new List<double>();
            lTempMA = MarketFunctions.CalMA(lk, n);

            List<double> lTempMASquare = new List<double>();

            for (int i = 0; i < lTempMA.Count; i++)
            {
                if (double.IsNaN(lTempMA[i]))
                {
                    lTempMASquare.Add(double.NaN);
                }
                else
                {
                    dTemp = lTempMA[i];
                    dTemp *= dTemp;
                    lTempMASquare.Add(dTemp);
                }
            }

            for (int i = 0; i < lTempSTD.Count; i++)
            {
                // Both helper series come from CalMA with n, so their first n-1 positions are NaN
                // and so is the output there.
                if (double.IsNaN(lTempAVEDATA[i]) || double.IsNaN(lTempMASquare[i]))
                {
                    mList.Add(double.NaN);
                }
                else
                {
                    dTemp = lTempAVEDATA[i] - lTempMASquare[i];
                    // Variance as mean of squares minus squared mean, scaled by n/(n-1) to the
                    // sample form. Example: [1,2,3] with n 3 at index 2: 14/3 - 4 = 2/3, times 3/2
                    // = 1, root 1.
                    dTemp = Math.Sqrt(dTemp * n / (n - 1));
                    mList.Add(dTemp);
                }
            }

            return mList;
        }

        /// <summary>
        /// SAR   
        /// SAR:=SAR(4,2,20);
        /// </summary>
        /// <param name="lH"></param>
        /// <param name="n"></param>
        /// <param name="step"></param>
        /// <param name="maxValue"></param>
        /// <param name="before"></param>
        /// <returns></returns>
        public static List<double> CallSAR(List<MarketData> lH, int n, int step, int maxValue, int before)
        {
            //初始化大小
            List<double> mList = new List<double>();

            //初始化一个值
            for (int i = 0; i < before; i++)
            {
                // The first before positions are NaN so output indexes line up with lH; mList[i-1]
                // below is then always the previous bar's SAR.
                mList.Add(double.NaN);
            }
            // step and maxValue are percents: step 2 and maxValue 20 give an acceleration step of
            // 0.02 and a limit of 0.2. AF starts at 0, which marks that the next bar is the first
            // of a trend.
            double dStep = (double)step / 100;
            double dAF = 0;
            double dEP = (double)maxValue / 100;//极限值
            double dValue = 0;
            int Status = 0;//1多头 2空头

            //判断 高开低收的关系
            for (int i = before; i < lH.Count; i++)
            {
                //第一次计算
                if (i == before)
                {
                    //判断该值
                    if (lH[before].openPrice < lH[before].closePrice)
                    {
                        //取前n天的最低价
                        for (int j = before; j > (before - n); j--)
                        {
                            // The window walks back from before over n bars, so before must be at
                            // least n-1. dValue 0 marks that no bar has been read yet, and the
                            // lowest low becomes the starting SAR when the bar at before closes
                            // above its open.
                            if (dValue == 0)
                            {
                                dValue = lH[j].lowPrice;
                            }
                            else
                            {
                                if (dValue > lH[j].lowPrice)
                                {
                                    dValue = lH[j].lowPrice;
                                }
                            }
                        }
                        mList.Add(dValue);
                        Status = 1;
                    }
                    else
                    {
                        // A bar that does not close above its open starts the short side, with the
                        // highest high of the same n bars as the SAR.
                        for (int j = before; j > (before - n); j--)
                        {
                            if (dValue == 0)
                            {
                                dValue = lH[j].highPrice;
                            }
                            else
                            {
                                if (dValue < lH[j].highPrice)
                                {
                                    dValue = lH[j].highPrice;
                                }
                            }
                        }
                        mList.Add(dValue);
                        Status = 2;
                    }
                }
                else
                {
                    if (Status == 1)
                    {
                        // Each long step starts from the previous SAR. The first step after a
                        // start or reversal always applies the step rate; later steps move only
                        // when this bar's high beats the previous high, otherwise the SAR carries
                        // over unchanged.
                        dValue = mList[i - 1];
                        //这里只 添加一次 当大于1次的时候就未添加这个值了 见原始公式

                        if (dAF == 0)
                        {
                            dAF += dStep;
                            // Example: SAR 10, previous high 12, AF 0 gives AF 0.02 and SAR 10 +
                            // 0.02 × (12 - 10) = 10.04.
                            dValue = dValue + dAF * (lH[i - 1].highPrice - dValue);
                        }
                        else
                        {
                            if (lH[i].highPrice > lH[i - 1].highPrice)
                            {
                                // AF grows only while it is below the limit, so it can end at most
                                // one step past the limit.
                                if (dAF < dEP)
                                {
                                    dAF += dStep;
                                }
                                dValue = dValue + dAF * (lH[i - 1].highPrice - dValue);
                            }
                        }

                        //转换为空头
                        if (dValue > lH[i].closePrice)
                        {
                            // A close below the SAR flips to short: the SAR restarts at the
                            // highest high of the n bars ending at i, AF resets so the next bar
                            // takes the first-step branch, and i must be at least n-1 for the
                            // look-back.
                            for (int j = i; j > (i - n); j--)
                            {
                                if (j == i)
                                {
                                    dValue = lH[j].highPrice;
                                }
                                else
                                {
                                    if (dValue < lH[j].highPrice)
                                    {
                                        dValue = lH[j].highPrice;
                                    }
                                }
                            }
                            dAF = 0;
                            Status = 2;
                        }
                        mList.Add(dValue);
                    }
                    else if (Status == 2)
                    {
                        // The short side mirrors the long side, pulling the SAR down toward the
                        // previous bar's low and accelerating only on a new lower low.
                        dValue = mList[i - 1];

                        if (dAF == 0)
                        {
                            dAF += dStep;
                            dValue = dValue + dAF * (lH[i - 1].lowPrice - dValue);
                        }
                        else
                        {
                            if (lH[i].lowPrice < lH[i - 1].lowPrice)
                            {
                                if (dAF < dEP)
                                {
                                    dAF += dStep;
                                }
                                dValue = dValue + dAF * (lH[i - 1].lowPrice - dValue);
                            }
                        }

                        //转换为多头
                        if (dValue < lH[i].closePrice)
                        {
                            // A close above the SAR flips to long, restarting at the lowest low of
                            // the n bars ending at i, with AF reset to 0.
                            for (int j = i; j > (i - n); j--)
                            {
                                if (j == i)
                                {
                                    dValue = lH[j].lowPrice;
                                }
                                else
                                {
                                    if (dValue > lH[j].lowPrice)
                                    {
                                        dValue = lH[j].lowPrice;
                                    }
                                }
                            }
                            Status = 1;
                            dAF = 0;
                        }
                        mList.Add(dValue);
                    }
                }
            }

            return mList;
        }

        /// <summary>
        /// 把计算后的结果保存到文本中
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="saveList"></param>
        public static void WriteCalReultToFile(string FileName, List<double> saveList)
        {
            // An empty name is a no-op, so callers can turn saving off by passing "".
            if (FileName == "")
            {
                return;
            }
            // FileMode.Append creates the file if it is missing and writes at its end, so repeated
            // calls accumulate results in one file.
            Stream stream = new FileStream(FileName, System.IO.FileMode.Append);
            // Writes GB2312 text, one value per line, each in the writer's default numeric format.
            StreamWriter sw = new StreamWriter(stream, System.Text.Encoding.GetEncoding("GB2312"));

            for (int i = 0; i < saveList.Count(); i++)
            {
                sw.WriteLine(saveList[i]);
            }
            sw.Close();
            stream.Close();
        }

        /// <summary>
        /// DMA(X,A) 求X的动态移动平均，其中A是平滑因子 
        /// X+1 DMA     Y＝A*X + (1－A)*Y';其中Y'表示上一周期Y值，A必须大于0小于1 
        /// </summary>
        /// <param name="lData"></param>
        /// <returns></returns>
        public static List<double> CallDMA(List<double> lData, double A)
        {
            List<double> mList = new List<double>();
            double dValue = 0;
            for (int i = 0; i < lData.Count; i++)
            {
                // The first output equals the first input, so the recursion has a starting Y'.
                if (i == 0)
                {
                    //首先判断
                    dValue = lData[i];
                }
                else
                {
                    // Y = A*X + (1-A)*Y'. Example: A 0.5 and [10, 20, 30] give [10, 15, 22.5]. A
                    // NaN input makes its output and every later output NaN, since each step reads
                    // the previous output.
                    dValue = A * lData[i] + (1 - A) * mList.Last();
                }
                mList.Add(dValue);
            }

            return mList;
        }

        /// <summary>
        /// COUNT(X,N) 统计近N项中满足X条件的周期数
        /// </summary>
        /// <param name="lData"></param>
        /// <returns></returns>
        public static List<double> CallCount(List<double> lData, int n)
        {
            List<double> mList = new List<double>();
            int maxCount = lData.Count() - 1;
            double dVal = 0;

            for (int i = 0; i <= maxCount; i++)
            {
                dVal = 0;

                // Sums the last n values; with a 1/0 condition series such as CalIsUp output that
                // equals the number of true periods. Example: [1,0,1,1] with n 3 gives [NaN, NaN,
                // 2, 2].
                if (i >= (n - 1))
                {
                    for (int j = 0; j < n; j++)
                    {
                        dVal = dVal + lData[i - j];
                    }
                    mList.Add(dVal);
                }
                else
                {
                    mList.Add(double.NaN);
                }
            }

            return mList;
        }


        /// <summary>
        /// AVEDEV(X,N)
        /// 平均绝对偏差，求出X对N个周期的移动平均AVEDEV = (∣X1 - MA ∣+∣X2 - MA∣+-+∣Xn - MA∣) / n
        /// </summary>
        /// <param name="lData"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static List<double> CallIsAvedev(List<double> lData, int n)
        {
            List<double> mList = new List<double>();
            int maxCount = lData.Count() - 1;// 符合条件的总数
            double dVal = 0;//临时变量
            double dAvedev = 0; // 平均绝对偏差
            for (int i = 0; i <= maxCount; i++)
            {
                // Both accumulators are reset at each position because every window is summed from
                // scratch.
                dVal = 0;
                dAvedev = 0;

                //开始调用
                if (i >= (n - 1))
                {
                    //计算均值
                    for (int j = 0; j < n; j++)
                    {
                        // The first pass computes the window mean, the second the mean absolute
                        // distance from it. Example: [1,2,3] with n 3 at index 2: mean 2,
                        // deviations 1, 0, 1, result 2/3.
                        dVal = dVal + lData[i - j];
                    }
                    dVal /= n;

                    //计算 平均绝对偏差
                    for (int j = 0; j < n; j++)
                    {
                        dAvedev += Math.Abs(lData[i - j] - dVal);
                    }
                    dAvedev /= n;
                    mList.Add(dAvedev);
                }
                else
                {
                    // Positions before a full window of n values are NaN, as in CalMA.
                    mList.Add(double.NaN);
                }
            }

            return mList;
        }

        // EXPMEMA(X,N) 求X的指数平滑移动平均，N为期数
        //	Y=(2*X+Y'*（N-1）)/（N+1）
        public static List<double> CalExpmema(List<double> list, int days)
        {
            int count = list.Count();

            List<double> mList = new List<double>();

            // dS starts at list[0], and an empty list throws here. While dS is NaN, the next real
            // input becomes the seed; with that seed the formula returns the input itself, since
            // (2X + X(N-1))/(N+1) = X.
            double dS = list[0];
            for (int i = 0; i < count; i++)
            {
                if (!double.IsNaN(list[i]) && double.IsNaN(dS))
                {
                    dS = list[i];
                }

                double value = (2 * list[i] + dS * (days - 1)) / (days + 1);
                mList.Add(value);
                // Unlike CalEMA, the carried value is always the last output, so a NaN input makes
                // dS NaN and the next real value re-seeds the series. Example: days 3 and [NaN,
                // 10, 20] give [NaN, 10, 15].
                dS = mList.Last();
            }

            return mList;
        }
    }
}
