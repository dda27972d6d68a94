/*
 * Adds a string extension that looks up localized text for a resource key in a fixed two-entry
 * table.
 */
using System.Collections.Generic;

namespace BaseLib
{
    public static class ZDExtensionMethods
    {
        private static readonly Dictionary<string, string> resources = new Dictionary<string, string>
        {
            { "tabControl_ParamSet_tabPage_stopProfitSet", "止盈" },
            { "tabControl_ParamSet_tabPage_stopLossSet", "止损" },
        };

        /// <summary>
        /// 资源键对应的本地化文字，没有时返回键本身
        /// </summary>
        public static string ResourceValue(this string key)
        {
            string value;
            // A key not in the table comes back unchanged, so "x".ResourceValue() returns "x".
            return resources.TryGetValue(key, out value) ? value : key;
        }
    }
}
