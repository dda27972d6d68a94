/*
 * Describes one chart indicator: its drawing parameters, value parameters, colours, id, names and
 * a selection flag. The constructor creates all three lists empty.
 */
using System;
using System.Collections.Generic;
using BaseLib  ;
namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 这里绘图参数
    /// </summary>
    public class PicPart
    {
        public List<global::CommonFunction.DrawParamter> pic_D_Param;
        public List<global::CommonFunction.Paramter> pic_Value_Param;
        public List<DrawColor> pic_Color_Param;
        public int pic_Id { get; set; }
        public string pic_drawType { get; set; }
        public string pic_Name { get; set; }
        public string pic_drawName { get; set; }

        public bool pic_Selected;
        public PicPart()
        {
            pic_D_Param = new List<global::CommonFunction.DrawParamter>();
            pic_Value_Param = new List<global::CommonFunction.Paramter>();
            pic_Color_Param = new List<DrawColor>();
            pic_Selected = false;
        }

        /// <summary>
        /// 得到指标参数的最大值
        /// </summary>
        /// <returns></returns>
        public int GetParamterMaxValue()
        {
            int a = 0; int value = 0;
            if (pic_Value_Param != null)
            {
                for (int i = 0; i < pic_Value_Param.Count; i++)
                {
                    // Only parameters whose par_Type is "1" count as integer values. Each is
                    // parsed from its text, and a failed parse yields 0, so it never raises the
                    // result. Example: "5", "20" and "x" give 20; no matching entries give 0.
                    if (pic_Value_Param[i].par_Type == "1")
                    {
                        Int32.TryParse(pic_Value_Param[i].par_Value.ToString(), out value);
                        if (value > a)
                        {
                            a = value;
                        }
                    }
                }
            }
            return a;
        }
    }
}
