/*
 * Computes one window rectangle covering a square grid of monitors for a TV wall, and records each
 * monitor's grid cell in a shared table. Rows are stacked, so the height is the sum of the row
 * heights and the width is that of the widest row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace CMS.Utility
{
    public class TVWallDisplay
    {
        /// <summary>
        /// Maps each monitor ID string to Point(row, column). It is rebuilt on every call.
        /// </summary>
        public static Hashtable htMonitorPosition = null;

        public static void SetWindowPositionTVWall(string strMonitorIDs, out int iLeft, out int iTop, out int iWidth, out int iHeight)
        {
            Screen[] myScreens; myScreens = Screen.AllScreens;
            int iHeightAdjust = 0, iWidthAdjust = 0;
            iTop = 0; iLeft = 0;
            List<int> lstWidth = new List<int>();
            List<int> lstHeight = new List<int>();

            htMonitorPosition = new Hashtable();

            string[] monitorIDs = strMonitorIDs.Split(';');
            // The grid side is the rounded square root of the entry count. For example, 4 or 5
            // entries give 2, which leaves a 5th entry unused.
            int iSizeSqrt = Convert.ToInt32(Math.Sqrt(Convert.ToDouble(monitorIDs.Length)));
            for (int i = 0; i < iSizeSqrt; i++)
            {
                iWidthAdjust = 0;
                iHeightAdjust = 0;

                int iChIndex = iSizeSqrt * i;
                for (int ii = 0; ii < iSizeSqrt; ii++)
                {
                    // "null" marks an empty cell that adds no size. Other entries are "X,Y", the
                    // working-area origin of a screen.
                    if (monitorIDs[iChIndex] != "null")
                    {
                        htMonitorPosition[monitorIDs[iChIndex]] = new Point(i, ii);

                        Screen myScreen = Array.Find(myScreens, item =>
                                                        item.WorkingArea.X == Convert.ToInt32(monitorIDs[iChIndex].Split(',')[0]) &&
                                                        item.WorkingArea.Y == Convert.ToInt32(monitorIDs[iChIndex].Split(',')[1]));

                        

                        // The first monitor placed fixes the top-left corner.
                        if (htMonitorPosition.Count == 1)
                        {
                            iLeft = myScreen.WorkingArea.Left;
                            iTop = myScreen.WorkingArea.Top;
                        }
                        // A row's width is the sum of its screens' widths, and its height is that
                        // of its tallest screen.
                        iWidthAdjust = iWidthAdjust + myScreen.WorkingArea.Width;

                        if (myScreen.WorkingArea.Height > iHeightAdjust)
                        {
                            iHeightAdjust = myScreen.WorkingArea.Height;
                        }
                    }
                    iChIndex++;
                }
                lstWidth.Add(iWidthAdjust);
                lstHeight.Add(iHeightAdjust);
            }

            // Example: a 2x2 grid of 1920x1040 screens gives width 3840 and height 2080.
            iWidth = 0;
            for (int i = 0; i < lstWidth.Count; i++)
            {
                if (lstWidth[i] > iWidth)
                {
                    iWidth = lstWidth[i];
                }
            }

            iHeight = 0;
            for (int i = 0; i < lstHeight.Count; i++)
            {
                iHeight = iHeight + lstHeight[i];
            }
        }
    }
}
