/*
 * Receives callbacks through the _IAMCCtrlEvents COM event interface and forwards each one to a
 * managed delegate. The caller invokes an interface method on a _IAMCCtrlEvents_SinkHelper
 * instance. That method checks its matching public delegate field and, if a handler is attached,
 * calls it with the same arguments. Outside code must assign those fields after construction,
 * because the constructor leaves every one null. A callback that arrives while its field is null
 * is dropped without error.
 */
namespace ValteNex
{
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;

    /// <summary>
    /// ClassInterfaceType.None means COM sees the object only through the interfaces it implements,
    /// here _IAMCCtrlEvents, and FHidden marks the type as hidden in type library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IAMCCtrlEvents_SinkHelper : _IAMCCtrlEvents
    {
        // Methods
        internal _IAMCCtrlEvents_SinkHelper()
        {
            // These assignments match the runtime defaults, so a new sink forwards nothing until
            // its delegate fields are set.
            this.m_dwCookie = 0;
            this.m_OnLiveInfoDelegate = null;
            this.m_OnDownloadInfoDelegate = null;
            this.m_OnPlaybackInfoDelegate = null;
            this.m_OnMouseMoveDelegate = null;
            this.m_OnLButtonDownDelegate = null;
            this.m_OnLButtonDblClkDelegate = null;
            this.m_OnLButtonUpDelegate = null;
            this.m_OnOcxReadyDelegate = null;
            this.m_OnEventInfoDelegate = null;
            this.m_OnDevEventInfoDelegate = null;
            this.m_OnRButtonDownDelegate = null;
            this.m_OnRButtonDblClkDelegate = null;
            this.m_OnRButtonUpDelegate = null;
            this.m_OnMouseHoverDelegate = null;
        }

        /// <summary>
        /// Channel and sEventInfo pass through unchanged; the string is neither validated nor
        /// checked for null before the handler sees it.
        /// </summary>
        public void OnDevEventInfo(int Channel, string sEventInfo)
        {
            if (this.m_OnDevEventInfoDelegate != null)
            {
                this.m_OnDevEventInfoDelegate(Channel, sEventInfo);
            }
        }

        /// <summary>
        /// sTime is handed over as the raw string received, with no parsing into a date or time
        /// value.
        /// </summary>
        public void OnDownloadInfo(string sTime)
        {
            if (this.m_OnDownloadInfoDelegate != null)
            {
                this.m_OnDownloadInfoDelegate(sTime);
            }
        }

        public void OnEventInfo(int EventCode, string sEventInfo)
        {
            if (this.m_OnEventInfoDelegate != null)
            {
                this.m_OnEventInfoDelegate(EventCode, sEventInfo);
            }
        }

        /// <summary>
        /// nFlags, x and y go straight to the handler, which must interpret them; the other button
        /// callbacks below repeat this same three-argument pattern.
        /// </summary>
        public void OnLButtonDblClk(int nFlags, int x, int y)
        {
            if (this.m_OnLButtonDblClkDelegate != null)
            {
                this.m_OnLButtonDblClkDelegate(nFlags, x, y);
            }
        }

        public void OnLButtonDown(int nFlags, int x, int y)
        {
            if (this.m_OnLButtonDownDelegate != null)
            {
                this.m_OnLButtonDownDelegate(nFlags, x, y);
            }
        }

        public void OnLButtonUp(int nFlags, int x, int y)
        {
            if (this.m_OnLButtonUpDelegate != null)
            {
                this.m_OnLButtonUpDelegate(nFlags, x, y);
            }
        }

        public void OnLiveInfo(int Channel, string sInfo)
        {
            if (this.m_OnLiveInfoDelegate != null)
            {
                this.m_OnLiveInfoDelegate(Channel, sInfo);
            }
        }

        /// <summary>
        /// Unlike the other mouse callbacks, hover carries a fourth value, ScreenNum, which is
        /// forwarded along with the flags and coordinates.
        /// </summary>
        public void OnMouseHover(int nFlags, int x, int y, int ScreenNum)
        {
            if (this.m_OnMouseHoverDelegate != null)
            {
                this.m_OnMouseHoverDelegate(nFlags, x, y, ScreenNum);
            }
        }

        public void OnMouseMove(int nFlags, int x, int y)
        {
            if (this.m_OnMouseMoveDelegate != null)
            {
                this.m_OnMouseMoveDelegate(nFlags, x, y);
            }
        }

        /// <summary>
        /// The single int argument is forwarded as received; nothing in this class reads it.
        /// </summary>
        public void OnOcxReady(int dummyvar)
        {
            if (this.m_OnOcxReadyDelegate != null)
            {
                this.m_OnOcxReadyDelegate(dummyvar);
            }
        }

        public void OnPlaybackInfo(int Channel, string sInfo)
        {
            if (this.m_OnPlaybackInfoDelegate != null)
            {
                this.m_OnPlaybackInfoDelegate(Channel, sInfo);
            }
        }

        public void OnRButtonDblClk(int nFlags, int x, int y)
        {
            if (this.m_OnRButtonDblClkDelegate != null)
            {
                this.m_OnRButtonDblClkDelegate(nFlags, x, y);
            }
        }

        public void OnRButtonDown(int nFlags, int x, int y)
        {
            if (this.m_OnRButtonDownDelegate != null)
            {
                this.m_OnRButtonDownDelegate(nFlags, x, y);
            }
        }

        public void OnRButtonUp(int nFlags, int x, int y)
        {
            if (this.m_OnRButtonUpDelegate != null)
            {
                this.m_OnRButtonUpDelegate(nFlags, x, y);
            }
        }

        // Fields
        public _IAMCCtrlEvents_OnDevEventInfoEventHandler m_OnDevEventInfoDelegate;
        /// <summary>
        /// Each delegate field pairs with the method of the same event name. Assigning a field
        /// changes which handler later callbacks reach, and setting it back to null stops
        /// forwarding for that event.
        /// </summary>
        public _IAMCCtrlEvents_OnDownloadInfoEventHandler m_OnDownloadInfoDelegate;
        public _IAMCCtrlEvents_OnEventInfoEventHandler m_OnEventInfoDelegate;
        public _IAMCCtrlEvents_OnLButtonDblClkEventHandler m_OnLButtonDblClkDelegate;
        public _IAMCCtrlEvents_OnLButtonDownEventHandler m_OnLButtonDownDelegate;
        public _IAMCCtrlEvents_OnLButtonUpEventHandler m_OnLButtonUpDelegate;
        public _IAMCCtrlEvents_OnLiveInfoEventHandler m_OnLiveInfoDelegate;
        public _IAMCCtrlEvents_OnMouseHoverEventHandler m_OnMouseHoverDelegate;
        public _IAMCCtrlEvents_OnMouseMoveEventHandler m_OnMouseMoveDelegate;
        public _IAMCCtrlEvents_OnOcxReadyEventHandler m_OnOcxReadyDelegate;
        public _IAMCCtrlEvents_OnPlaybackInfoEventHandler m_OnPlaybackInfoDelegate;
        public _IAMCCtrlEvents_OnRButtonDblClkEventHandler m_OnRButtonDblClkDelegate;
        public _IAMCCtrlEvents_OnRButtonDownEventHandler m_OnRButtonDownDelegate;
        public _IAMCCtrlEvents_OnRButtonUpEventHandler m_OnRButtonUpDelegate;
        /// <summary>
        /// This cookie is public so the code that registers the sink can store a value here; this
        /// class only sets it to zero.
        /// </summary>
        public int m_dwCookie;
    }
}
