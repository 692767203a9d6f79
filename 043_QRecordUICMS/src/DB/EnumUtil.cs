/*
 * Extension method that returns an enum value's Description attribute text, or an empty string
 * when none applies.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace QRecordUI_CMS.DB {
    public static class EnumUtil {
        public static String GetEnumString<T>(this T eventType) where T : Enum {
            string result = "";
            // Undefined numeric values and combined flags have no field of that name, so GetField
            // returns null.
            FieldInfo fi = eventType.GetType().GetField(eventType.ToString());
            if (fi == null) {
                return result;
            }
            DescriptionAttribute[] EnumAttributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
            if (EnumAttributes != null && EnumAttributes.Length > 0) {
                result = EnumAttributes[0].Description;
            }
            return result;
        }
    }
}
