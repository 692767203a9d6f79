/*
 * Bridges .NET event subscriptions to a COM connection point so that managed handlers receive the
 * object's outgoing calls. Each add_ method connects lazily through the container given to the
 * constructor. It then creates a _IAMCCtrlEvents_SinkHelper holding one delegate, advises it and
 * records it. Each remove_ method finds the first helper whose field for that event equals the
 * argument and unadvises it; when that helper was the last of any kind, it releases the connection
 * point. All helpers share one list and one connection point, and every add_ and remove_ call runs
 * under lock(this).
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace ValteNex
{
    /// <summary>
    ///Help class to provide Connection point functionality .
    ///Client code can use this class to simplify event handling.
    ///This class is independent from the caller/source interface
    /// </summary>
    internal sealed partial class _IAMCCtrlEvents_EventProvider : _IAMCCtrlEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Set once by the constructor and used only by Init, so it must be assigned before the
        /// first add_ call asks it for the connection point.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds every advised sink helper, whatever event it carries, in the order added. It is
        /// null before the first add_ and again after the last helper is removed. It is non-null
        /// exactly when m_ConnectionPoint is, because Init creates both and the remove_ methods
        /// clear both together.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;


        /// <summary>
        /// Null means no subscription is active; the add_ methods test it to decide whether Init
        /// must run before Advise.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;


        /// <summary>
        /// Runs only from an add_ method, inside the lock, when m_ConnectionPoint is null, so it
        /// always starts a fresh helper list. Creating the list here rather than in the constructor
        /// lets the provider return to its starting state after the last removal and reconnect
        /// later.
        /// </summary>
        void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null;
            // Interface ID of the outgoing interface requested from the container;
            // FindConnectionPoint takes it by ref, hence the local variable rather than an inline
            // value.
            System.Guid g = new System.Guid(new byte[]{182, 0, 111, 145, 106, 251, 113, 67,
                                                            175, 132, 246, 10, 253, 64, 140, 11});

            // The ComTypes declaration turns a failing HRESULT into an exception, so if the
            // container offers no such connection point, Init stops here and neither field is
            // assigned.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }




        //Use this function to sink event.
        public void add_OnLiveInfo(_IAMCCtrlEvents_OnLiveInfoEventHandler newDelegate)
        {
            // Locking the provider itself serializes all add_ and remove_ calls, so the lazy Init,
            // the shared list and the shared connection point are not changed by two of these
            // calls at once.
            lock (this)
            {
                // True for the first subscription of any kind, and again after every helper was
                // removed; in both cases the connection is made here.
                if (m_ConnectionPoint == null)
                    Init();
                // A new helper is created per call even if the same delegate is already
                // registered. Adding handler h twice therefore advises two sinks with two distinct
                // cookies, and the list grows by two.
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                // Advise hands the helper to the COM object and returns the cookie that Unadvise
                // later needs to end exactly this one subscription.
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                p.m_OnLiveInfoDelegate = newDelegate;
                // Recording the helper makes it findable by the matching remove_ method. It also
                // counts toward keeping the shared connection point alive.
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnLiveInfo(_IAMCCtrlEvents_OnLiveInfoEventHandler eventDelegate)
        {
            lock (this)
            {
                // A null list means nothing is subscribed, so removing any delegate is then a
                // no-op; a delegate with no match is likewise ignored without error.
                if (m_aEventSinkHelpers != null)
                {
                    // nCount is the total of helpers of all event kinds, not only OnLiveInfo ones,
                    // and it decides below whether the connection point is still needed.
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // Delegate.Equals compares target and method, so a second delegate built
                        // from the same instance method still matches. Helpers created by other
                        // add_ methods have this field null and are skipped by the null test.
                        if (null != p.m_OnLiveInfoDelegate && true == p.m_OnLiveInfoDelegate.Equals(eventDelegate))
                        {
                            // RemoveAt shifts later entries down while the loop bound stays at
                            // nCount, which is why the loop breaks right after a match. Only the
                            // first match is removed, so a delegate added twice needs two
                            // removals.
                            m_aEventSinkHelpers.RemoveAt(n);
                            // The cookie stored at add time identifies this helper's subscription,
                            // so only this sink is detached from the COM object.
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // nCount was read before RemoveAt, so nCount <= 1 means the list is
                            // now empty. For example, with helpers for OnLiveInfo and OnMouseMove,
                            // removing one (nCount 2) keeps the connection point; removing the
                            // other later (nCount 1) releases it.
                            if (nCount <= 1)
                            {
                                // ReleaseComObject drops the runtime wrapper's reference to the
                                // connection point. Setting both fields to null afterwards returns
                                // the provider to the state in which the next add_ call runs Init
                                // again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnDownloadInfo(_IAMCCtrlEvents_OnDownloadInfoEventHandler newDelegate)
        {
            lock (this)
            {
                // Same lazy connect as for OnLiveInfo: one connection point serves every event
                // kind, so one found earlier for another event is reused here.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                // The cookie belongs to this helper alone; helpers for different events on the
                // same connection point each receive their own.
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                p.m_OnDownloadInfoDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnDownloadInfo(_IAMCCtrlEvents_OnDownloadInfoEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // Only the OnDownloadInfo field is compared, so a helper advised for
                        // another event is not removed here even if it holds an equal delegate.
                        if (null != p.m_OnDownloadInfoDelegate && true == p.m_OnDownloadInfoDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // The release happens only when this was the last helper of any kind,
                            // not merely the last download subscriber.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnPlaybackInfo(_IAMCCtrlEvents_OnPlaybackInfoEventHandler newDelegate)
        {
            lock (this)
            {
                // After a remove_ method has cleared both fields, this check also reconnects
                // through the container with a new FindConnectionPoint call.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                p.m_OnPlaybackInfoDelegate = newDelegate;
                // The list is appended only after Advise returns; if Advise throws, the helper is
                // not recorded and the list keeps its previous count.
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnPlaybackInfo(_IAMCCtrlEvents_OnPlaybackInfoEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // A null argument matches nothing, because Equals on a non-null delegate
                        // returns false for null, so remove_OnPlaybackInfo(null) changes nothing.
                        if (null != p.m_OnPlaybackInfoDelegate && true == p.m_OnPlaybackInfoDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            // Removing from the list before unadvising keeps the list and the live
                            // subscriptions in step once this call returns.
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnMouseMove(_IAMCCtrlEvents_OnMouseMoveEventHandler newDelegate)
        {
            lock (this)
            {
                // With, say, an OnLiveInfo helper already present, the connection point is
                // non-null and Init is skipped; the list then holds two helpers.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // Each helper carries one delegate; subscribing both OnMouseMove and OnLButtonDown
                // creates two separate helpers, not one helper with two fields set.
                p.m_OnMouseMoveDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnMouseMove(_IAMCCtrlEvents_OnMouseMoveEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    // Iterating by index up to the count captured here is valid only because the
                    // loop exits at the first removal.
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        if (null != p.m_OnMouseMoveDelegate && true == p.m_OnMouseMoveDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            if (nCount <= 1)
                            {
                                // Releasing happens inside the lock, so no add_ can Advise on the
                                // connection point while it is being released and cleared.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnLButtonDown(_IAMCCtrlEvents_OnLButtonDownEventHandler newDelegate)
        {
            lock (this)
            {
                // Init also replaces the helper list, which is null whenever m_ConnectionPoint is
                // null, so the Add call below never sees a missing list.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // The delegate is stored after the cookie so the helper holds both the handler and
                // the key needed to remove its subscription.
                p.m_OnLButtonDownDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnLButtonDown(_IAMCCtrlEvents_OnLButtonDownEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    // Example: helpers [LiveInfo h1, LButtonDown h2, LButtonDown h2]. Removing h2
                    // here takes index 1 only, leaving [h1, h2] with the connection point kept.
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        if (null != p.m_OnLButtonDownDelegate && true == p.m_OnLButtonDownDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            if (nCount <= 1)
                            {
                                // Reached only when the list held a single helper before this
                                // removal, so at this point no subscriptions of any event remain.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnLButtonDblClk(_IAMCCtrlEvents_OnLButtonDblClkEventHandler newDelegate)
        {
            lock (this)
            {
                // Any add_ method may be first; whichever runs first performs the
                // FindConnectionPoint call for all of them.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // Only the OnLButtonDblClk field is set, so this helper is ignored by every
                // remove_ method except remove_OnLButtonDblClk.
                p.m_OnLButtonDblClkDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnLButtonDblClk(_IAMCCtrlEvents_OnLButtonDblClkEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // The null test guards the Equals call, because helpers from other add_
                        // methods leave this field unset.
                        if (null != p.m_OnLButtonDblClkDelegate && true == p.m_OnLButtonDblClkDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // Because nCount counts every kind, a lone remaining OnLButtonDblClk
                            // helper beside no others triggers the release, while one beside an
                            // OnMouseMove helper does not.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnLButtonUp(_IAMCCtrlEvents_OnLButtonUpEventHandler newDelegate)
        {
            lock (this)
            {
                // Checking inside the lock keeps two concurrent first subscriptions from both
                // running Init and each finding their own connection point.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // The cookie written just above ties this helper to its Unadvise in
                // remove_OnLButtonUp.
                p.m_OnLButtonUpDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnLButtonUp(_IAMCCtrlEvents_OnLButtonUpEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // Searching from index 0 means the earliest-added equal delegate is the
                        // one detached.
                        if (null != p.m_OnLButtonUpDelegate && true == p.m_OnLButtonUpDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // If more helpers remain, the connection point and list stay in place
                            // and later add_ calls reuse them without Init.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnOcxReady(_IAMCCtrlEvents_OnOcxReadyEventHandler newDelegate)
        {
            lock (this)
            {
                // Same rule as the other add_ methods: connect only when no connection point is
                // held.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // The OnOcxReady handler lives only in this helper; removal must go through
                // remove_OnOcxReady with an equal delegate.
                p.m_OnOcxReadyDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnOcxReady(_IAMCCtrlEvents_OnOcxReadyEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // A delegate registered through add_OnEventInfo cannot be removed here,
                        // because only m_OnOcxReadyDelegate is compared.
                        if (null != p.m_OnOcxReadyDelegate && true == p.m_OnOcxReadyDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // After this release, adding any handler again starts over with Init
                            // and a new, empty helper list.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnEventInfo(_IAMCCtrlEvents_OnEventInfoEventHandler newDelegate)
        {
            lock (this)
            {
                // The connection point is shared, so each new subscription costs one Advise call
                // but no new FindConnectionPoint while any helper remains.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // Storing the delegate in its own field lets the removal loop tell OnEventInfo
                // helpers apart from those for other events.
                p.m_OnEventInfoDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnEventInfo(_IAMCCtrlEvents_OnEventInfoEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // The count is read before any change; on the release test below it reflects
                    // the list as it was before this removal.
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        if (null != p.m_OnEventInfoDelegate && true == p.m_OnEventInfoDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // With exactly one OnEventInfo helper and nothing else, nCount is 1
                            // and the connection point is released.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnDevEventInfo(_IAMCCtrlEvents_OnDevEventInfoEventHandler newDelegate)
        {
            lock (this)
            {
                // A non-null connection point implies a non-null list here, because Init sets both
                // and the remove_ methods clear both together.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // Two add_OnDevEventInfo calls with equal delegates yield two helpers, e.g.
                // cookies c1 and c2, each needing its own remove_OnDevEventInfo call.
                p.m_OnDevEventInfoDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnDevEventInfo(_IAMCCtrlEvents_OnDevEventInfoEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // Helpers are matched by delegate equality, not by cookie; callers never
                        // see the cookie.
                        if (null != p.m_OnDevEventInfoDelegate && true == p.m_OnDevEventInfoDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // Clearing both fields keeps the rule that list and connection point
                            // are either both set or both null.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnRButtonDown(_IAMCCtrlEvents_OnRButtonDownEventHandler newDelegate)
        {
            lock (this)
            {
                // Lazy connection means constructing the provider performs no Advise; the first
                // handler added, of any kind, does.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // The new helper is appended at the end, so the list order is the order of
                // subscription across all event kinds.
                p.m_OnRButtonDownDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnRButtonDown(_IAMCCtrlEvents_OnRButtonDownEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // Only the OnRButtonDown field is compared; an equal delegate registered
                        // for any other event stays subscribed.
                        if (null != p.m_OnRButtonDownDelegate && true == p.m_OnRButtonDownDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // For example, if two helpers remain before this call, nCount is 2 and
                            // the connection point stays held after the removal.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnRButtonDblClk(_IAMCCtrlEvents_OnRButtonDblClkEventHandler newDelegate)
        {
            lock (this)
            {
                // Reuses the shared connection point when one is held, so this add_ only needs
                // Advise.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // This helper is recognized later only through m_OnRButtonDblClkDelegate, the
                // single field set on it.
                p.m_OnRButtonDblClkDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnRButtonDblClk(_IAMCCtrlEvents_OnRButtonDblClkEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // The first helper whose OnRButtonDblClk delegate equals the argument is
                        // removed; the loop stops there.
                        if (null != p.m_OnRButtonDblClkDelegate && true == p.m_OnRButtonDblClkDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // Release is tied to the whole list becoming empty, not to the last
                            // OnRButtonDblClk subscriber.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnRButtonUp(_IAMCCtrlEvents_OnRButtonUpEventHandler newDelegate)
        {
            lock (this)
            {
                // Connects on demand, as every add_ method does, when no connection point is held.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // One delegate per helper, so each subscription is added and removed on its own.
                p.m_OnRButtonUpDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnRButtonUp(_IAMCCtrlEvents_OnRButtonUpEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // If no helper matches, the loop runs to nCount and the method returns
                        // with nothing changed.
                        if (null != p.m_OnRButtonUpDelegate && true == p.m_OnRButtonUpDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // Only a removal that empties the whole list releases the COM
                            // connection point.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        //Use this function to sink event.
        public void add_OnMouseHover(_IAMCCtrlEvents_OnMouseHoverEventHandler newDelegate)
        {
            lock (this)
            {
                // The last add_ method follows the same path: Init if needed, then Advise, then
                // record the helper.
                if (m_ConnectionPoint == null)
                    Init();
                _IAMCCtrlEvents_SinkHelper p = new _IAMCCtrlEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(p, out cookie);
                p.m_dwCookie = cookie;
                // Setting only the OnMouseHover field keeps this helper invisible to the other
                // remove_ methods.
                p.m_OnMouseHoverDelegate = newDelegate;
                m_aEventSinkHelpers.Add(p);
            }
        }
        //Use this function to stop sink event.
        public void remove_OnMouseHover(_IAMCCtrlEvents_OnMouseHoverEventHandler eventDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int nCount = m_aEventSinkHelpers.Count;
                    for (int n = 0; n < nCount; n++)
                    {
                        _IAMCCtrlEvents_SinkHelper p = (_IAMCCtrlEvents_SinkHelper)m_aEventSinkHelpers[n];
                        // Equality, not reference identity, is used, so a newly built delegate for
                        // the same method and target removes the subscription.
                        if (null != p.m_OnMouseHoverDelegate && true == p.m_OnMouseHoverDelegate.Equals(eventDelegate))
                        {
                            m_aEventSinkHelpers.RemoveAt(n);
                            m_ConnectionPoint.Unadvise(p.m_dwCookie);
                            // nCount <= 1 holds only when this removal leaves the list empty,
                            // because the loop runs only when nCount is at least 1.
                            if (nCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        ///Constructor. The parameter is the Com connectionpoint container.
        public _IAMCCtrlEvents_EventProvider(object con)
        {
            // The cast queries the COM object for the container interface and throws
            // InvalidCastException if it is not supported. No connection point is looked up until
            // the first add_ call.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)con;
        }

        ///IDispose implementation.
        public void Dispose()
        {
            // Teardown runs before SuppressFinalize, so if it throws, finalization is not
            // suppressed.
            Teardown();
            // Tells the runtime not to run a finalizer for this object, because Dispose has
            // already done the cleanup.
            GC.SuppressFinalize(this);
        }
    }
}
