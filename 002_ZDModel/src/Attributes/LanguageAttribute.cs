using System;

namespace ZDUtility.Attributes
{
    /// <summary>
    /// 枚举成员在一种语言下的显示文字，每种语言标注一次
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class LanguageAttribute : Attribute
    {
        /// <param name="language">语言编号，与 ZDModel.LanType 的值相同(0 简体, 1 英文, 2 繁体)</param>
        /// <param name="text">该语言下的文字</param>
        public LanguageAttribute(int language, string text)
        {
            Language = language;
            Text = text;
        }

        public int Language { get; private set; }

        public string Text { get; private set; }
    }
}
