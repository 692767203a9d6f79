/*
 * Relays each event of _IVideoDecoderObjEvents_Event to the provider's add_ or remove_ method of
 * the same name, with the handler as given. The finalizer calls Teardown, which holds the instance
 * lock while it unadvises every listed sink's cookie, releases the connection point and nulls both
 * fields. Once m_ConnectionPoint is null, a further teardown returns at once.
 */
using System.Runtime.InteropServices;

namespace VideoDecoderLib
{
    /// <summary>
    /// Joins the add_/remove_ methods of the provider to the events of
    /// _IVideoDecoderObjEvents_Event (methods alone cannot implement C# events), and gives it the
    /// finalizer that Dispose runs.
    /// </summary>
    internal sealed partial class _IVideoDecoderObjEvents_EventProvider
    {
        /// <summary>
        /// Implemented explicitly, so callers must go through the event interface; all eight events
        /// here follow this same relay pattern.
        /// </summary>
        event _IVideoDecoderObjEvents_OnLiveInfoEventHandler _IVideoDecoderObjEvents_Event.OnLiveInfo
        {
            add { add_OnLiveInfo(value); }
            remove { remove_OnLiveInfo(value); }
        }

        event _IVideoDecoderObjEvents_OnLButtonDownEventHandler _IVideoDecoderObjEvents_Event.OnLButtonDown
        {
            add { add_OnLButtonDown(value); }
            remove { remove_OnLButtonDown(value); }
        }

        event _IVideoDecoderObjEvents_OnLButtonDblClkEventHandler _IVideoDecoderObjEvents_Event.OnLButtonDblClk
        {
            add { add_OnLButtonDblClk(value); }
            remove { remove_OnLButtonDblClk(value); }
        }

        event _IVideoDecoderObjEvents_OnLButtonUpEventHandler _IVideoDecoderObjEvents_Event.OnLButtonUp
        {
            add { add_OnLButtonUp(value); }
            remove { remove_OnLButtonUp(value); }
        }

        event _IVideoDecoderObjEvents_OnMouseMoveEventHandler _IVideoDecoderObjEvents_Event.OnMouseMove
        {
            add { add_OnMouseMove(value); }
            remove { remove_OnMouseMove(value); }
        }

        event _IVideoDecoderObjEvents_OnRButtonDownEventHandler _IVideoDecoderObjEvents_Event.OnRButtonDown
        {
            add { add_OnRButtonDown(value); }
            remove { remove_OnRButtonDown(value); }
        }

        event _IVideoDecoderObjEvents_OnRButtonDblClkEventHandler _IVideoDecoderObjEvents_Event.OnRButtonDblClk
        {
            add { add_OnRButtonDblClk(value); }
            remove { remove_OnRButtonDblClk(value); }
        }

        event _IVideoDecoderObjEvents_OnRButtonUpEventHandler _IVideoDecoderObjEvents_Event.OnRButtonUp
        {
            add { add_OnRButtonUp(value); }
            remove { remove_OnRButtonUp(value); }
        }

        /// <summary>
        /// The finalizer: the same teardown as Dispose.
        /// </summary>
        ~_IVideoDecoderObjEvents_EventProvider()
        {
            // Runs on the finalizer thread; if a teardown already happened, there is nothing left
            // for it to do.
            Teardown();
        }

        /// <summary>
        /// Unadvises every sink still connected and releases the connection point.
        /// </summary>
        private void Teardown()
        {
            lock (this)
            {
                // Skips the whole block after a first teardown, so no cookie is unadvised twice
                // and the wrapper is not released twice.
                if (m_ConnectionPoint != null)
                {
                    foreach (_IVideoDecoderObjEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    // The connection point is released only after every sink is unadvised, because
                    // each Unadvise call goes through it.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
