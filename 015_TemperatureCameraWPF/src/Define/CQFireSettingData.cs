/*
 * Holds the settings for one device and target: connection IP and port, names, IDs, a temperature
 * and the list of detection regions. Equals compares every scalar field first. Only if they all
 * match does it compare the region lists in order, passing each pair of items to
 * CQFireDetectionData.Equals.
 */
using System;
using System.Collections.Generic;

namespace TemperatureCamera_WPF.Define
{
    public class CQFireSettingData
    {
        public int RowID { get; set; }

        public string IP { get; set; }
        public int Port { get; set; }
        public string DeviceName { get; set; }
        public string TargetName { get; set; }
        public int DeviceID { get; set; }
        public int TargetID { get; set; }
        public int Temperature { get; set; }

        public List<CQFireDetectionData> FireDetections { get; set; }

        public CQFireSettingData()
        {
            // Equals reads FireDetections.Count on both sides, so the list starts empty rather
            // than null.
            FireDetections = new List<CQFireDetectionData>();
        }

        #region 办记访琶绢
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            bool isEquals = true;

            // Null, or an object of another type, falls back to object reference equality, which
            // gives false.
            CQFireSettingData fireData = obj as CQFireSettingData;
            if (fireData != null)
            {
                if (RowID != fireData.RowID)
                {
                    isEquals = false;
                }
                else if (DeviceName != fireData.DeviceName)
                {
                    isEquals = false;
                }
                else if (IP != fireData.IP)
                {
                    isEquals = false;
                }
                else if (Port != fireData.Port)
                {
                    isEquals = false;
                }
                else if (DeviceID != fireData.DeviceID)
                {
                    isEquals = false;
                }
                else if (TargetID != fireData.TargetID)
                {
                    isEquals = false;
                }
                else if (TargetName != fireData.TargetName)
                {
                    isEquals = false;
                }
                else if (Temperature != fireData.Temperature)
                {
                    isEquals = false;
                }

                // The list comparison runs only when every scalar field matched. It is
                // order-sensitive: lists [A,B] and [A,B] compare equal, but [A,B] and [B,A] differ
                // at index 0.
                if (isEquals)
                {
                    // Different counts, such as 2 versus 3, make the result unequal without
                    // inspecting any items.
                    isEquals = FireDetections.Count == fireData.FireDetections.Count;

                    if (isEquals)
                    {
                        for (int i = 0; i < FireDetections.Count; i++)
                        {
                            // The loop breaks at the first unequal pair, leaving isEquals false.
                            // If every pair matches, isEquals stays true.
                            isEquals = FireDetections[i].Equals(fireData.FireDetections[i]);

                            if (!isEquals)
                            {
                                break;
                            }
                        }
                    }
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
