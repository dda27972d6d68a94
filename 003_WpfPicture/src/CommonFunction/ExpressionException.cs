using System;

namespace CommonFunction
{
    /// <summary>
    /// 表达式错误
    /// </summary>
    public class ExpressionException : Exception
    {
    }
}
