/*
 * Evaluates formula text over a series of market bars and returns the result as a List<double>: a
 * per-bar series, a one-element list when the formula reduces to a single number, or null for
 * other value types. The public CalExpression methods and CalAllExpression lowercase the text and
 * strip spaces, ConvertExprBack turns it into postfix tokens, and Calc_Internal runs those tokens
 * on a value stack whose entries are numeric strings, doubles or per-bar lists. A function call
 * stays one token, and SplitFuncStr or SplitFuncStrIf split its arguments, evaluating nested
 * argument expressions with fresh instances that share this instance's bars and both parameter
 * lists. ParList and DrawParList must be set before any formula that contains a name or a function
 * call. CalAllExpression stores each computed list back into its parameter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.IO;
using ZdTrade.TradeData;
using System.Linq;
using BaseLib;

namespace CommonFunction
{
    /// <summary>
    /// 表达式计算类
    /// </summary>
    public class ZDMarketExpression
    {
        /// <summary>
        /// Bars the formula is evaluated over; price names such as c or vol become one value per
        /// element of this list, in list order. The two-argument CalExpression and CalAllExpression
        /// replace it with the caller's list object, so later AddDataToCal calls append to that
        /// caller-owned list.
        /// </summary>
        private List<MarketData> selfList;  //数据源
        /// <summary>
        /// Backing field of the FileName property. Inside the two write methods a parameter that is
        /// also named FileName hides the property, so those methods write to the path they are
        /// given.
        /// </summary>
        private string _FileName;
        /// <summary>
        /// Named parameters, searched before drawing parameters and matched on par_Name without
        /// regard to case. Entries with par_Type "2" hold a formula in par_CalStr, and entries with
        /// par_Type "1" feed CalMaxParm. It stays null until ParList is assigned.
        /// </summary>
        private List<Paramter> parList;     //麡体参数列表
        /// <summary>
        /// Drawing parameters, searched only when no Paramter of the same name exists.
        /// CalAllExpression evaluates every entry's par_CalStr into par_value. Like parList, it
        /// starts out null.
        /// </summary>
        private List<DrawParamter> drawParList;     //麡体画线参数列表

        /// <summary>
        /// 计算结果的保存文件
        /// </summary>
        public string FileName
        {
            set { _FileName = value; }
            get { return _FileName; }
        }


        /// <summary>
        /// 麡体参数列表
        /// </summary>
        public List<Paramter> ParList
        {
            get { return parList; }
            set
            {
                // Reference comparison only: assigning the same list object changes nothing, while
                // a different list with equal contents still replaces the field.
                if (parList != value)
                {
                    parList = value;
                }
            }
        }

        /// <summary>
        /// 画线参数列表
        /// </summary>
        public List<DrawParamter> DrawParList
        {
            get { return drawParList; }
            set
            {
                if (drawParList != value)
                {
                    drawParList = value;
                }
            }
        }

        /// <summary>
        /// Created on the first random() call and reused afterwards, so successive calls on one
        /// instance draw from one sequence. Nested evaluators built for function arguments each
        /// have their own.
        /// </summary>
        private Random m_Random = null;

        /// <summary>
        /// Only the bar list is created here; both parameter lists remain null until their
        /// properties are set.
        /// </summary>
        public ZDMarketExpression()
        {
            selfList = new List<MarketData>();
        }
      
        /// <summary>
        /// 将数据增加到待计算数据集中
        /// </summary>
        /// <param name="ma">要增加到待计算数据集中的数据</param>
        public void AddDataToCal(MarketData ma)
        {
            // Appends to whatever list selfList currently refers to. After a CalExpression(list,
            // expr) or CalAllExpression call, that is the caller's own list object.
            selfList.Add(ma);
        }
        /// <summary>
        /// 利用对象中的计算对象，计算表达式的值
        /// </summary>
        /// <param name="expr">需要计算的表达式</param>
        /// <returns></returns>
        public List<double> CalExpression(List<MarketData> list, string expr)
        {
            try
            {
                // The caller's list is kept by reference, not copied, and stays the data source
                // for later calls on this instance, including CalExpression(string).
                selfList = list;
                // Lowercasing is required because the tokenizer and every name comparison use
                // lowercase literals, and JudgeLetterType treats only a to z as name characters
                // when deciding whether a sign is binary. For example, "MA(C, 5)" becomes
                // "ma(c,5)" once spaces are also removed.
                string tempstr = expr.ToLower().Trim();
                // All spaces are dropped, not just outer ones, so "c - o" and "c-o" produce the
                // same tokens. Tabs and other whitespace inside the text are left in place.
                tempstr = tempstr.Replace(" ", string.Empty);
                return Calc_Internal(tempstr);
            }
            catch (ExpressionException e)
            {
                // An ExpressionException is passed on as the same exception object.
                throw e;
            }
            catch
            {
                // Every other failure, such as a failed double.Parse, an invalid cast or a Pop on
                // an empty stack, is replaced by a plain Exception with a fixed message. The
                // original exception type and message therefore do not reach the caller.
                throw new Exception("表达式错误");
            }
        }
        /// <summary>
        /// 计算所有参数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool CalAllExpression(List<MarketData> list)
        {
            // Every formula below runs over these bars; the list is kept by reference, as in
            // CalExpression(list, expr).
            selfList = list;
            // Parameters are computed in list order, and a formula reads a parameter through
            // findParmaterValue, which returns its current par_Value. A parameter can therefore
            // use the list computed for an earlier entry in this same pass, while a reference to a
            // later entry sees whatever value that entry held before the call. Requires ParList to
            // be set.
            for (int i = 0; i < parList.Count(); i++)
            {
                Paramter p = parList[i];
                // Only entries with par_Type "2" carry a formula; all others keep their value
                // untouched.
                if (p.par_Type == "2")
                {
                    string expr = p.par_CalStr;
                    string tempstr = expr.ToLower().Trim();
                    tempstr = tempstr.Replace(" ", string.Empty);
                    // Calc_Internal is called directly, so exceptions here are not wrapped as in
                    // CalExpression, and the remaining parameters stay uncomputed. Nested argument
                    // evaluation still goes through CalExpression.
                    p.par_Value =Calc_Internal(tempstr);
                }
            }

            // Drawing parameters run after all Paramter formulas, so they can use the freshly
            // computed lists. Every entry is evaluated, with no type filter. Requires DrawParList
            // to be set.
            for (int i = 0; i < drawParList.Count(); i++)
            {
                DrawParamter p = drawParList[i];
                string expr = p.par_CalStr;
                string tempstr = expr.ToLower().Trim();
                tempstr = tempstr.Replace(" ", string.Empty);
                 p.par_value = Calc_Internal(tempstr);
            }
            // The method either returns true or throws; an empty parameter list still returns
            // true.
            return true;
        }

        /// <summary>
        /// 计算最大参数
        /// </summary>
        /// <returns></returns>
        private int CalMaxParm()
        {
            // Starting at 0 means negative values never win, and an empty list, or one with no
            // par_Type "1" entry, yields 0.
            double max = 0;
            for (int i = 0; i < parList.Count(); i++)
            {
                Paramter p = parList[i];
                if (p.par_Type == "1")
                {
                    // par_Value is read through its text form, so it must print as a number; a
                    // list-valued par_Value prints its type name and does not parse.
                    if (max<double.Parse(p.par_Value.ToString()))
                    {
                        max=double.Parse(p.par_Value.ToString());
                    }
                }
            }
            // The cast truncates toward zero: values 5, 12.7 and 9 give 12. The sar case passes
            // this as its length argument.
            return (int)max;
        }


        /// <summary>
        /// 用最初的方式计算表达式的结果
        /// </summary>
        /// <param name="expr"></param>
        /// <returns></returns>
        public List<double> CalExpression(string expr)
        {
            // Same as the two-argument overload except that the bar list is left as it is. The
            // data is the constructor's empty list plus AddDataToCal additions, or the list from
            // an earlier call.
            try
            {
                #region 用最初的方式计算表达式的结果
                //用最初的方式计算表达式的结果
                string tempstr = expr.ToLower().Trim();
                tempstr = tempstr.Replace(" ", string.Empty);
                return Calc_Internal(tempstr);
                #endregion
            }
            catch (ExpressionException e)
            {
                throw e;
            }
            catch
            {
                throw new Exception("表达式错误");
            }

        }
        /// <summary>
        /// Applies a binary operator to two scalars, with d1 as the right operand and d2 as the
        /// left, matching the order in which Calc_Internal pops them. For "8-3" the call is ('-',
        /// 3, 8) and the result is 8 - 3 = 5. Division by zero is left to double arithmetic, and an
        /// unknown operator throws.
        /// </summary>
        private object SimpleOperator(char c, double d1, double d2)
        {
            double result = 0;
            if (c == '+')
                result = d2 + d1;
            else if (c == '-')
                result = d2 - d1;
            else if (c == '*')
                result = d2 * d1;
            else if (c == '/')
                result = d2 / d1;
            else if (c == '^')
                result = Math.Pow(d2, d1);
            else
                throw new Exception("不支持操作符:" + c);
            // The double is returned boxed; Calc_Internal pushes it as an object, and later
            // consumers read it through ToString or an is-double test.
            return result;
        }
        /// <summary>
        /// Operator with a scalar on the left and a list on the right: each output element is d2 op
        /// element. Calc_Internal calls it for forms like "10-c", so with c = [4, 6] the result is
        /// [6, 4]. The output has one element per element of d1.
        /// </summary>
        private List<double> ListSimpleOperator(char c, List<double> d1, double d2)
        {
            List<double> result = new List<double>();
            double temp = 0;
            double temp2 = 0;
            foreach (double b in d1)
            {
                temp = 0;
                if (c == '+')
                {
                    temp2 = double.Parse(b.ToString());
                    temp = temp2 + d2;
                }
                else if (c == '-')
                {
                    temp2 = double.Parse(b.ToString());
                    // Scalar minus element, keeping the left-to-right order of the formula.
                    temp = d2 - temp2;
                }
                else if (c == '*')
                {
                    temp2 = double.Parse(b.ToString());
                    temp = temp2 * d2; ;
                }
                else if (c == '/')
                {
                    temp2 = double.Parse(b.ToString());
                    // The element is the divisor here, and a zero element yields 0 instead of a
                    // division by zero. For "10/c" with c = [2, 0] the result is [5, 0].
                    if (temp2 == 0)
                        temp = 0;
                    else
                        temp = d2 / temp2;
                }
                else if (c == '^')
                {
                    temp2 = double.Parse(b.ToString());
                    // The scalar is the base and each element the exponent, as in "2^c".
                    temp = Math.Pow(d2, temp2);
                }
                else
                    throw new Exception("不支持操作符:" + c);
                result.Add(temp);
            }
            return result;
        }
        /// <summary>
        /// Operator with a list on the left and a scalar on the right: each output element is
        /// element op d1, as in "c-1" or "c/2". With c = [4, 6], "c-1" gives [3, 5]. The output has
        /// one element per element of d2.
        /// </summary>
        private List<double> ListSimpleOperator(char c, double d1, List<double> d2)
        {
            List<double> result = new List<double>();
            double temp = 0;
            double temp2 = 0;
            foreach (double b in d2)
            {
                temp = 0;
                if (c == '+')
                {
                    temp2 = double.Parse(b.ToString());
                    temp = temp2 + d1;
                }
                else if (c == '-')
                {
                    temp2 = double.Parse(b.ToString());
                    temp = temp2 - d1;
                }
                else if (c == '*')
                {
                    temp2 = double.Parse(b.ToString());
                    temp = temp2 * d1;
                }
                else if (c == '/')
                {
                    temp2 = double.Parse(b.ToString());
                    // Here the zero test is on the element, which is the dividend, so a 0 element
                    // gives 0; the scalar divisor is used as given. "c/2" with c = [4, 0] gives
                    // [2, 0].
                    if (temp2 == 0)
                        temp = 0;
                    else
                        temp = temp2 / (d1);
                }
                else if (c == '^')
                {
                    temp2 = double.Parse(b.ToString());
                    // Each element is raised to the scalar power, as in "c^2".
                    temp = Math.Pow(temp2, d1);
                }
                else
                    throw new Exception("不支持操作符:" + c);

                result.Add(temp);
            }
            return result;
        }
        /// <summary>
        /// Element-wise operator between two series, with d1 as the right operand and d2 as the
        /// left, so "c-o" computes c[i] - o[i]. Elements are paired by index from the start.
        /// </summary>
        private List<double> ListSimpleOperator(char c, List<double> d1, List<double> d2)
        {
            int t1Count = d1.Count();
            int t2Count = d2.Count();
            // The result is as long as the shorter input: lists of 5 and 3 elements give 3
            // results, and the later elements of the longer list are dropped.
            if (t1Count > t2Count)
            {
                t1Count = t2Count;
            }
            double temp = 0;
            List<double> result = new List<double>();
            for (int i = 0; i < t1Count; i++)
            {

                // An element equal to -1976 in either input is copied to the output as -1976
                // without applying the operator. For example, [-1976, 5] + [1, 2] gives [-1976,
                // 7].
                if (d1[i] == -1976)
                {
                    result.Add(-1976);
                }
                else if (d2[i] == -1976)
                {
                    result.Add(-1976);
                }
                else
                {
                    temp = 0;
                    if (c == '+')
                    {
                        temp = d1[i] + d2[i];
                    }
                    else if (c == '-')
                    {
                        // Subtraction and division use d2 as the left operand: d2[i] - d1[i].
                        temp = d2[i] - d1[i];
                    }
                    else if (c == '*')
                    {
                        temp = d1[i] * d2[i];
                    }
                    else if (c == '/')
                    {
                        // A zero right operand gives 0 rather than a division by zero. With c =
                        // [6, 6] and o = [3, 0], "c/o" gives [2, 0].
                        if (d1[i] == 0)
                            temp = 0;
                        else
                            temp = d2[i] / d1[i];
                    }
                    else if (c == '^')
                    {
                        // d2[i] is the base and d1[i] the exponent.
                        temp = Math.Pow(d2[i], d1[i]);
                    }
                    else
                        throw new Exception("不支持操作符:" + c);


                    result.Add(temp);
                }
            }
            return result;
        }
        /// <summary>
        /// Compares two scalars, with d1 as the right operand and d2 as the left, and returns 1 for
        /// true and 0 for false. Calc_Internal passes the right operand first, so "5&gt;3" becomes
        /// ("&gt;", 3, 5) and tests 5 &gt; 3, giving 1. An operator string that matches no case
        /// gives 0.
        /// </summary>
        private double AndOrOperator(string c, double d1, double d2)
        {
            int result = 0;
            if (c == ">")
            {
                if (d2 > d1)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            else if (c == ">=")
            {
                if (d2 >= d1)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            else if (c == "<")
            {
                if (d2 < d1)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            else if (c == "<=")
            {
                if (d2 <= d1)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            else if (c == "!=")
            {
                if (d2 != d1)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            else if (c == "==")
            {
                if (d2 == d1)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            // The int result is widened to double on return.
            return result;
        }

        /// <summary>
        /// Compares each element of a series (left) with a scalar (right) and returns 1 or 0 per
        /// element, one output per element. "c&gt;10" with c = [9, 12] gives [0, 1].
        /// </summary>
        private List<double> ListAndOrOperator(string c, List<double> d1, double d2)
        {
            int result = '0';
            List<double> rList = new List<double>();
            foreach (double i in d1)
            {
                double num = (double)i;
                if (c == ">")
                {
                    if (num > d2)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == ">=")
                {
                    if (num >= d2)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == "<")
                {
                    if (num < d2)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == "<=")
                {
                    if (num <= d2)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == "!=")
                {
                    if (num != d2)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == "==")
                {
                    if (num == d2)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                rList.Add(result);
            }
            return rList;
        }
        /// <summary>
        /// Element-wise comparison of two series with d1 as the left operand, so "c&gt;o" tests
        /// c[i] &gt; o[i]. Unlike the arithmetic list-list overload, the value -1976 is compared
        /// like any other number.
        /// </summary>
        private List<double> ListAndOrOperator(string c, List<double> d1, List<double> d2)
        {
            int result = '0';
            int d1Count = d1.Count();
            // The output length is the shorter input's length, as in the arithmetic list-list
            // overload.
            if (d1Count > d2.Count())
            {
                d1Count = d2.Count();
            }
            List<double> rList = new List<double>();
            for (int i = 0; i < d1Count; i++)
            {
                if (c == ">")
                {
                    if (d1[i] > d2[i])
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == ">=")
                {
                    if (d1[i] >= d2[i])
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == "<")
                {
                    if (d1[i] < d2[i])
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == "<=")
                {
                    if (d1[i] <= d2[i])
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == "!=")
                {
                    if (d1[i] != d2[i])
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                else if (c == "==")
                {
                    if (d1[i] == d2[i])
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                }
                rList.Add(result);
            }
            return rList;
        }
        /// <summary>
        /// 真正计算表达式的地方
        /// </summary>
        /// <param name="expr"></param>
        /// <returns></returns>
        private List<double> Calc_Internal(string expr)
        {
            // ConvertExprBack returns the postfix tokens on a stack whose first token is at the
            // bottom. Moving them onto revertStack reverses them, so Pop yields the tokens from
            // the first onward. For "2+3*4" the tokens come out as 2, 3, 4, *, +.
            Stack st = ConvertExprBack(expr);
            Stack revertStack = new Stack();
            while (st.Count > 0)
                revertStack.Push(st.Pop());
            // Value stack. Its entries are numeric strings (literals and random values), boxed
            // doubles, List<double> series, or whatever a parameter's par_Value holds; each
            // operator pops its operands and pushes one result.
            Stack result = new Stack();
            while (revertStack.Count > 0)
            {
                object myObject = revertStack.Pop();
                string mystr = myObject.ToString();
                // The first character of the token; for an operator token it is the operator
                // itself.
                char c = mystr[0];
                // Tokens are classified again from their text. Price names are tested first, then
                // comparison strings, signed numbers and operators, and finally a parameter
                // lookup; anything left over counts as a function call.
                LetterType typeTemp = JudgeLetterType(mystr);

                if (typeTemp == LetterType.Number)
                {
                    // Numbers stay as text and are converted with double.Parse only when used, so
                    // "-3" from the tokenizer arrives as a single signed literal.
                    result.Push(mystr);
                }
                else if (typeTemp == LetterType.MarketData)
                {
                    // A price name expands to a fresh list with one value per bar.
                    result.Push(getDataList(mystr));
                }
                else if (typeTemp == LetterType.MarketParamter)
                {
                    // A parameter token is replaced by its stored value, which after
                    // CalAllExpression is a List<double>; par_Type "1" values are pushed as
                    // stored.
                    result.Push(findParmaterValue(mystr));
                }
                else if (typeTemp == LetterType.ANDOrLetter)
                {
                    // Comparisons pop the right operand first (o2), then the left (o1), and push 1
                    // or 0 per value.
                    object o2 = result.Pop();
                    object o1 = result.Pop();
                    // A series on the left is compared element by element against a series or a
                    // scalar on the right.
                    if (o1 is List<double>)
                    {
                        List<double> db = (List<double>)o1;
                        if (o2 is List<double>)
                        {
                            List<double> db2 = (List<double>)o2;
                            List<double> dResult = ListAndOrOperator(mystr, db, db2);
                            result.Push(dResult);
                        }
                        else
                        {
                            // A scalar right operand is read through its text form.
                            double d2_ = double.Parse(o2.ToString());
                            List<double> dResult = ListAndOrOperator(mystr, db, d2_);
                            result.Push(dResult);
                        }
                    }
                    else
                    {
                        // With a scalar on the left, both operands are parsed as scalars, and a
                        // single 1 or 0 is pushed as a double.
                        double d2 = double.Parse(o2.ToString());
                        double d1 = double.Parse(o1.ToString());
                        // AndOrOperator takes the right operand first.
                        double dResult = AndOrOperator(mystr, d2, d1);
                        result.Push(dResult);
                    }


                }
                else if (typeTemp == LetterType.SimpleOp && result.Count == 0)
                {
                    // 如果双目操作符栈已空
                    object o = revertStack.Pop();
                    // Unary sign: the tokenizer emits a lone "-" or "+" when a sign at the start
                    // of the formula is not followed by a digit, as in "-c". The operand is taken
                    // straight from the token queue rather than from the value stack. A name is
                    // resolved here as a price field or a parameter value before
                    // MarketFunctions.CalBackValue receives it together with the sign character.
                    if (o is string)
                    {
                        if (findMarketParamterName(o.ToString()))
                            o = getDataList(o.ToString());
                        else
                            o = findParmaterValue(o.ToString());
                    }

                    // A series is handed over whole; anything else must parse as a number.
                    if (o is List<double>)
                    {
                        List<double> d1 = (List<double>)o;
                        List<double> result1 = MarketFunctions.CalBackValue(d1, c);
                        result.Push(result1);

                    }
                    else
                    {
                        double d1 = double.Parse(o.ToString());
                        double result1 = MarketFunctions.CalBackValue(d1, c);
                        // 将第一个数的相反数压回栈中
                        result.Push(result1);
                    }
                }
                else if (typeTemp == LetterType.SimpleOp)
                {
                    // 将双目操作符的结果压回栈中
                    object o1 = result.Pop();
                    // Binary operators pop the right operand first (o1), then the left (o2). The
                    // branches pick the overload by which side is a list, and each overload
                    // computes left op right; two scalars go to SimpleOperator with the right
                    // operand first.
                    object o2 = result.Pop();
                    // The left operand is a series; it is paired with either a series or a scalar
                    // on the right.
                    if (o2 is List<double>)
                    {
                        List<double> db = (List<double>)o2;
                        if (o1 is List<double>)
                        {
                            List<double> db2 = (List<double>)o1;
                            List<double> dResult = ListSimpleOperator(c, db2, db);
                            result.Push(dResult);
                        }
                        else
                        {
                            // Right scalar with left series, as in "c-1", which yields c[i] - 1
                            // for each bar.
                            double d2 = double.Parse(o1.ToString());
                            List<double> dResult = ListSimpleOperator(c, d2, db);
                            result.Push(dResult);
                        }
                    }
                    else if (o1 is List<double>)
                    {
                        List<double> db = (List<double>)o1;
                        if (o2 is List<double>)
                        {
                            List<double> db2 = (List<double>)o2;
                            List<double> dResult = ListSimpleOperator(c, db, db2);
                            result.Push(dResult);
                        }
                        else
                        {
                            // Left scalar with right series: "10-c" yields 10 - c[i] for each bar.
                            double d2 = double.Parse(o2.ToString());
                            List<double> dResult = ListSimpleOperator(c, db, d2);
                            result.Push(dResult);
                        }
                    }
                    else
                    {
                        // Both are scalars. Their text is parsed, so numeric strings and boxed
                        // doubles are both accepted.
                        double d1 = double.Parse(o1.ToString());
                        double d2 = double.Parse(o2.ToString());
                        object dResult = SimpleOperator(c, d1, d2);
                        result.Push(dResult);
                    }
                }
                else if (typeTemp == LetterType.Function)
                {
                    List<object> parameters;
                    double d1 = 0;
                    double d2 = 0;
                    double d3 = 0;
                    // The call token carries its arguments, as in "ma(c,5)", and the name is the
                    // text before the first '('. A token without '(' makes Substring throw, and
                    // the public entry points turn that into their generic error.
                    int posi = mystr.IndexOf('(');

                    string funcName = mystr.Substring(0, posi);
                    switch (funcName)
                    {
                        case "asin":
                            // SplitFuncStr yields each argument as a List<double> for a nested
                            // expression, as numeric text, or as a bare price name left as text.
                            // The one-argument functions below share one pattern: a list goes to
                            // the list overload of the MarketFunctions method, and anything else
                            // takes the scalar path through double.Parse, which a bare price name
                            // such as c also reaches.
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalASin(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalASin(d1);
                                result.Push(res);
                            }

                            break;
                        case "acos":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalACos(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalACos(d1);
                                result.Push(res);
                            }

                            break;
                        case "atan":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalATan(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalATan(d1);
                                result.Push(res);
                            }

                            break;
                        case "acot":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalACot(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalACot(d1);
                                result.Push(res);
                            }
                            break;
                        case "sin":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalSin(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalSin(d1);
                                result.Push(res);
                            }
                            break;
                        case "cos":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalCos(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalCos(d1);
                                result.Push(res);
                            }
                            break;
                        case "tan":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalTan(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalTan(d1);
                                result.Push(res);
                            }
                            break;
                        case "cot":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalCot(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalCot(d1);
                                result.Push(res);
                            }
                            break;
                        case "log":
                            // log takes two arguments: the first may be a series or a number, and
                            // the second is read as a scalar in both branches.
                            SplitFuncStr(mystr, 2, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalLog(d0, d2);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalLog(d1, d2);
                                result.Push(res);
                            }
                            break;
                        case "ln":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalLn(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalLn(d1);
                                result.Push(res);
                            }
                            break;
                        case "abs":
                            String strd0 = "";
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d_0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalABS(d_0);
                                result.Push(res);
                            }
                            else
                            {
                                strd0 = parameters[0].ToString();
                                d1 = double.Parse(strd0.ToString());

                                object res = MarketFunctions.CalABS(d1);
                                result.Push(res);
                            }
                            break;
                        case "round":
                            // round takes a value and a digit count. The count is parsed as a
                            // double and truncated to int, so round(x,2.9) uses 2 digits.
                            SplitFuncStr(mystr, 2, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalRound(d0, (int)d2);
                                result.Push(res);
                            }
                            else
                            {

                                d1 = double.Parse(parameters[0].ToString());
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalRound(d1, (int)d2);
                                result.Push(res);
                            }
                            break;
                        // int and intpart share one branch.
                        case "int":
                        case "intpart":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalInt(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalInt(d1);
                                result.Push(res);
                            }
                            break;
                        case "trunc":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalTrunc(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalTrunc(d1);
                                result.Push(res);
                            }
                            break;
                        case "floor":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalFloor(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalFloor(d1);
                                result.Push(res);
                            }
                            break;
                        // ceil and ceiling share one branch.
                        case "ceil":
                        case "ceiling":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalCeil(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalCeil(d1);
                                result.Push(res);
                            }
                            break;
                        case "random":
                            // No arguments are split for random; any text inside the parentheses
                            // is ignored.
                            if (m_Random == null)
                                m_Random = new Random();
                            d1 = m_Random.NextDouble();
                            // The value comes from Random.NextDouble, so it lies in [0, 1). It is
                            // pushed as text, like a literal, giving one number rather than one
                            // per bar.
                            result.Push(d1.ToString());
                            break;
                        case "exp":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalExp(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalExp(d1);
                                result.Push(res);
                            }
                            break;
                        case "pow":
                            // pow(x,y): x may be a series or a number, and y is read as a scalar.
                            SplitFuncStr(mystr, 2, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalPow(d0, d2);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalPow(d1, d2);
                                result.Push(res);
                            }
                            break;
                        case "sqrt":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalSqrt(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalSqrt(d1);
                                result.Push(res);
                            }
                            break;
                        case "fracpart":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalFracpart(d0);
                                result.Push(res);
                            }
                            else
                            {

                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalFracpart(d1);
                                result.Push(res);
                            }
                            break;
                        case "max":
                            // max accepts a series or a number in either position. A number first
                            // with a series second is passed series first, and two scalars give
                            // one scalar.
                            SplitFuncStr(mystr, 2, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                if (parameters[1] is List<double>)
                                {
                                    List<double> d1s = (List<double>)parameters[1];
                                    object res = MarketFunctions.CalMax(d0, d1s);
                                    result.Push(res);
                                }
                                else
                                {
                                    d1 = double.Parse(parameters[1].ToString());
                                    object res = MarketFunctions.CalMax(d0, d1);
                                    result.Push(res);
                                }
                            }
                            else if (parameters[1] is List<double>)
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                List<double> d1s = (List<double>)parameters[1];
                                // The series is passed first even though it was the second
                                // argument, matching the CalMax(list, number) order used in the
                                // other mixed case.
                                object res = MarketFunctions.CalMax(d1s, d1);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalMax(d1, d2);
                                result.Push(res);
                            }
                            break;
                        case "min":
                            // min takes a series or a number first and reads the second argument
                            // as a scalar in both branches.
                            SplitFuncStr(mystr, 2, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalMin(d0, d2);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalMin(d1, d2);
                                result.Push(res);
                            }
                            break;
                        case "mod":
                            // mod(x,n) has the same shape as log: the second argument is read as a
                            // scalar in both branches.
                            SplitFuncStr(mystr, 2, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalMod(d0, d2);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                d2 = double.Parse(parameters[1].ToString());
                                object res = MarketFunctions.CalMod(d1, d2);
                                result.Push(res);
                            }
                            break;
                        case "reverse":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalReverse(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalReverse(d1);
                                result.Push(res);
                            }
                            break;
                        case "sgn":
                            SplitFuncStr(mystr, 1, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> d0 = (List<double>)parameters[0];
                                object res = MarketFunctions.CalSgn(d0);
                                result.Push(res);
                            }
                            else
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                object res = MarketFunctions.CalSgn(d1);
                                result.Push(res);
                            }
                            break;
                        case "ma":
                            // ma(x,n): x may be a nested series or a bare price name, which
                            // getDataList expands here. n is parsed as a double and truncated, so
                            // ma(c,5.7) uses 5.
                            SplitFuncStr(mystr, 2, out parameters);
                            List<double> tempList;
                            if (parameters[0] is List<double>)
                            {
                                tempList = (List<double>)parameters[0];
                            }
                            else
                            {
                                // A non-list first argument is treated as a price name; any other
                                // text expands to an empty list through getDataList.
                                string mystr2 = parameters[0].ToString();
                                tempList = getDataList(mystr2);
                            }
                            d2 = double.Parse(parameters[1].ToString());
                            result.Push(MarketFunctions.CalMA(tempList, (int)d2));
                            break;
                        case "sma":
                            // sma takes three arguments: a series or price name, then two numbers
                            // that are both truncated to int.
                            SplitFuncStr(mystr, 3, out parameters);
                            List<double> tempList2;
                            double dp;
                            if (parameters[0] is List<double>)
                            {
                                tempList2 = (List<double>)parameters[0];
                            }
                            else
                            {
                                string mystr2 = parameters[0].ToString();
                                tempList2 = getDataList(mystr2);
                            }
                            d2 = double.Parse(parameters[1].ToString());
                            dp = double.Parse(parameters[2].ToString());
                            result.Push(MarketFunctions.CalSMA(tempList2, (int)d2, (int)dp));
                            break;
                        case "ref":
                            // ref(x,n): x is handled as in ma, and the offset may be a plain
                            // number or a nested expression.
                            SplitFuncStr(mystr, 2, out parameters);
                            List<double> tempList3;
                            if (parameters[0] is List<double>)
                            {
                                tempList3 = (List<double>)parameters[0];
                            }
                            else
                            {
                                string mystr2 = parameters[0].ToString();
                                tempList3 = getDataList(mystr2);
                            }
                            // When the offset was evaluated as an expression, only its first
                            // element is used. For ref(c,1+1), "1+1" is evaluated to [2], so the
                            // offset is 2.
                            if (parameters[1] is List<double>)
                            {
                                List<double> tempList2_ = (List<double>)parameters[1];
                                d2 = double.Parse(tempList2_[0].ToString());
                            }
                            else
                            {
                                d2 = double.Parse(parameters[1].ToString());
                            }


                            result.Push(MarketFunctions.CalREF(tempList3, (int)d2));
                            break;
                        case "datacount":
                            SplitFuncStr(mystr, 1, out parameters);
                            // The count is of the bars being evaluated.
                            List<MarketData> t_mData = selfList;
                            result.Push(MarketFunctions.CalDATACOUNT(t_mData));
                            break;
                        case "sum":
                            SplitFuncStr(mystr, 2, out parameters);
                            // sum requires its first argument to already be a list, such as a
                            // nested expression or a list-valued parameter; a bare price name
                            // stays text and fails this cast. The count goes through int.Parse, so
                            // it must be integer text like 5, not 5.0.
                            List<double> t_list = (List<double>)parameters[0];
                            int t_Count = int.Parse(parameters[1].ToString());

                            result.Push(MarketFunctions.CalSum(t_list, t_Count));
                            break;
                        case "ema":
                            SplitFuncStr(mystr, 2, out parameters);
                            List<double> t_list4;
                            int t_Count2;
                            if (parameters[0] is List<double>)
                            {
                                t_list4 = (List<double>)parameters[0];
                            }
                            else
                            {
                                string mystr2 = parameters[0].ToString();
                                t_list4 = getDataList(mystr2);
                            }
                            // ema reads its period with int.Parse, so the period must be integer
                            // text. The series may be a nested expression or a bare price name.
                            t_Count2 = int.Parse(parameters[1].ToString());

                            result.Push(MarketFunctions.CalEMA(t_list4, t_Count2));
                            break;

                        case "if":
                            // if uses SplitFuncStrIf, which also evaluates and, or and not inside
                            // each argument. Afterwards each of the three arguments is a double, a
                            // List<double> or a value whose text parses as a number, and the
                            // branches below pick the CalIF overload from those types. For
                            // if(c>o,1,0) the condition is a list and both values are numeric
                            // strings, so the list-with-two-strings branch calls CalIF(list, 1,
                            // 0).
                            SplitFuncStrIf(mystr, 3, out parameters);

                            // A scalar condition, such as a parameter whose value is numeric text,
                            // pushes a scalar result here; the list checks that follow are skipped.
                            if (parameters[0] is double || parameters[0] is string)
                            {
                                d1 = double.Parse(parameters[0].ToString());
                                d2 = double.Parse(parameters[1].ToString());
                                d3 = double.Parse(parameters[2].ToString());
                                result.Push(MarketFunctions.CalIF(d1, d2, d3));
                            }
                            else if (parameters[0] is List<double> && parameters[1] is double && parameters[2] is double)
                            {
                                // Series condition with both values already boxed doubles.
                                List<double> t1 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                d3 = double.Parse(parameters[2].ToString());

                                result.Push(MarketFunctions.CalIF(t1, d2, d3));
                            }
                            else if (parameters[0] is List<double> && parameters[1] is string && parameters[2] is string)
                            {
                                List<double> t1 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                d3 = double.Parse(parameters[2].ToString());

                                result.Push(MarketFunctions.CalIF(t1, d2, d3));
                            }

                            else if (parameters[1] is List<double> && parameters[2] is List<double>)
                            {
                                // Both values are series, and the condition is cast to a list as
                                // well.
                                List<double> t1 = (List<double>)parameters[0];
                                List<double> t2 = (List<double>)parameters[1];
                                List<double> t3 = (List<double>)parameters[2];
                                result.Push(MarketFunctions.CalIF(t1, t2, t3));
                            }
                            else if (parameters[1] is string && parameters[2] is List<double>)
                            {
                                // Numeric text for the second argument and a series for the third.
                                List<double> t1 = (List<double>)parameters[0];
                                double t2 = double.Parse(parameters[1].ToString());
                                List<double> t3 = (List<double>)parameters[2];
                                result.Push(MarketFunctions.CalIF(t1, t2, t3));
                            }
                            else
                            {
                                // The remaining case: the second argument is cast to a series and
                                // the third is parsed as a number.
                                List<double> t1 = (List<double>)parameters[0];
                                List<double> t2 = (List<double>)parameters[1];
                                d1 = double.Parse(parameters[2].ToString());
                                result.Push(MarketFunctions.CalIF(t1, t2, d1));
                            }

                            break;
                        case "hhv":
                            SplitFuncStr(mystr, 2, out parameters);

                            // hhv(x,n): x may be a series or a bare price name, and n is truncated
                            // to int.
                            if (parameters[0] is List<double>)
                            {
                                List<double> t1 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                result.Push(MarketFunctions.CalHHV(t1, (int)d2));

                            }
                            else
                            {
                                string tet = parameters[0].ToString();
                                List<double> t1 = getDataList(tet);
                                d2 = double.Parse(parameters[1].ToString());
                                result.Push(MarketFunctions.CalHHV(t1, (int)d2));
                            }

                            break;

                        case "llv":
                            // llv handles its arguments the same way as hhv.
                            SplitFuncStr(mystr, 2, out parameters);
                            if (parameters[0] is List<double>)
                            {
                                List<double> t1 = (List<double>)parameters[0];
                                d2 = double.Parse(parameters[1].ToString());
                                result.Push(MarketFunctions.CalLLV(t1, (int)d2));

                            }
                            else
                            {
                                string tet = parameters[0].ToString();
                                List<double> t1 = getDataList(tet);
                                d2 = double.Parse(parameters[1].ToString());
                                result.Push(MarketFunctions.CalLLV(t1, (int)d2));
                            }

                            break;

                        case "sd":
                            // sd takes three arguments, and they reach CalSD in a different order:
                            // the second argument first, then the first one, then the period.
                            SplitFuncStr(mystr, 3, out parameters);
                            // The first argument is always expanded through getDataList from its
                            // text, so it is expected to be a bare price name; a list here prints
                            // as its type name and yields an empty series.
                            string ts = parameters[0].ToString();
                            List<double> t2_ = getDataList(ts);

                            ts = parameters[1].ToString();
                            // The second argument must already be a list, for example a nested
                            // expression.
                            List<double> t1_ = (List<double>)parameters[1];
                            d2 = double.Parse(parameters[2].ToString());
                            result.Push(MarketFunctions.CalSD(t1_, t2_, (int)d2));
                            break;

                        case "isup":
                            // isup and isdown ignore any arguments and pass the open and close
                            // series of the current bars.
                            List<double> tc = getDataList("o");
                            List<double> eo = getDataList("c");
                            result.Push(MarketFunctions.CalIsUp(tc, eo));
                            break;
                        case "isdown":
                             // Reuses the locals declared in the isup branch; both branches read
                             // the same two series.
                             tc = getDataList("o");
                             eo = getDataList("c");
                            result.Push(MarketFunctions.CalIsDown(tc, eo));
                            break;
                        
                        case "std":
                            SplitFuncStr(mystr, 2, out parameters);
                            List<double> tc_;
                            // std accepts its series and period in either order: if the first
                            // argument is not a list, the second is taken as the series and the
                            // first as the period.
                            if (parameters[0] is List<double>)
                            {
                                tc_ = (List<double>)parameters[0];
                                d1 = double.Parse(parameters[1].ToString());
                            }
                            else
                            {
                                tc_ = (List<double>)parameters[1];
                                d1 = double.Parse(parameters[0].ToString());
                            }
                            result.Push(MarketFunctions.CallIsSTD(tc_, (int)d1));
                            break;
                        case "sar":
                            SplitFuncStr(mystr, 3, out parameters);

                            // sar reads three integer texts with int.Parse and works on the bars
                            // themselves rather than on a series argument.
                            int n = int.Parse(parameters[0].ToString());
                            int step = int.Parse(parameters[1].ToString());
                            int maxreck = int.Parse(parameters[2].ToString());
                            // The largest par_Type "1" parameter value, truncated, is passed along
                            // as a length. It depends on ParList, not on the formula.
                            int mLeng=CalMaxParm();
                            result.Push(MarketFunctions.CallSAR(selfList, n, step, maxreck, mLeng));
                            break;
                        
                        case "dma":
                            SplitFuncStr(mystr, 2, out parameters);
                            // dma requires a list as its first argument, such as a nested
                            // expression, and throws otherwise; the second argument is parsed as a
                            // number.
                            if (parameters[0] is List<double>)
                            {
                                List<double> t0 = (List<double>)parameters[0];
                                d1 = double.Parse(parameters[1].ToString());
                                result.Push(MarketFunctions.CallDMA(t0, d1));
                            }
                            else
                            {
                                throw new Exception("调用方法DMA的参数出错！：");
                            }
                            break;
                        case "count":
                            SplitFuncStr(mystr, 2, out parameters);
                            // count also requires a list first and truncates its second argument
                            // to int.
                            if (parameters[0] is List<double>)
                            {
                                List<double> t0 = (List<double>)parameters[0];
                                d1 = double.Parse(parameters[1].ToString());
                                result.Push(MarketFunctions.CallCount(t0, (int)d1));
                            }
                            else
                            {
                                throw new Exception("调用方法COUNT的参数出错！：");
                            }
                            break;
                        case "avedev":
                            SplitFuncStr(mystr, 2, out parameters);
                            // avedev also requires a list first and truncates its period to int.
                            if (parameters[0] is List<double>)
                            {
                                List<double> t0 = (List<double>)parameters[0];
                                d1 = double.Parse(parameters[1].ToString());
                                result.Push(MarketFunctions.CallIsAvedev(t0, (int)d1));
                            }
                            else
                            {
                                throw new Exception("调用方法COUNT的参数出错！：");
                            }
                            break;
                        case "expmema":
                            SplitFuncStr(mystr, 2, out parameters);
                            List<double> t5;
                            int t6;
                            // expmema handles its arguments like ema: a series or price name, then
                            // integer text for the period.
                            if (parameters[0] is List<double>)
                            {
                                t5 = (List<double>)parameters[0];
                            }
                            else
                            {
                                string mystr2 = parameters[0].ToString();
                                t5 = getDataList(mystr2);
                            }
                            t6 = int.Parse(parameters[1].ToString());
                            result.Push(MarketFunctions.CalExpmema(t5, t6));
                            break;


                        default:
                            // An unknown name throws with the name appended to the message;
                            // CalExpression then replaces this with its generic error.
                            throw new Exception("未定义的函数：" + funcName);
                    }
                }
            }
            // The last value on the stack is the result, and any values left below it are
            // discarded. An empty formula leaves the stack empty, so Pop throws
            // InvalidOperationException.
            object obj = result.Pop();
            // A series result is returned as it is.
            if (obj is List<double>)
            {
                List<double> d_result_0 = (List<double>)obj;
                return d_result_0;
            }
            else if (obj is List<object>)
            {
                List<double> d_result_0 = (List<double>)obj;
                return d_result_0;
            }
            else if (obj is double)
            {
                // A boxed double becomes a one-element list, so "2*3" returns [6].
                List<double> d_result_1 = new List<double>();
                d_result_1.Add((double)obj);
                return d_result_1;
            }
            else if (obj is string)
            {
                // A numeric string, such as a bare literal "5" or a random() value, is parsed into
                // a one-element list.
                List<double> d_result_1 = new List<double>();
                d_result_1.Add(double.Parse(obj.ToString()));
                return d_result_1;
            }
            else if (obj is char)
            {
                char b_result = (char)obj;
                List<double> d_result_1 = new List<double>();
                if (b_result == 'T')
                    d_result_1.Add(1);
                else
                    d_result_1.Add(0);

                return d_result_1;
            }
            else
                return null;

        }
        /// <summary>
        /// 对IF表达式进行分析分割
        /// </summary>
        /// <param name="funcstr"></param>
        /// <param name="paramCount"></param>
        /// <param name="parameters"></param>
        private void SplitFuncStrIf(string funcstr, int paramCount, out List<object> parameters)
        {
            // Splits the arguments of an if(...) call and turns each of the first paramCount
            // arguments into a double, a numeric text or a series for the if case.
            parameters = new List<object>();
            int Start = funcstr.IndexOf('(', 0);
            // Takes the text between the first '(' and the final character, which is taken to be
            // the closing ')': "if(c>o,1,0)" gives "c>o,1,0".
            string tempstr = funcstr.Substring(Start + 1, funcstr.Length - Start - 2);
            // With one argument, the whole inner text is kept as it is, without a parameter
            // lookup.
            if (paramCount == 1)
            {
                parameters.Add(tempstr);
            }
            else
            {
                int c = 0;
                int start = 0;
                int args = 0;
                //获得parCount 多个参数

                for (int i = 0; i <= tempstr.Length - 1; i++)
                {
                    // Depth counter, so that commas inside nested calls, such as the one in
                    // max(c,o), do not split the outer arguments.
                    if (tempstr[i] == '(')
                        c++;
                    else if (tempstr[i] == ')')
                        c--;
                    else if (tempstr[i] == ',')
                    {
                        // Only a comma at depth 0 ends an argument: "max(c,o),1,0" splits into
                        // "max(c,o)", "1" and "0".
                        if (c == 0)
                        {
                            string new_s = tempstr.Substring(start, i - start);
                            // A piece that names a parameter becomes that parameter's value. Other
                            // text, including expressions, stays as a string for the loop below.
                            object tempv = findParmaterValue(new_s);
                            parameters.Add(tempv);
                            args++;
                            start = i + 1;
                        }
                    }
                }
                // The text after the last top-level comma is the final argument; a trailing comma
                // adds nothing.
                if (start < tempstr.Length)
                {
                    string new_s = tempstr.Substring(start);
                    object tempv = findParmaterValue(new_s);
                    parameters.Add(tempv);
                }
            }
            // Exactly paramCount arguments are processed. Fewer pieces than that make the list
            // indexer throw, and extra pieces are left untouched.
            for (int i = 0; i <= paramCount - 1; i++)
            {
                // Doubles and lists need no further work.
                if ((parameters[i] is double) || (parameters[i] is List<double>))
                {
                    continue;
                }
                else
                {
                    double dtemp;
                    // Numeric text is kept as a string; the if case parses it later.
                    if (double.TryParse(parameters[i].ToString(), out  dtemp))
                    {
                        continue;
                    }
                    string tmpStr = parameters[i].ToString();
                    // Text containing "if" anywhere is a nested if and is evaluated whole by a
                    // nested evaluator, so any and, or and not inside it are handled at that
                    // deeper level.
                    if (tmpStr.IndexOf("if") == -1)
                    {
                        // The keywords are found by plain substring search and checked in the
                        // order and, or, not. The text is split at the first "and", and each side
                        // is evaluated as its own formula.
                        if (tmpStr.IndexOf("and") != -1)
                        {
                            int position = tmpStr.IndexOf("and");
                            string str1 = tmpStr.Substring(0, position);
                            string str2 = tmpStr.Substring(position + 3);
                            // The nested evaluator shares both parameter lists and, through
                            // CalExpression, the current bars, so each side sees the same data.
                            // Its errors come back wrapped by that method.
                            ZDMarketExpression me1 = new ZDMarketExpression();
                            me1.ParList = parList;
                            me1.DrawParList = drawParList;
                            List<double> templ1 = me1.CalExpression(selfList, str1);
                            List<double> templ2 = me1.CalExpression(selfList, str2);
                            List<double> templ3 = new List<double>();
                            // The combined series has the shorter side's length.
                            int tempsub = templ1.Count();
                            if (tempsub > templ2.Count())
                            {
                                tempsub = templ2.Count();
                            }
                            for (int j = 0; j < tempsub; j++)
                            {
                                // An element is 1 only when both sides are exactly 1: [1, 0, 1]
                                // and [1, 1] give [1, 0].
                                if ((templ1[j] == 1) && (templ2[j] == 1))
                                {
                                    templ3.Add(1.0);
                                }
                                else
                                {
                                    templ3.Add(0.0);
                                }
                            }
                            parameters[i] = templ3;
                        }
                        else if (tmpStr.IndexOf("or") != -1)
                        {
                            // "or" is checked only when no "and" is present, and the split is at
                            // its first occurrence.
                            int position = tmpStr.IndexOf("or");
                            string str1 = tmpStr.Substring(0, position);
                            string str2 = tmpStr.Substring(position + 2);
                            ZDMarketExpression me1 = new ZDMarketExpression();
                            me1.ParList = parList;
                            me1.DrawParList = drawParList;
                            List<double> templ1 = me1.CalExpression(selfList, str1);
                            List<double> templ2 = me1.CalExpression(selfList, str2);
                            List<double> templ3 = new List<double>();
                            int tempsub = templ1.Count();
                            if (tempsub > templ2.Count())
                            {
                                tempsub = templ2.Count();
                            }
                            for (int j = 0; j < tempsub; j++)
                            {
                                // An element is 1 where either side is exactly 1: [0, 1, 0] or [1,
                                // 0] gives [1, 1].
                                if ((templ1[j] == 1) || (templ2[j] == 1))
                                {
                                    templ3.Add(1.0);
                                }
                                else
                                {
                                    templ3.Add(0.0);
                                }
                            }
                            parameters[i] = templ3;
                        }
                        else if (tmpStr.IndexOf("not") != -1)
                        {

                            // Only the text after the first "not" is evaluated; anything before it
                            // is dropped.
                            int position = tmpStr.IndexOf("not");
                            string str2 = tmpStr.Substring(position + 3);
                            ZDMarketExpression me1 = new ZDMarketExpression();
                            me1.ParList = parList;
                            me1.DrawParList = drawParList;
                            List<double> templ2 = me1.CalExpression(selfList, str2);

                            List<double> templ3 = new List<double>();
                            int tempsub = templ2.Count();
                            for (int j = 0; j < tempsub; j++)
                            {
                                // An element of exactly 1 becomes 0 and every other value becomes
                                // 1, so [1, 0, 2] becomes [0, 1, 1].
                                if (templ2[j] == 1)
                                {
                                    templ3.Add(0.0);
                                }
                                else
                                {
                                    templ3.Add(1.0);
                                }
                            }
                            parameters[i] = templ3;
                        }
                        else
                        {
                            // Any other text, such as a comparison like c>o, is evaluated as an
                            // ordinary formula into a series.
                            ZDMarketExpression me1 = new ZDMarketExpression();
                            me1.ParList = parList;
                            me1.DrawParList = drawParList;
                            List<double> templ1 = me1.CalExpression(selfList, parameters[i].ToString());
                            parameters[i] = templ1;
                        }
                    }
                    else
                    {
                        ZDMarketExpression me1 = new ZDMarketExpression();
                        me1.ParList = parList;
                        me1.DrawParList = drawParList;
                        List<double> templ1 = me1.CalExpression(selfList, parameters[i].ToString());
                        parameters[i] = templ1;
                    }

                }
            }
        }
        /// <summary>
        /// 对函数的参数进行分析
        /// </summary>
        /// <param name="funcstr"></param>
        /// <param name="paramCount"></param>
        /// <param name="parameters"></param>
        private void SplitFuncStr(string funcstr, int paramCount, out List<object> parameters)
        {
            // Splits a function call's arguments like SplitFuncStrIf, then evaluates each argument
            // that is not numeric text, a bare price name or a list.
            parameters = new List<object>();
            int Start = funcstr.IndexOf('(', 0);
            string tempstr = funcstr.Substring(Start + 1, funcstr.Length - Start - 2);
            // A single-argument call keeps its whole inner text, so abs(c-o) receives "c-o", which
            // the loop below evaluates.
            if (paramCount == 1)
            {
                parameters.Add(tempstr);
            }
            else
            {
                int c = 0;
                int start = 0;
                int args = 0;
                //获得parCount 多个参数

                for (int i = 0; i <= tempstr.Length - 1; i++)
                {
                    // The depth counting matches SplitFuncStrIf: for sma(ma(c,5),3,1) the inner
                    // text "ma(c,5),3,1" splits into "ma(c,5)", "3" and "1".
                    if (tempstr[i] == '(')
                        c++;
                    else if (tempstr[i] == ')')
                        c--;
                    else if (tempstr[i] == ',')
                    {
                        if (c == 0)
                        {
                            string new_s = tempstr.Substring(start, i - start);
                            // Parameter names become their stored values here, so a list-valued
                            // parameter passes straight through the loop below.
                            object tempv = findParmaterValue(new_s);
                            parameters.Add(tempv);
                            args++;
                            start = i + 1;
                        }
                    }
                }
                if (start < tempstr.Length)
                {
                    string new_s = tempstr.Substring(start);
                    object tempv = findParmaterValue(new_s);
                    parameters.Add(tempv);
                }
            }

            // Arguments are checked in order. A bare price name or a list is left as it is, and
            // the scan goes on to the later arguments.
            for (int i = 0; i <= paramCount - 1; i++)
            {
                double tempd;
                // Numeric text, such as "5", stays a string for the caller to parse.
                if (!double.TryParse(parameters[i].ToString(), out tempd))
                {
                    if (parameters[i].ToString() == "close" || parameters[i].ToString() == "high" || parameters[i].ToString() == "open" ||
                 parameters[i].ToString() == "low" || parameters[i].ToString() == "vol" || parameters[i].ToString() == "amount" || parameters[i].ToString() == "c" ||
                 parameters[i].ToString() == "h" || parameters[i].ToString() == "o" || parameters[i].ToString() == "l" || parameters[i].ToString() == "v" || parameters[i].ToString() == "a")
                    {
                        continue;
                    }

                    if (parameters[i] is List<double>)
                    {
                        continue;
                    }
                    // Everything else is evaluated by a nested evaluator over the same bars and
                    // parameter lists, and the argument becomes the resulting series. A failure
                    // inside surfaces as CalExpression's generic error.
                    ZDMarketExpression me = new ZDMarketExpression();
                    me.ParList = parList;
                    me.DrawParList = drawParList;
                    List<double> templ = me.CalExpression(selfList, parameters[i].ToString());
                    parameters[i] = templ;
                }
            }
        }

        /// <summary>
        /// 把中缀表达式转换成后缀表达式
        /// </summary>
        /// <param name="expr"></param>
        /// <returns></returns>
        private Stack ConvertExprBack(string expr)
        {
            // Infix to postfix conversion. Output tokens are pushed onto result in order, so the
            // first token ends up at the bottom. opStack holds '(' and arithmetic operators as
            // chars and comparisons as strings, and names and whole function calls are emitted as
            // single string tokens.
            Stack result = new Stack();
            Stack opStack = new Stack();
            string tempstr = "";
            int p = 0;
            // The loop index jumps forward past multi-character tokens using the endPos values
            // returned by the GetComplete methods.
            for (int i = 0; i <= expr.Length - 1; i++)
            {
                char c = expr[i];
                // 获得下一个字符的类型
                LetterType lt = JudgeLetterType(c, expr, i);
                if (lt == LetterType.Number)
                {
                    // Collects the digits and dots that follow, plus a leading sign. In "2*-3" the
                    // '-' is classified as the start of a number because a digit follows, giving
                    // the token "-3".
                    GetCompleteNumber(expr, i, out tempstr, out p);
                    result.Push(tempstr);
                    // p is the last character of the number, and the loop's own increment moves
                    // past it.
                    i = p;
                }
                else if (lt == LetterType.LeftBrace)
                {
                    // 开括号
                    opStack.Push(c);
                }
                else if (lt == LetterType.RightBrace)
                {
                    // 闭括号
                    // 遇到闭括号后，弹出运算符直到遇到开括号
                    while (opStack.Count > 0)
                    {
                        // Pops operators to the output until the matching '(', which is discarded;
                        // comparison strings inside the group are emitted too. An unmatched ')'
                        // empties the whole stack into the output.
                        if (opStack.Peek().ToString() == "(")
                        {
                            opStack.Pop();
                            break;
                        }
                        else
                        {
                            result.Push(opStack.Pop());
                        }
                    }
                }
                else if (lt == LetterType.SimpleOp)
                {
                    // 运算符
                    // 如果开括号之上没有运算符时，直接将运算符压入栈顶
                    if (opStack.Count == 0)
                        opStack.Push(c);
                    else
                    {
                        // The operator stack can also hold comparison strings. They bind looser than
                        // any arithmetic operator, so one on top is treated like '('.
                        char opTop = opStack.Peek() is char ? (char)opStack.Peek() : '(';
                        // With '(' or a comparison on top, a new arithmetic operator is pushed
                        // without popping anything.
                        if (opTop == '(')
                            opStack.Push(c);
                        else
                        {
                            // 如果运算符的优先级比栈顶运算符的优先级高则直接压入栈
                            // An equal priority pops first, so "a-b-c" groups left to right; '^'
                            // is always pushed, so it binds tighter than '/'.
                            if (GetPriority(c) > GetPriority(opTop) || c == '^')
                                opStack.Push(c);
                            else
                            {
                                // For "2+3*4-1", '-' pops '*' and then '+', both with priority 0
                                // or higher, before being pushed, giving 2 3 4 * + 1 -.
                                while (opStack.Count > 0)
                                {
                                    //否则依次将优先级高与此运算符的运算符弹出栈
                                    object obj = opStack.Peek();
                                    // Popping stops at '(', at a comparison or at an operator with
                                    // a lower priority than c.
                                    if (obj is char && GetPriority((char)obj) >= GetPriority(c))
                                    {
                                        // '(' has priority 2 in GetPriority, so this text check is
                                        // what stops the popping at a group boundary.
                                        if (obj.ToString() != "(")
                                            result.Push(opStack.Pop());
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    else
                                        // 到一个最大运算符直接退出判断
                                        break;
                                }
                                // 最后将运算符压入栈
                                opStack.Push(c);
                            }
                        }
                    }
                }
                else if (lt == LetterType.ANDOrLetter)
                {
                    string andorstr = "";
                    // Looks one character ahead to join two-character comparisons such as ">=" or
                    // "!=". A comparison character at the very end of the formula has no next
                    // character, and this index throws.
                    char c_page = expr[i + 1];
                    if (c_page == '=' || c_page == '>' || c_page == '<')
                    {
                        // The second character is consumed here, and the loop increment skips past
                        // it, so ">=" becomes a single string token.
                        andorstr = c + c_page.ToString();
                        i++;
                    }
                    else
                        andorstr = c.ToString();
                    // Arithmetic operators stacked since the last '(' or comparison bind tighter,
                    // so they are emitted first and "c-o>0" compares c-o with 0.
                    while (opStack.Count > 0 && opStack.Peek() is char && (char)opStack.Peek() != '(')
                        result.Push(opStack.Pop());
                    // Comparisons go onto the stack as strings and leave it only at a ')' or at
                    // the end of the formula, because the popping loops for arithmetic and
                    // comparisons stop at non-char entries.
                    opStack.Push(andorstr);
                }
                else if (lt == LetterType.Function)
                {
                    // Letters start either a name or a call. flag is the next '(' anywhere to the
                    // right, which may belong to a later group rather than to this name.
                    int flag = expr.IndexOf('(', i, expr.Length - i);
                    if (flag == -1)
                    {
                        //在这里查找是否为参数

                        GetCompleteFunction(expr, i, out tempstr, out p);
                        // No '(' remains, so only isup or isdown written as the whole formula
                        // produce a token here; anything else falls through to the name lookup.
                        if (tempstr != "")
                        {
                            result.Push(tempstr);
                            i = p;
                        }
                        else
                        {
                            // GetCompletePar reads the name up to the next operator, bracket or
                            // comparison character.
                            GetCompletePar(expr, i, out tempstr, out p);
                            // A name is emitted only if it is a parameter or a price field.
                            // Otherwise nothing is emitted and i is not advanced, so scanning
                            // resumes at the next character of the same name.
                            if (findParamterName(tempstr))
                            {
                                result.Push(tempstr);
                                i = p;
                            }
                            else if (findMarketParamterName(tempstr))
                            {
                                result.Push(tempstr);
                                i = p;
                            }
                        }
                    }
                    else
                    {
                        string tempfunStr = "";
                        // The text between this letter and that '(' decides between a call and a
                        // plain name.
                        if (flag - i > 0)
                        {
                            tempfunStr = expr.Substring(i, flag - i);
                        }

                        // No operator or bracket lies in between, so the '(' opens this call's
                        // argument list. For "ma(c,5)+1" the whole "ma(c,5)" is emitted as one
                        // token, and i moves to its ')'.
                        if (doFunctionName(tempfunStr) == false)
                        {
                            GetCompleteFunction(expr, i, out tempstr, out p);
                            if (tempstr != "")
                            {
                                result.Push(tempstr);
                                i = p;
                            }
                        }
                        else
                        {
                            // An operator lies in between, as in "c>ma(c,5)", so the letters form
                            // a plain name ("c") that ends at the operator.
                            GetCompletePar(expr, i, out tempstr, out p);
                            if (findParamterName(tempstr))
                            {
                                result.Push(tempstr);
                                i = p;
                            }
                            else if (findMarketParamterName(tempstr))
                            {
                                result.Push(tempstr);
                                i = p;
                            }
                        }
                    }


                }
            }
            // 将栈中的运算符全部弹出
            while (opStack.Count > 0)
            {
                // The remaining operators are emitted from the top of the stack down.
                result.Push(opStack.Pop());
            }
            return result;
        }
        /// <summary>
        /// 根据表达式和当前位置判断字符类型
        /// </summary>
        /// <param name="c"></param>
        /// <param name="expr"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        private LetterType JudgeLetterType(char c, string expr, int pos)
        {
            // Classifies the character at pos using its neighbours; the neighbours matter only to
            // tell a sign from a binary '+' or '-'.
            string A = "*/^";
            // Single comparison characters. ConvertExprBack joins a following '=', '>' or '<' to
            // form the full operator.
            if (c == '>' || c == '<' || c == '!' || c == '=')
                return LetterType.ANDOrLetter;
            else if ((c <= '9' && c >= '0') || c == '.')//海量起始判断条件
                return LetterType.Number;
            else if (c == '(')
                return LetterType.LeftBrace;
            else if (c == ')')
                return LetterType.RightBrace;
            else if (A.IndexOf(c) >= 0)
                return LetterType.SimpleOp;
            else if (c == '-' || c == '+')
            {
                // A sign at the very start is read as part of a number. If no digit follows, the
                // token is the bare sign, and Calc_Internal applies it as a unary operator to the
                // next token.
                if (pos == 0)
                    return LetterType.Number;
                else
                {
                    char lastc = expr[pos - 1];
                    // After a digit, a name or ')' the sign is a binary operator, as in "2-1", "c-1" or "(c)-1".
                    if (lastc <= '9' && lastc >= '0')
                        return LetterType.SimpleOp;
                    else if (lastc == ')' || (lastc >= 'a' && lastc <= 'z'))
                        return LetterType.SimpleOp;
                    else
                    {
                        // After any other character, such as '(' or an operator, a digit next
                        // means a signed literal: for "(-2)" the token is "-2". A sign as the last
                        // character indexes past the end here.
                        lastc = expr[pos + 1];
                        if (lastc <= '9' && lastc >= '0')
                            return LetterType.Number;
                        else
                            return LetterType.SimpleOp;
                    }
                }
            }
            else
                return LetterType.Function;
        }
        /// <summary>
        /// 根据单个字母判断其类型
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private LetterType JudgeLetterType(char c)
        {
            // Context-free classifier used while scanning inside a token. '+' and '-' are always
            // operators here, and letters, commas and comparison characters all count as Function.
            string A = "+-*/^";
            //海量起始判断条件
            if ((c <= '9' && c >= '0') || c == '.')
                return LetterType.Number;
            else if (c == '(')
                return LetterType.LeftBrace;
            else if (c == ')')
                return LetterType.RightBrace;
            else if (A.IndexOf(c) >= 0)
                return LetterType.SimpleOp;
            else
                return LetterType.Function;

        }
        /// <summary>
        /// 根据读出的字符串来判断其类型
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private LetterType JudgeLetterType(string s)
        {
            //海量起始判断条件
            if (s == "close" || s == "high" || s == "low" || s == "vol" || s == "amount" || s == "open" ||
                s == "c" || s == "h" || s == "l" || s == "v" || s == "a"|| s == "o")
            {
                return LetterType.MarketData;
            }
            else if (s == ">" || s == ">=" || s == "<" || s == "<=" || s == "!=" || s == "==")
                return LetterType.ANDOrLetter;
            else
            {
                // Tokens that are neither price names nor comparisons are classified by their
                // first character.
                char c = s[0];
                if (c == '-' || c == '+')
                {
                    // A sign followed by more characters is a signed literal such as "-3"; a lone
                    // sign is the unary operator token emitted for a leading '-' or '+'.
                    if (s.Length > 1)
                    {
                        return LetterType.Number;
                    }
                    else
                    {
                        return LetterType.SimpleOp;
                    }
                }
                string A = "+-*/^";
                if ((c <= '9' && c >= '0') || c == '.')
                    return LetterType.Number;
                else if (c == '(')
                    return LetterType.LeftBrace;
                else if (c == ')')
                    return LetterType.RightBrace;
                else if (A.IndexOf(c) >= 0)
                    return LetterType.SimpleOp;
                else
                {
                    // The parameter lookup comes after the price-name test, so a parameter named
                    // like a price field, such as c, is never found here. Function tokens also
                    // reach this lookup after getParamterName cuts them at '('.
                    if (findParamterName(s))
                    {
                        return LetterType.MarketParamter;
                    }
                    else
                    {
                        return LetterType.Function;
                    }
                }
            }

        }

        /// <summary>
        /// Priorities are '+' and '-' 0, '*' 1, '/' 2, and every other character, including '^' and
        /// '(', 2. Because '/' ranks above '*', "a*b/c" becomes a b c / *, which is mathematically
        /// the same value as left-to-right grouping.
        /// </summary>
        private int GetPriority(char c)
        {
            if (c == '+' || c == '-')
                return 0;
            else if (c == '*')
                return 1;
            else if (c == '/')
                return 2;
            else
                return 2;
        }
        /// <summary>
        /// 获取完整函数
        /// </summary>
        /// <param name="expr"></param>
        /// <param name="startPos"></param>
        /// <param name="funcStr"></param>
        /// <param name="endPos"></param>
        private void GetCompleteFunction(string expr, int startPos, out string funcStr, out int endPos)
        {
            // Returns the substring from startPos through the ')' that brings the bracket depth
            // back to 0, together with that ')' index.
            int op = 0;
            // 通过计算括号是否匹配来获取完整函数
            for (int i = startPos; i <= expr.Length - 1; i++)
            {
                char c = expr[i];
                LetterType lt = JudgeLetterType(c);
                if (lt == LetterType.LeftBrace)
                    op += 1;
                else if (lt == LetterType.RightBrace)
                {
                    op -= 1;
                    if (op == 0)
                    {
                        // For "ma(ma(c,5),3)+1" starting at 0, the depth reaches 0 at index 12, so
                        // the token is "ma(ma(c,5),3)".
                        endPos = i;
                        funcStr = expr.Substring(startPos, endPos - startPos + 1);
                        return;
                    }
                }
            }
            // No balanced call was found. Only when the whole formula is exactly isup or isdown is
            // a call token made up, with endPos beyond the formula's last index so the scan stops;
            // otherwise an empty string and -1 tell the caller that nothing was read.
            if (expr == "isup" || expr == "isdown")
            {
                funcStr = expr + "(";
                endPos = funcStr.Length;
            }
            else
            {
                funcStr = "";
                endPos = -1;
            }
        }
        /// <summary>
        /// 获取单个数字
        /// </summary>
        /// <param name="expr"></param>
        /// <param name="startPos"></param>
        /// <param name="numberStr"></param>
        /// <param name="endPos"></param>
        private void GetCompleteNumber(string expr, int startPos, out string numberStr, out int endPos)
        {
            // Reads a number starting at startPos. The first character is taken as it is, so a
            // leading sign is included, and digits and dots follow until any other character.
            // Several dots are accepted here and fail later at double.Parse.
            char c = expr[startPos];
            for (int i = startPos + 1; i <= expr.Length - 1; i++)
            {
                char tempc = expr[i];
                // Stops at the first character that is not a digit or '.', so "3.5*c" gives "3.5"
                // with endPos 2.
                if (JudgeLetterType(tempc) != LetterType.Number)
                {
                    endPos = i - 1;
                    numberStr = expr.Substring(startPos, endPos - startPos + 1);
                    return;
                }
            }
            // The number runs to the end of the formula.
            numberStr = expr.Substring(startPos);
            endPos = expr.Length - 1;
        }
        /// <summary>
        /// 获取单个参数
        /// </summary>
        /// <param name="expr"></param>
        /// <param name="startPos"></param>
        /// <param name="numberStr"></param>
        /// <param name="endPos"></param>
        private void GetCompletePar(string expr, int startPos, out string numberStr, out int endPos)
        {
            // Reads a name from startPos. It continues through digits, letters and any other
            // character that the one-character classifier calls Function, and it stops before an
            // operator, a bracket or a comparison character. "vol>ma(vol,5)" gives "vol" with
            // endPos 2.
            char c = expr[startPos];
            for (int i = startPos + 1; i <= expr.Length - 1; i++)
            {
                char tempc = expr[i];
                if (JudgeLetterType(tempc) != LetterType.Number)
                {

                    if (JudgeLetterType(tempc) != LetterType.Function)
                    {
                        endPos = i - 1;
                        numberStr = expr.Substring(startPos, endPos - startPos + 1);
                        return;
                    }
                    else
                    {
                        // Comparison characters count as Function in the one-character classifier,
                        // so this check is what ends a name before '>', '<', '=' or '!'.
                        if (tempc == '>' || tempc == '<' || tempc == '=' || tempc == '!')
                        {

                            endPos = i - 1;
                            numberStr = expr.Substring(startPos, endPos - startPos + 1);
                            return;
                        }
                    }
                }
            }
            numberStr = expr.Substring(startPos);
            endPos = expr.Length - 1;
        }
        /// <summary>
        /// 根据识别出的字符串获得其行情数据的List
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private List<double> getDataList(string dataType)
        {
            // Builds a new list with one value per bar, in bar order. An unrecognised name yields
            // an empty list.
            List<double> data = new List<double>();
            if (dataType == "close" || dataType == "c")
                foreach (MarketData md in selfList)
                {
                    data.Add(md.closePrice);
                }
            else if (dataType == "high" || dataType == "h")
                foreach (MarketData md in selfList)
                {
                    data.Add(md.highPrice);
                }
            else if (dataType == "low" || dataType == "l")
                foreach (MarketData md in selfList)
                {
                    data.Add(md.lowPrice);
                }
            else if (dataType == "open" || dataType == "o")
                foreach (MarketData md in selfList)
                {
                    data.Add(md.openPrice);
                }
            else if (dataType == "vol" || dataType == "v")
                foreach (MarketData md in selfList)
                {
                    data.Add(md.tradeVol);
                }
            else if (dataType == "amount" || dataType == "a")
                foreach (MarketData md in selfList)
                {
                    // "amount" and "a" read holdVol.
                    data.Add(md.holdVol);
                }

            return data;
        }
        /// <summary>
        /// Resolves a parameter name to its stored value, searching parList before drawParList with
        /// case-insensitive matching. Only the part before the first '(', '+', '-', '*' or '/' is
        /// used as the name, so for "n*2" the lookup uses n. When nothing matches, the original
        /// text is returned, not the shortened name.
        /// </summary>
        private object findParmaterValue(string pName)
        {
            //防止参数中带有 +-* /等其他字符的情况
            string tName = getParamterName(pName);
            // Needs ParList to have been set. A match here wins over a drawing parameter of the
            // same name.
            Paramter p = parList.Find(new Predicate<Paramter>(delegate(Paramter p2) { return p2.par_Name.Equals(tName, StringComparison.CurrentCultureIgnoreCase); }));
            if (p != null)
            {
                return p.par_Value;
            }
            else
            {
                DrawParamter dp = drawParList.Find(new Predicate<DrawParamter>(delegate(DrawParamter p2) { return p2.par_Name.Equals(tName, StringComparison.CurrentCultureIgnoreCase); }));
                if ((dp != null))
                {
                    return dp.par_value;
                }
                else
                    return pName;
            }
            
        }
        /// <summary>
        /// Same lookup as findParmaterValue, returning only whether a match exists.
        /// </summary>
        private bool findParamterName(string pName)
        {
         
            //防止参数中带有 +-* /等其他字符的情况
            pName = getParamterName(pName);
            Paramter p = parList.Find(new Predicate<Paramter>(delegate(Paramter p2) { return p2.par_Name.Equals(pName, StringComparison.CurrentCultureIgnoreCase); }));
            if (p != null)
            {
                return true;
            }
            else
            {
                DrawParamter dp = drawParList.Find(new Predicate<DrawParamter>(delegate(DrawParamter p2) { return p2.par_Name.Equals(pName, StringComparison.CurrentCultureIgnoreCase); }));
                if ((dp != null))
                {
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Cuts the text at the first '(', then at the first '+', '-', '*' and '/' in turn, keeping
        /// what comes before each. "n*2+1" becomes "n*2" and then "n"; '^' and comparison
        /// characters are not cut.
        /// </summary>
        private string getParamterName(string pName)
        {
            string tempName = pName;
            int index = 0;
            index = tempName.IndexOf("(");
            while (index != -1)
            {
                tempName = tempName.Substring(0, index);
                index = tempName.IndexOf("(");
            }
            index = tempName.IndexOf("+");
            while (index != -1)
            {
                tempName = tempName.Substring(0, index);
                index = tempName.IndexOf("+");
            }
            index = tempName.IndexOf("-");
            while (index != -1)
            {
                tempName = tempName.Substring(0, index);
                index = tempName.IndexOf("-");
            }
            index = tempName.IndexOf("*");
            while (index != -1)
            {
                tempName = tempName.Substring(0, index);
                index = tempName.IndexOf("*");
            }
            index = tempName.IndexOf("/");
            while (index != -1)
            {
                tempName = tempName.Substring(0, index);
                index = tempName.IndexOf("/");
            }
            return tempName;
        }

        /// <summary>
        /// 查找市场原始参数
        /// </summary>
        /// <param name="pName"></param>
        /// <returns></returns>
        private bool findMarketParamterName(string pName)
        {
            // True for the twelve price field names: six full words and their one-letter forms.
            if (pName == "close" || pName == "high" || pName == "open" ||
             pName == "amount" || pName == "vol" || pName == "low" || pName == "c" ||
             pName == "h" || pName == "o" || pName == "a"
             || pName == "v" || pName == "l")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 是否是函数
        /// </summary>
        /// <param name="funName"></param>
        /// <returns></returns>
        private bool doFunctionName(string funName)
        {
            // Returns true when the text between a name's first letter and the next '(' contains
            // an operator, bracket, comparison or '%' character. That result tells ConvertExprBack
            // the '(' is not this name's argument list.
            string mTempStr = "+-*/^%()<>=";
            // An operator at any position counts, so in "c*(h+l)" the bracket belongs to a group.
            for (int i = 0; i < funName.Length; i++)
            {
                if (mTempStr.IndexOf(funName[i]) != -1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 判断字符串是否是数字
        /// </summary>
        /// <param name="pName"></param>
        /// <returns></returns>
        private bool doStringIsNumber(string pName)
        {
            // Returns whether double.Parse accepts the text, using the exception as the false
            // signal.
            try
            {
                double.Parse(pName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 计算结果保存在文件中
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="saveList"></param>
        public void WriteCalReultToFile(string FileName, List<double> saveList)
        {
            // An empty name writes nothing.
            if (FileName == "")
            {
                return;
            }
            // Append mode adds to an existing file and creates it when it is missing, so repeated
            // calls accumulate results.
            Stream s = new FileStream(FileName, FileMode.Append);
            // The text is written in the GB2312 encoding.
            StreamWriter sw = new StreamWriter(s, Encoding.GetEncoding("GB2312"));
            for (int i = 0; i < saveList.Count(); i++)
            {
                // One value per line, in list order, using the default double formatting.
                sw.WriteLine(saveList[i]);
            }
            sw.Close();
            s.Close();
        }

        /// <summary>
        /// 把计算结果保存在文件中
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="saveList"></param>
        public void WriteCalReultToFileTwo(string FileName, List<MarketData> saveList)
        {
            // An empty name writes nothing.
            if (FileName == "")
            {
                return;
            }
            // Appends in the same way as WriteCalReultToFile.
            Stream s = new FileStream(FileName, FileMode.Append);
            StreamWriter sw = new StreamWriter(s, Encoding.GetEncoding("GB2312"));
            for (int i = 0; i < saveList.Count(); i++)
            {
                // Each bar becomes one comma-separated line: dateTime, close, high, low.
                sw.WriteLine(saveList[i].dateTime + "," + saveList[i].closePrice.ToString() + "," + saveList[i].highPrice.ToString() + "," + saveList[i].lowPrice.ToString());
            }
            sw.Close();
            s.Close();
        }
    }
}
