/*
 * Marks an enum field as shown or hidden through the IsShow flag given to the constructor.
 */
using System;

namespace ZDUtility.Attributes
{
    /// <summary>
    /// 枚举成员是否显示
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ShowHideAttribute : Attribute
    {
        public ShowHideAttribute(bool isShow)
        {
            IsShow = isShow;
        }

        public bool IsShow { get; private set; }
    }
}
