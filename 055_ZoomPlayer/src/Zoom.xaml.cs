/*
 * Maintains a selection rectangle, grid_rect, on the canvas canvas_map; the user moves and resizes
 * it by dragging thumbs or steps it in and out with SetZoomRect. Each handler edits grid_rect's
 * Canvas.Left/Top and Width/Height directly, then calls Calcute. Calcute turns the rectangle into
 * scale factors and fractional offsets and raises OnZoomChange. canvas_map_SizeChanged keeps the
 * rectangle proportional when the canvas resizes. m_Init records whether the rectangle has been
 * sized for a real canvas yet; Init clears it so the next nonzero size redoes that initial sizing.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZoomPlayer
{
    /// <summary>
    /// Zoom.xaml 的交互逻辑
    /// </summary>
    public partial class Zoom : UserControl
    {
        public Zoom()
        {
            // m_Init stays false until canvas_map first reports a nonzero size, so the first
            // SizeChanged takes the initial-sizing branch.
            m_Init = false;
            this.InitializeComponent();
        }
        bool m_Init;
        //事件
        public delegate void ZoomChangeDelegate(double scalex, double scaley, double movex, double movey);
        /// <summary>
        /// Raised by Calcute with canvas-to-rectangle size ratios and the rectangle's top-left as a
        /// fraction of the canvas size; with no subscribers, Calcute does nothing.
        /// </summary>
        public event ZoomChangeDelegate OnZoomChange;

        private void thumb_lefttop_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Only the dominant axis of each drag step is applied, with horizontal winning ties,
            // so a diagonal drag changes one edge per step. Moving the left edge by dx shifts Left
            // by dx and shrinks Width by dx, keeping the right edge fixed; the check keeps Left at
            // or above 0 and Width positive.
            if (Math.Abs(e.HorizontalChange) >= Math.Abs(e.VerticalChange))
            {   //更改差异
                double left = Canvas.GetLeft(grid_rect);
                if (left + e.HorizontalChange >= 0 && grid_rect.Width - e.HorizontalChange > 0)
                {
                    Canvas.SetLeft(grid_rect, left + e.HorizontalChange);
                    grid_rect.Width -= e.HorizontalChange;
                }
            }
            else
            {
                double top = Canvas.GetTop(grid_rect);
                // The top edge follows the same pattern: Top moves while the bottom edge stays
                // fixed, and only Top >= 0 is checked.
                if (top + e.VerticalChange >= 0)
                {
                    Canvas.SetTop(grid_rect, top + e.VerticalChange);
                    grid_rect.Height -= e.VerticalChange;
                }
            }
            System.Diagnostics.Trace.WriteLine("h=" + e.HorizontalChange.ToString() + "v=" + e.VerticalChange.ToString());
            //通知
            Calcute();
        }
        private void thumb_righttop_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (Math.Abs(e.HorizontalChange) >= Math.Abs(e.VerticalChange))
            {   //更改差异
                double left = Canvas.GetLeft(grid_rect);
                // The right edge moves with Left unchanged; Left + Width must stay within the
                // canvas width.
                if (grid_rect.Width + e.HorizontalChange + left <= canvas_map.ActualWidth)
                {
                    grid_rect.Width += e.HorizontalChange;
                }
            }
            else
            {
                double top = Canvas.GetTop(grid_rect);
                if (top + e.VerticalChange >= 0)
                {
                    Canvas.SetTop(grid_rect, top + e.VerticalChange);
                    grid_rect.Height -= e.VerticalChange;
                }
            }
            //通知
            Calcute();
        }
        private void thumb_leftbottom_DragDelta(object sender, DragDeltaEventArgs e)
        {
        }
        private void thumb_rightbottom_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (Math.Abs(e.HorizontalChange) >= Math.Abs(e.VerticalChange))
            {   
                double left = Canvas.GetLeft(grid_rect);
                if (grid_rect.Width + e.HorizontalChange + left <= canvas_map.ActualWidth)
                //更改差异
                {
                    grid_rect.Width += e.HorizontalChange;
                }
                //更改差异
                double dd = e.HorizontalChange/(canvas_map.ActualWidth/canvas_map.ActualHeight);
                double top = Canvas.GetTop(grid_rect);
                if (grid_rect.Height+ dd + top <= canvas_map.ActualHeight)
                {
                    grid_rect.Height += dd;
                }
            }
            else
            {
                double top = Canvas.GetTop(grid_rect);
                if (grid_rect.Height + e.VerticalChange + top <= canvas_map.ActualHeight)
                //更改差异
                {
                    grid_rect.Height += e.VerticalChange;
                }
                //更改差异
                double dd = e.VerticalChange / (canvas_map.ActualHeight / canvas_map.ActualWidth);
                double left = Canvas.GetLeft(grid_rect);
                if (grid_rect.Width + dd + left <= canvas_map.ActualWidth)
                {
                    grid_rect.Width += dd;
                }
            }
            //通知
            Calcute();
        }
        private void thumb_move_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (e.HorizontalChange != 0)
            {
                double left = Canvas.GetLeft(grid_rect);
                // A move is accepted per axis only if the whole rectangle stays inside the canvas,
                // so at a border the other axis can still move.
                if (left + e.HorizontalChange >= 0 && left + e.HorizontalChange + grid_rect.Width <= canvas_map.ActualWidth)
                {
                    Canvas.SetLeft(grid_rect, left + e.HorizontalChange);
                }
            }
            if (e.VerticalChange != 0)
            {
                double top = Canvas.GetTop(grid_rect);
                if (top + e.VerticalChange >= 0 && top + e.VerticalChange + grid_rect.Height <= canvas_map.ActualHeight)
                {
                    Canvas.SetTop(grid_rect, top + e.VerticalChange);
                }
            }
            //通知
            if ((e.HorizontalChange != 0) || (e.VerticalChange != 0))
            {
                // Skipping zero-delta steps avoids raising OnZoomChange when nothing moved.
                Calcute();
            }
        }
        private void canvas_map_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // After initialization the rectangle is scaled by the new/previous size per axis. A
            // canvas going from 600 to 900 wide turns Left 100, Width 300 into 150, 450, keeping
            // the same relative region and the same values reported to OnZoomChange.
            if (m_Init)
            {
                double hScale = e.NewSize.Width / e.PreviousSize.Width;
                double vScale = e.NewSize.Height / e.PreviousSize.Height;

                if (hScale != 1)
                {
                    double left = Canvas.GetLeft(grid_rect);
                    left *= hScale;
                    Canvas.SetLeft(grid_rect, left);
                    grid_rect.Width *= hScale;
                }
                if (vScale != 1)
                {
                    double top = Canvas.GetTop(grid_rect);
                    top *= vScale;
                    Canvas.SetTop(grid_rect, top);
                    grid_rect.Height *= vScale;
                }
                Calcute();
            }
            else
            {
                // Sizes of zero, such as before layout, are ignored. On the first positive size,
                // the rectangle fills the canvas if Width/Height were never set (NaN); otherwise
                // the existing rectangle is scaled. OnZoomChange is not raised on this pass.
                if ((e.NewSize.Width > 0) && (e.NewSize.Height > 0))
                {
                    m_Init = true;
                    //初始状态-变化没有关系
                    if (Double.IsNaN(grid_rect.Width))
                    {
                        grid_rect.Width = e.NewSize.Width;
                    }
                    else
                    {
                        double hScale = e.NewSize.Width / e.PreviousSize.Width;
                        double left = Canvas.GetLeft(grid_rect);
                        Canvas.SetLeft(grid_rect, left * hScale);
                        grid_rect.Width *= hScale;
                    }
                    if (Double.IsNaN(grid_rect.Height))
                    {
                        grid_rect.Height = e.NewSize.Height;
                    }
                    else
                    {
                        double vScale = e.NewSize.Height / e.PreviousSize.Height;
                        double top = Canvas.GetTop(grid_rect);
                        Canvas.SetTop(grid_rect, top * vScale);
                        grid_rect.Height *= vScale;
                    }
                }
            }
        }



        private void Calcute()
        {
            if (OnZoomChange != null)
            {
                // For example, a 600x300 canvas with the rectangle at (150,75) sized 300x150
                // reports scalex 2, scaley 2, movex 0.25 and movey 0.25.
                double xx = Canvas.GetLeft(grid_rect);
                double yy = Canvas.GetTop(grid_rect);
                OnZoomChange(canvas_map.ActualWidth / grid_rect.Width, canvas_map.ActualHeight / grid_rect.Height, xx / canvas_map.ActualWidth, yy / canvas_map.ActualHeight);
            }
        }

        //初始化-状态更新过去（回到原始状态）
        public void Init()
        {
            // Clearing the flag makes the next SizeChanged with a positive size redo the initial
            // sizing instead of proportional scaling.
            m_Init = false;
        }
        //缩放框数据
        public void SetZoomRect(int zoom)
        {
            //固定值-6倍框显示
            double ww = canvas_map.ActualWidth / 6;
            // Each zoom step changes the rectangle by one sixth of the canvas in each dimension;
            // zoom > 0 narrows it, and any other value widens it.
            double hh = canvas_map.ActualHeight / 6;
            double left = Canvas.GetLeft(grid_rect);
            double top = Canvas.GetTop(grid_rect);
            if (zoom > 0)
            {
                //没有处于极限条件with-6   hight-6
                if ((grid_rect.Width > ww) && (grid_rect.Height > hh))
                {
                    Canvas.SetLeft(grid_rect, left + ww / 2);
                    Canvas.SetTop(grid_rect, top + hh / 2);
                    grid_rect.Width -= ww;
                    grid_rect.Height -= hh;
                }
            }
            else
            {
                //修整首位坐标
                left -= ww / 2;
                // Zooming out grows the rectangle around its centre, then pushes it back inside
                // the canvas. With Left 100 and Width 500 on a 600-wide canvas, left becomes 50
                // and ww 600, overflowing by 50, so left is shifted to 0.
                ww = grid_rect.Width + ww;
                if (left < 0 && ww > canvas_map.ActualWidth)                    //越界
                {
                    left = 0;
                    ww = canvas_map.ActualWidth;
                }
                else if (left < 0 && ww <= canvas_map.ActualWidth)              //越界
                {
                    left = 0;
                    ww += Math.Abs(left);
                }
                else if (left >= 0 && ww + left > canvas_map.ActualWidth)		//越界
                {
                    left -= ww + left - canvas_map.ActualWidth;
                }
                //保征没有走动情况
                if (left < 0)
                {
                    // The final clamps keep Left non-negative and trim the width so the right edge
                    // does not pass the canvas.
                    left = 0;
                }
                if (ww > (canvas_map.ActualWidth - left))
                {
                    ww = (canvas_map.ActualWidth - left);
                }
                //设置到框UI上
                Canvas.SetLeft(grid_rect, left);
                grid_rect.Width = ww;
                //修整首位坐标
                top -= hh / 2;
                // Vertically, top moves up half a step and hh grows by one step; the result is
                // then fitted inside the canvas height.
                hh = (grid_rect.Height + hh);
                if (top < 0 && hh > canvas_map.ActualHeight)						//越界
                {
                    top = 0;
                    hh = canvas_map.ActualHeight;
                }
                else if (left < 0 && hh <= canvas_map.ActualHeight)				//越界
                {
                    top = 0;
                    hh += Math.Abs(top);
                }
                else if (top >= 0 && hh + top > canvas_map.ActualHeight)			//越界
                {
                    top -= hh + top - canvas_map.ActualHeight;
                }
                //保征没有走动情况
                if (top < 0)
                {
                    top = 0;
                }
                if (hh > (canvas_map.ActualHeight - top))
                {
                    hh = (canvas_map.ActualHeight - top);
                }
                //设置到框UI上
                Canvas.SetTop(grid_rect, top);
                grid_rect.Height = hh;
            }
            // Calcute is reached on both paths, so OnZoomChange fires even when a zoom-in step was
            // refused.
            Calcute();
        }
    }
}
