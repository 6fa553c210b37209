using System;
using System.ComponentModel;
namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Maps an enum value to the text of its Description attribute and falls back to the member
    /// name when the member has none.
    /// </summary>
    public class AllEnums
    {
        /// <summary>
        /// To get Enum Description
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumDescription(Enum value)
        {
            // get the member info.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
            // get the description attribute.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // return the description
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }
    }
}
