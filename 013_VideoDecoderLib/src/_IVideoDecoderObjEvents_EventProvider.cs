/*
 * Bridges COM connection-point events to .NET delegates for a video decoder object. A sink helper
 * implements the COM event interface and forwards each callback to whichever delegate it holds.
 * The event provider lazily finds the connection point on the wrapped container. Each add_ call
 * registers one new sink helper through Advise and records it in a shared list. Each remove_ call
 * unregisters one matching helper through Unadvise, and drops the connection point once the last
 * helper is gone. Every add and remove runs under lock(this), so the list, the connection point
 * and the cookies change together.
 */
namespace VideoDecoderLib {
	
	using System.Collections;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// ClassInterfaceType.None keeps COM from generating a class interface, so the source sees the
	/// helper only through _IVideoDecoderObjEvents. FHidden hides the type from type-library
	/// browsers.
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None),
	TypeLibType(TypeLibTypeFlags.FHidden)
	]
	public sealed class _IVideoDecoderObjEvents_SinkHelper : _IVideoDecoderObjEvents
	{
		
		/// <summary>
		/// Only the add_ method that creates a helper fills in its delegate, so each helper holds
		/// at most one non-null delegate; the other seven stay null.
		/// </summary>
		public _IVideoDecoderObjEvents_OnLiveInfoEventHandler m_OnLiveInfoDelegate;
		
		public _IVideoDecoderObjEvents_OnLButtonDownEventHandler m_OnLButtonDownDelegate;
		
		public _IVideoDecoderObjEvents_OnLButtonDblClkEventHandler m_OnLButtonDblClkDelegate;
		
		public _IVideoDecoderObjEvents_OnLButtonUpEventHandler m_OnLButtonUpDelegate;
		
		public _IVideoDecoderObjEvents_OnMouseMoveEventHandler m_OnMouseMoveDelegate;
		
		public _IVideoDecoderObjEvents_OnRButtonDownEventHandler m_OnRButtonDownDelegate;
		
		public _IVideoDecoderObjEvents_OnRButtonDblClkEventHandler m_OnRButtonDblClkDelegate;
		
		public _IVideoDecoderObjEvents_OnRButtonUpEventHandler m_OnRButtonUpDelegate;
		
		/// <summary>
		/// Cookie returned by IConnectionPoint.Advise for this helper; the matching remove_ method
		/// passes it back to Unadvise to end exactly this connection.
		/// </summary>
		public int m_dwCookie;
		
		/// <summary>
		/// The COM source calls this on every advised helper. Only the helper whose OnLiveInfo
		/// delegate is set forwards theUid and theInfo; helpers registered for other events return
		/// without doing anything.
		/// </summary>
		public void OnLiveInfo(int theUid, string theInfo)
		{
			if ((m_OnLiveInfoDelegate != null))
			{
				m_OnLiveInfoDelegate(theUid, theInfo);
			}
			else
			{
				return;
			}
		}
		
		/// <summary>
		/// Button and coordinate values are passed through unchanged. The same null check keeps
		/// helpers created for other events silent.
		/// </summary>
		public void OnLButtonDown(int theButton, int theXPos, int theYPos)
		{
			if ((m_OnLButtonDownDelegate != null))
			{
				m_OnLButtonDownDelegate(theButton, theXPos, theYPos);
			}
			else
			{
				return;
			}
		}
		
		/// <summary>
		/// Same forwarding rule for left double-clicks: a null delegate means this helper was added
		/// for a different event.
		/// </summary>
		public void OnLButtonDblClk(int theButton, int theXPos, int theYPos)
		{
			if ((m_OnLButtonDblClkDelegate != null))
			{
				m_OnLButtonDblClkDelegate(theButton, theXPos, theYPos);
			}
			else
			{
				return;
			}
		}
		
		public void OnLButtonUp(int theButton, int theXPos, int theYPos)
		{
			if ((m_OnLButtonUpDelegate != null))
			{
				m_OnLButtonUpDelegate(theButton, theXPos, theYPos);
			}
			else
			{
				return;
			}
		}
		
		/// <summary>
		/// Mouse moves arrive through every advised helper, but only one created by add_OnMouseMove
		/// invokes a handler.
		/// </summary>
		public void OnMouseMove(int theButton, int theXPos, int theYPos)
		{
			if ((m_OnMouseMoveDelegate != null))
			{
				m_OnMouseMoveDelegate(theButton, theXPos, theYPos);
			}
			else
			{
				return;
			}
		}
		
		public void OnRButtonDown(int theButton, int theXPos, int theYPos)
		{
			if ((m_OnRButtonDownDelegate != null))
			{
				m_OnRButtonDownDelegate(theButton, theXPos, theYPos);
			}
			else
			{
				return;
			}
		}
		
		public void OnRButtonDblClk(int theButton, int theXPos, int theYPos)
		{
			if ((m_OnRButtonDblClkDelegate != null))
			{
				m_OnRButtonDblClkDelegate(theButton, theXPos, theYPos);
			}
			else
			{
				return;
			}
		}
		
		/// <summary>
		/// Last callback of the interface; it forwards like the others.
		/// </summary>
		public void OnRButtonUp(int theButton, int theXPos, int theYPos)
		{
			if ((m_OnRButtonUpDelegate != null))
			{
				m_OnRButtonUpDelegate(theButton, theXPos, theYPos);
			}
			else
			{
				return;
			}
		}
		
		/// <summary>
		/// Internal, so only this assembly creates helpers; the event provider then sets the cookie
		/// and a single delegate after Advise succeeds.
		/// </summary>
		internal _IVideoDecoderObjEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnLiveInfoDelegate = null;
			m_OnLButtonDownDelegate = null;
			m_OnLButtonDblClkDelegate = null;
			m_OnLButtonUpDelegate = null;
			m_OnMouseMoveDelegate = null;
			m_OnRButtonDownDelegate = null;
			m_OnRButtonDblClkDelegate = null;
			m_OnRButtonUpDelegate = null;
		}
	}
	
	internal sealed partial class _IVideoDecoderObjEvents_EventProvider : _IVideoDecoderObjEvents_Event, System.IDisposable
	{
		
		/// <summary>
		/// Set once by the constructor and used by Init each time a connection point is needed
		/// again.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		
		/// <summary>
		/// Holds every currently advised helper in add order. It is null before the first add and
		/// again after the last helper is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		
		/// <summary>
		/// A null value here is the signal for add_ methods to call Init before advising.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		/// <summary>
		/// Locates the connection point for the event interface identified by the GUID bytes below,
		/// then starts an empty helper list.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
			System.Guid piid = new System.Guid(new byte[] {
						148,
						46,
						191,
						89,
						38,
						105,
						231,
						77,
						148,
						40,
						19,
						1,
						7,
						40,
						113,
						159});
			// FindConnectionPoint comes from the standard IConnectionPointContainer interface; if
			// the container does not support the interface, this COM call fails and the add_ that
			// triggered Init does not complete.
			m_ConnectionPointContainer.FindConnectionPoint(ref piid, out pCP);
			m_ConnectionPoint = pCP;
			// A fresh list is created on every Init, which after a full release means subscribing
			// again starts from zero helpers.
			m_aEventSinkHelpers = new ArrayList();
		}
		
		/// <summary>
		/// Each call creates its own helper and COM connection, even for a handler already added,
		/// so adding the same handler twice produces two connections and needs two removals.
		/// </summary>
		public void add_OnLiveInfo(_IVideoDecoderObjEvents_OnLiveInfoEventHandler handler)
		{
			lock (this)
			{
				if ((m_ConnectionPoint == null))
				{
					this.Init();
				}
				_IVideoDecoderObjEvents_SinkHelper sinkHelper = new _IVideoDecoderObjEvents_SinkHelper();
				int cookie;
				// Advise hands the helper to the COM source and returns the cookie; the helper
				// must be registered before it is recorded so the cookie is known.
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// The delegate is attached after Advise, so a callback delivered in between finds
				// a null delegate and is ignored.
				sinkHelper.m_OnLiveInfoDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}
		
		/// <summary>
		/// Finds the first helper whose OnLiveInfo delegate equals handler, unadvises it and
		/// removes it; a handler that was never added leaves everything unchanged.
		/// </summary>
		public void remove_OnLiveInfo(_IVideoDecoderObjEvents_OnLiveInfoEventHandler handler)
		{
			lock (this)
			{
				// A null list means no helper is advised, so there is nothing to unadvise.
				if ((m_aEventSinkHelpers != null))
				{
					int cnt;
					int i;
					// The count is read once before the loop. The loop breaks right after
					// RemoveAt, so the shrinking list is never indexed with the old count.
					cnt = m_aEventSinkHelpers.Count;
					for (i = 0; (i < cnt); i = (i + 1))
					{
						_IVideoDecoderObjEvents_SinkHelper sinkHelper;
						sinkHelper = (_IVideoDecoderObjEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						// Delegate Equals compares target and method. The null check skips helpers
						// that carry a different event's delegate.
						if (((sinkHelper.m_OnLiveInfoDelegate != null) && sinkHelper.m_OnLiveInfoDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							// The helper is removed from the list before Unadvise; both use the
							// same cookie the matching add stored.
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// Example: after add_OnLiveInfo(A) and add_OnMouseMove(B), the list is
							// [hA, hB]. remove_OnMouseMove(B) sees cnt 2, removes hB and keeps the
							// connection. A later remove_OnLiveInfo(A) sees cnt 1, releases the
							// connection point and nulls both fields, so the next add calls Init
							// again.
							if ((cnt == 1))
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
		
		/// <summary>
		/// Same add pattern as add_OnLiveInfo; the helper gets only the left-button-down delegate.
		/// </summary>
		public void add_OnLButtonDown(_IVideoDecoderObjEvents_OnLButtonDownEventHandler handler)
		{
			lock (this)
			{
				if ((m_ConnectionPoint == null))
				{
					this.Init();
				}
				_IVideoDecoderObjEvents_SinkHelper sinkHelper = new _IVideoDecoderObjEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnLButtonDownDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}
		
		/// <summary>
		/// Matches only on the left-button-down delegate, so an equal handler added for another
		/// event is not removed here.
		/// </summary>
		public void remove_OnLButtonDown(_IVideoDecoderObjEvents_OnLButtonDownEventHandler handler)
		{
			lock (this)
			{
				if ((m_aEventSinkHelpers != null))
				{
					int cnt;
					int i;
					cnt = m_aEventSinkHelpers.Count;
					for (i = 0; (i < cnt); i = (i + 1))
					{
						_IVideoDecoderObjEvents_SinkHelper sinkHelper;
						sinkHelper = (_IVideoDecoderObjEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if (((sinkHelper.m_OnLButtonDownDelegate != null) && sinkHelper.m_OnLButtonDownDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if ((cnt == 1))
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
		
		public void add_OnLButtonDblClk(_IVideoDecoderObjEvents_OnLButtonDblClkEventHandler handler)
		{
			lock (this)
			{
				if ((m_ConnectionPoint == null))
				{
					this.Init();
				}
				_IVideoDecoderObjEvents_SinkHelper sinkHelper = new _IVideoDecoderObjEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnLButtonDblClkDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}
		
		/// <summary>
		/// Removes one helper per call; if a handler was added twice, the first matching helper in
		/// list order goes first.
		/// </summary>
		public void remove_OnLButtonDblClk(_IVideoDecoderObjEvents_OnLButtonDblClkEventHandler handler)
		{
			lock (this)
			{
				if ((m_aEventSinkHelpers != null))
				{
					int cnt;
					int i;
					cnt = m_aEventSinkHelpers.Count;
					for (i = 0; (i < cnt); i = (i + 1))
					{
						_IVideoDecoderObjEvents_SinkHelper sinkHelper;
						sinkHelper = (_IVideoDecoderObjEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if (((sinkHelper.m_OnLButtonDblClkDelegate != null) && sinkHelper.m_OnLButtonDblClkDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if ((cnt == 1))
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
		
		public void add_OnLButtonUp(_IVideoDecoderObjEvents_OnLButtonUpEventHandler handler)
		{
			lock (this)
			{
				if ((m_ConnectionPoint == null))
				{
					this.Init();
				}
				_IVideoDecoderObjEvents_SinkHelper sinkHelper = new _IVideoDecoderObjEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnLButtonUpDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}
		
		public void remove_OnLButtonUp(_IVideoDecoderObjEvents_OnLButtonUpEventHandler handler)
		{
			lock (this)
			{
				if ((m_aEventSinkHelpers != null))
				{
					int cnt;
					int i;
					cnt = m_aEventSinkHelpers.Count;
					for (i = 0; (i < cnt); i = (i + 1))
					{
						_IVideoDecoderObjEvents_SinkHelper sinkHelper;
						sinkHelper = (_IVideoDecoderObjEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if (((sinkHelper.m_OnLButtonUpDelegate != null) && sinkHelper.m_OnLButtonUpDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if ((cnt == 1))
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
		
		/// <summary>
		/// Each subscription costs a separate COM connection, so mouse-move handlers are advised
		/// individually like the rest.
		/// </summary>
		public void add_OnMouseMove(_IVideoDecoderObjEvents_OnMouseMoveEventHandler handler)
		{
			lock (this)
			{
				if ((m_ConnectionPoint == null))
				{
					this.Init();
				}
				_IVideoDecoderObjEvents_SinkHelper sinkHelper = new _IVideoDecoderObjEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnMouseMoveDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}
		
		/// <summary>
		/// Only the helper whose mouse-move delegate equals handler is unadvised; the connection
		/// point is released only when that helper was the last one in the list.
		/// </summary>
		public void remove_OnMouseMove(_IVideoDecoderObjEvents_OnMouseMoveEventHandler handler)
		{
			lock (this)
			{
				if ((m_aEventSinkHelpers != null))
				{
					int cnt;
					int i;
					cnt = m_aEventSinkHelpers.Count;
					for (i = 0; (i < cnt); i = (i + 1))
					{
						_IVideoDecoderObjEvents_SinkHelper sinkHelper;
						sinkHelper = (_IVideoDecoderObjEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if (((sinkHelper.m_OnMouseMoveDelegate != null) && sinkHelper.m_OnMouseMoveDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if ((cnt == 1))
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
		
		public void add_OnRButtonDown(_IVideoDecoderObjEvents_OnRButtonDownEventHandler handler)
		{
			lock (this)
			{
				if ((m_ConnectionPoint == null))
				{
					this.Init();
				}
				_IVideoDecoderObjEvents_SinkHelper sinkHelper = new _IVideoDecoderObjEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnRButtonDownDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}
		
		/// <summary>
		/// Same removal rules, keyed on the right-button-down delegate.
		/// </summary>
		public void remove_OnRButtonDown(_IVideoDecoderObjEvents_OnRButtonDownEventHandler handler)
		{
			lock (this)
			{
				if ((m_aEventSinkHelpers != null))
				{
					int cnt;
					int i;
					cnt = m_aEventSinkHelpers.Count;
					for (i = 0; (i < cnt); i = (i + 1))
					{
						_IVideoDecoderObjEvents_SinkHelper sinkHelper;
						sinkHelper = (_IVideoDecoderObjEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if (((sinkHelper.m_OnRButtonDownDelegate != null) && sinkHelper.m_OnRButtonDownDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if ((cnt == 1))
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
		
		public void add_OnRButtonDblClk(_IVideoDecoderObjEvents_OnRButtonDblClkEventHandler handler)
		{
			lock (this)
			{
				if ((m_ConnectionPoint == null))
				{
					this.Init();
				}
				_IVideoDecoderObjEvents_SinkHelper sinkHelper = new _IVideoDecoderObjEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnRButtonDblClkDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}
		
		public void remove_OnRButtonDblClk(_IVideoDecoderObjEvents_OnRButtonDblClkEventHandler handler)
		{
			lock (this)
			{
				if ((m_aEventSinkHelpers != null))
				{
					int cnt;
					int i;
					cnt = m_aEventSinkHelpers.Count;
					for (i = 0; (i < cnt); i = (i + 1))
					{
						_IVideoDecoderObjEvents_SinkHelper sinkHelper;
						sinkHelper = (_IVideoDecoderObjEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if (((sinkHelper.m_OnRButtonDblClkDelegate != null) && sinkHelper.m_OnRButtonDblClkDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if ((cnt == 1))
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
		
		/// <summary>
		/// Last add_ method; it uses the same lazy Init, then Advise, then delegate order as the
		/// others.
		/// </summary>
		public void add_OnRButtonUp(_IVideoDecoderObjEvents_OnRButtonUpEventHandler handler)
		{
			lock (this)
			{
				if ((m_ConnectionPoint == null))
				{
					this.Init();
				}
				_IVideoDecoderObjEvents_SinkHelper sinkHelper = new _IVideoDecoderObjEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnRButtonUpDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
		}
		
		/// <summary>
		/// Removing the final remaining helper of any event type through this method also releases
		/// the shared connection point.
		/// </summary>
		public void remove_OnRButtonUp(_IVideoDecoderObjEvents_OnRButtonUpEventHandler handler)
		{
			lock (this)
			{
				if ((m_aEventSinkHelpers != null))
				{
					int cnt;
					int i;
					cnt = m_aEventSinkHelpers.Count;
					for (i = 0; (i < cnt); i = (i + 1))
					{
						_IVideoDecoderObjEvents_SinkHelper sinkHelper;
						sinkHelper = (_IVideoDecoderObjEvents_SinkHelper)(m_aEventSinkHelpers[i]);
						if (((sinkHelper.m_OnRButtonUpDelegate != null) && sinkHelper.m_OnRButtonUpDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if ((cnt == 1))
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
		
		/// <summary>
		/// Only stores the container; the cast throws InvalidCastException if the object does not
		/// implement IConnectionPointContainer. The connection point itself is looked up later, on
		/// the first add.
		/// </summary>
		public _IVideoDecoderObjEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
		}
		
		/// <summary>
		/// Calls Teardown and then SuppressFinalize, so the runtime does not also run a finalizer
		/// for this provider.
		/// </summary>
		public void Dispose()
		{
			this.Teardown();
			System.GC.SuppressFinalize(this);
		}
	}
}
