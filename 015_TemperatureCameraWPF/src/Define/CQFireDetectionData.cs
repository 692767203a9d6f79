/*
 * Describes one detection region: a row ID, a region rectangle and its text form, a temperature, a
 * name and an IsAbsolute flag. Equals compares every one of these fields. CQFireSettingData keeps
 * a list of these objects and compares the lists item by item.
 */
using System;
using System.Windows;

namespace TemperatureCamera_WPF.Define
{
    public class CQFireDetectionData
    {
        public int RowID { get; set; }

        /// <summary>
        /// 巩屈侩 ROI 沤磊凯 瘤沥
        /// </summary>
        public string ROI_Str { get; set; }
        public Rect ROI { get; set; }

        public int Temperature { get; set; }

        public string Name { get; set; }

        public bool IsAbsolute { get; set; }

        #region 办记访琶绢
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            bool isEquals = true;

            // Null, or an object of another type, fails the cast and falls back to object
            // reference equality, which gives false.
            CQFireDetectionData fireData = obj as CQFireDetectionData;
            if (fireData != null)
            {
                // Checks stop at the first field that differs. String fields use ordinal,
                // case-sensitive comparison, and ROI is compared by Rect value inequality.
                if (RowID != fireData.RowID)
                {
                    isEquals = false;
                }
                else if (ROI_Str != fireData.ROI_Str)
                {
                    isEquals = false;
                }
                else if (Temperature != fireData.Temperature)
                {
                    isEquals = false;
                }
                else if (Name != fireData.Name)
                {
                    isEquals = false;
                }
                else if (IsAbsolute != fireData.IsAbsolute)
                {
                    isEquals = false;
                }
                else if (ROI != fireData.ROI)
                {
                    isEquals = false;
                }
            }
            else
            {
                isEquals = base.Equals(obj);
            }

            return isEquals;
        }
        #endregion
    }
}
