/*
 * Forwards each event of _IAMCCtrlEvents_Event to the provider's add_ or remove_ method of the
 * same name, passing the handler unchanged, so subscribing through the interface reaches the
 * provider. On finalization, Teardown locks the instance and unadvises the cookie of every sink
 * helper still listed. It then releases the connection point and clears both fields. Once
 * m_ConnectionPoint is null, any later teardown does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace ValteNex
{
    /// <summary>
    /// Joins the add_/remove_ methods of the provider to the events of _IAMCCtrlEvents_Event
    /// (methods alone cannot implement C# events), and gives it the finalizer that Dispose runs.
    /// </summary>
    internal sealed partial class _IAMCCtrlEvents_EventProvider
    {
        /// <summary>
        /// Implemented explicitly, so the event is reachable only through an _IAMCCtrlEvents_Event
        /// reference. This event and every one below only relay the handler, so adding and removing
        /// depend wholly on the add_/remove_ methods.
        /// </summary>
        event _IAMCCtrlEvents_OnLiveInfoEventHandler _IAMCCtrlEvents_Event.OnLiveInfo
        {
            add { add_OnLiveInfo(value); }
            remove { remove_OnLiveInfo(value); }
        }

        event _IAMCCtrlEvents_OnDownloadInfoEventHandler _IAMCCtrlEvents_Event.OnDownloadInfo
        {
            add { add_OnDownloadInfo(value); }
            remove { remove_OnDownloadInfo(value); }
        }

        event _IAMCCtrlEvents_OnPlaybackInfoEventHandler _IAMCCtrlEvents_Event.OnPlaybackInfo
        {
            add { add_OnPlaybackInfo(value); }
            remove { remove_OnPlaybackInfo(value); }
        }

        event _IAMCCtrlEvents_OnMouseMoveEventHandler _IAMCCtrlEvents_Event.OnMouseMove
        {
            add { add_OnMouseMove(value); }
            remove { remove_OnMouseMove(value); }
        }

        event _IAMCCtrlEvents_OnLButtonDownEventHandler _IAMCCtrlEvents_Event.OnLButtonDown
        {
            add { add_OnLButtonDown(value); }
            remove { remove_OnLButtonDown(value); }
        }

        event _IAMCCtrlEvents_OnLButtonDblClkEventHandler _IAMCCtrlEvents_Event.OnLButtonDblClk
        {
            add { add_OnLButtonDblClk(value); }
            remove { remove_OnLButtonDblClk(value); }
        }

        event _IAMCCtrlEvents_OnLButtonUpEventHandler _IAMCCtrlEvents_Event.OnLButtonUp
        {
            add { add_OnLButtonUp(value); }
            remove { remove_OnLButtonUp(value); }
        }

        event _IAMCCtrlEvents_OnOcxReadyEventHandler _IAMCCtrlEvents_Event.OnOcxReady
        {
            add { add_OnOcxReady(value); }
            remove { remove_OnOcxReady(value); }
        }

        event _IAMCCtrlEvents_OnEventInfoEventHandler _IAMCCtrlEvents_Event.OnEventInfo
        {
            add { add_OnEventInfo(value); }
            remove { remove_OnEventInfo(value); }
        }

        event _IAMCCtrlEvents_OnDevEventInfoEventHandler _IAMCCtrlEvents_Event.OnDevEventInfo
        {
            add { add_OnDevEventInfo(value); }
            remove { remove_OnDevEventInfo(value); }
        }

        event _IAMCCtrlEvents_OnRButtonDownEventHandler _IAMCCtrlEvents_Event.OnRButtonDown
        {
            add { add_OnRButtonDown(value); }
            remove { remove_OnRButtonDown(value); }
        }

        event _IAMCCtrlEvents_OnRButtonDblClkEventHandler _IAMCCtrlEvents_Event.OnRButtonDblClk
        {
            add { add_OnRButtonDblClk(value); }
            remove { remove_OnRButtonDblClk(value); }
        }

        event _IAMCCtrlEvents_OnRButtonUpEventHandler _IAMCCtrlEvents_Event.OnRButtonUp
        {
            add { add_OnRButtonUp(value); }
            remove { remove_OnRButtonUp(value); }
        }

        event _IAMCCtrlEvents_OnMouseHoverEventHandler _IAMCCtrlEvents_Event.OnMouseHover
        {
            add { add_OnMouseHover(value); }
            remove { remove_OnMouseHover(value); }
        }

        /// <summary>
        /// The finalizer: the same teardown as Dispose.
        /// </summary>
        ~_IAMCCtrlEvents_EventProvider()
        {
            // Runs on the finalizer thread. If the connection point is already gone, Teardown has
            // nothing left to do.
            Teardown();
        }

        /// <summary>
        /// Unadvises every sink helper still connected and releases the connection point.
        /// </summary>
        private void Teardown()
        {
            // Locking the instance keeps two teardowns from running at once; whichever comes
            // second finds m_ConnectionPoint null.
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IAMCCtrlEvents_SinkHelper p in m_aEventSinkHelpers)
                    {
                        // Each helper's cookie identifies its own advise on the connection point;
                        // unadvising by that cookie stops the COM source from calling that helper.
                        m_ConnectionPoint.Unadvise(p.m_dwCookie);
                    }
                    // Drops the runtime callable wrapper's reference to the connection point, so
                    // the wrapper should not be used afterwards; that is why the field is cleared
                    // next.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    // Clearing the list lets the helpers be collected and, together with the null
                    // connection point, marks the provider as torn down.
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
