/*
 * Wraps a COM control for .NET: RenlaLiaClass and its default interface IWiz send calls to the
 * native object by DispId, and _IWizEvents describes the outgoing event interface the control
 * fires. Event subscription goes through _IWizEvents_EventProvider. The first add on any of its
 * six events looks up a connection point from the container. Each add then creates its own
 * _IWizEvents_SinkHelper, advises it, and keeps it with its cookie in one shared list. When the
 * control fires an event, the sink forwards it to the single delegate it holds; removal finds that
 * sink by delegate equality, unadvises it, and releases the connection point once the list
 * empties.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace CyriTra
{
    /// <summary>
    /// Callback object handed to IConnectionPoint.Advise. The provider's add accessors create one
    /// instance per subscription and set exactly one of its six delegate fields, so each sink
    /// answers only the event it was made for.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IWizEvents_SinkHelper : _IWizEvents
    {
        /// <summary>
        /// A null delegate means this sink ignores that event. The connection point calls every
        /// method of the interface on every advised sink, so most calls to a given sink find null
        /// here and return without doing anything.
        /// </summary>
        public _IWizEvents_ClickEventHandler m_ClickDelegate;

        public _IWizEvents_DblClickEventHandler m_DblClickDelegate;

        public _IWizEvents_MouseMoveEventHandler m_MouseMoveDelegate;

        public _IWizEvents_MouseDownEventHandler m_MouseDownDelegate;

        public _IWizEvents_MouseUpEventHandler m_MouseUpDelegate;

        public _IWizEvents_ResizeEventHandler m_ResizeDelegate;

        /// <summary>
        /// Cookie that Advise returned for this sink. The provider's remove accessors pass it back
        /// to Unadvise, so it has to keep the value stored right after advising.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Runs when the connection point delivers Click. The null check is needed because sinks
        /// created for the other five events receive this call too.
        /// </summary>
        public void Click()
        {
            if (this.m_ClickDelegate != null)
            {
                this.m_ClickDelegate();
            }
        }

        public void DblClick()
        {
            if (this.m_DblClickDelegate != null)
            {
                this.m_DblClickDelegate();
            }
        }

        /// <summary>
        /// Button, Shift, x and y are passed through unchanged. Their meaning is set by the native
        /// control, not by this code.
        /// </summary>
        public void MouseMove([In] int Button, [In] int Shift, [In] int x, [In] int y)
        {
            if (this.m_MouseMoveDelegate != null)
            {
                this.m_MouseMoveDelegate(Button, Shift, x, y);
            }
        }

        public void MouseDown([In] int Button, [In] int Shift, [In] int x, [In] int y)
        {
            if (this.m_MouseDownDelegate != null)
            {
                this.m_MouseDownDelegate(Button, Shift, x, y);
            }
        }

        public void MouseUp([In] int Button, [In] int Shift, [In] int x, [In] int y)
        {
            if (this.m_MouseUpDelegate != null)
            {
                this.m_MouseUpDelegate(Button, Shift, x, y);
            }
        }

        public void Resize()
        {
            if (this.m_ResizeDelegate != null)
            {
                this.m_ResizeDelegate();
            }
        }

        /// <summary>
        /// Internal constructor, so only this assembly creates sinks. Each assignment here only
        /// restates the field's default value.
        /// </summary>
        internal _IWizEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ClickDelegate = null;
            this.m_DblClickDelegate = null;
            this.m_MouseMoveDelegate = null;
            this.m_MouseDownDelegate = null;
            this.m_MouseUpDelegate = null;
            this.m_ResizeDelegate = null;
        }
    }

    /// <summary>
    /// Implements the _IWizEvents_Event add and remove accessors on top of one connection point
    /// that is looked up lazily. m_ConnectionPoint and m_aEventSinkHelpers are null together before
    /// the first add and again after the last removal. Every accessor locks on the provider
    /// instance, so adds and removes for different events are serialized against each other.
    /// </summary>
    internal sealed class _IWizEvents_EventProvider : _IWizEvents_Event, IDisposable
    {
        /// <summary>
        /// Asks the container for the connection point of the source interface whose ID is built
        /// below, then creates an empty sink list, so both fields become non-null together. A
        /// failing HRESULT from FindConnectionPoint surfaces as an exception and leaves both fields
        /// unchanged.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;

            // Builds the interface ID from its 16-byte form. Guid(byte[]) requires exactly 16
            // entries.
            Guid guid = new Guid(new byte[]
            {
                15,
                179,
                94,
                177,
                151,
                128,
                156,
                70,
                137,
                41,
                201,
                234,
                145,
                96,
                218,
                213
            });

            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each of the six events below follows the same add and remove scheme. They differ only in
        /// which delegate field of the sink is set and compared.
        /// </summary>
        public event _IWizEvents_ClickEventHandler Click
        {
            add
            {
                // With Monitor.Enter(obj, ref lockTaken), the finally block calls Exit only if the
                // lock was actually acquired, even if Enter itself is interrupted.
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    // The first subscription to any of the six events triggers Init. Later adds
                    // reuse the same connection point and list until the last sink is removed.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    // A new sink is made per subscriber rather than sharing one. Two handlers
                    // added to Click give two advises, two cookies and two list entries, and the
                    // source calls each sink separately.
                    _IWizEvents_SinkHelper sinkHelper = new _IWizEvents_SinkHelper();

                    int num;

                    // Advise runs before the sink is stored. If Advise throws, the sink never
                    // reaches the list and the list is unchanged.
                    this.m_ConnectionPoint.Advise(sinkHelper, out num);

                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_ClickDelegate = value;
                    // One list holds the sinks of all six events, mixed in the order they were
                    // added.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            // Removes at most one subscription. If no sink matches, or nothing is subscribed, the
            // call does nothing.
            remove
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    // A null list means no Init has run yet, or the last sink was already removed
                    // and the fields were cleared.
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // count is read before any removal. The loop stops right after RemoveAt,
                        // so the stale count is never used as an index after the list shrinks.
                        int count = this.m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (0 < count)
                        {
                            do
                            {
                                _IWizEvents_SinkHelper sinkHelper =
                                    (_IWizEvents_SinkHelper)this.m_aEventSinkHelpers[i];

                                // Matching uses Delegate.Equals (same target and method), and only
                                // the first match is removed. For example, adding handler h twice
                                // gives sinks [s1, s2]; one remove drops s1, s2 stays advised, and
                                // h still runs once per Click.
                                if (sinkHelper.m_ClickDelegate != null && sinkHelper.m_ClickDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(i);

                                    // Unadvise with the stored cookie stops the source calling
                                    // this sink. The sink has already been taken out of the list
                                    // at this point.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                    // count is the size before removal, so count <= 1 means the
                                    // list is now empty. For example, count 1 leaves 0 sinks,
                                    // which releases the connection point and nulls both fields,
                                    // so the next add runs Init again.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }

                                    break;
                                }

                                i++;
                            }
                            while (i < count);
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as Click, using m_DblClickDelegate for both storing and matching.
        /// </summary>
        public event _IWizEvents_DblClickEventHandler DblClick
        {
            add
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    // One sink per DblClick subscriber, advised separately from the sinks of the
                    // other events.
                    _IWizEvents_SinkHelper sinkHelper = new _IWizEvents_SinkHelper();

                    int num;

                    this.m_ConnectionPoint.Advise(sinkHelper, out num);

                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_DblClickDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (0 < count)
                        {
                            do
                            {
                                _IWizEvents_SinkHelper sinkHelper =
                                    (_IWizEvents_SinkHelper)this.m_aEventSinkHelpers[i];

                                // Only a sink whose DblClick delegate is set can match, so a Click
                                // sink holding the same handler object is never removed here.
                                if (sinkHelper.m_DblClickDelegate != null &&
                                    sinkHelper.m_DblClickDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(i);

                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                    // Releases the connection point only when this removal empties
                                    // the shared list, whichever event the remaining sinks belong
                                    // to.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }

                                    break;
                                }

                                i++;
                            }
                            while (i < count);
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme for MouseMove. Each advised MouseMove sink gets all four integer arguments
        /// of every move.
        /// </summary>
        public event _IWizEvents_MouseMoveEventHandler MouseMove
        {
            add
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    // Every MouseMove sink is advised on its own. With n handlers, each native
                    // MouseMove produces n sink calls.
                    _IWizEvents_SinkHelper sinkHelper = new _IWizEvents_SinkHelper();

                    int num;

                    this.m_ConnectionPoint.Advise(sinkHelper, out num);

                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_MouseMoveDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (0 < count)
                        {
                            do
                            {
                                _IWizEvents_SinkHelper sinkHelper =
                                    (_IWizEvents_SinkHelper)this.m_aEventSinkHelpers[i];

                                // Only the first MouseMove sink whose delegate equals value is
                                // removed.
                                if (sinkHelper.m_MouseMoveDelegate != null &&
                                    sinkHelper.m_MouseMoveDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(i);

                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                    // count <= 1 here means no sinks of any event remain after
                                    // this removal.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }

                                    break;
                                }

                                i++;
                            }
                            while (i < count);
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme for MouseDown, using m_MouseDownDelegate.
        /// </summary>
        public event _IWizEvents_MouseDownEventHandler MouseDown
        {
            add
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    _IWizEvents_SinkHelper sinkHelper = new _IWizEvents_SinkHelper();

                    int num;

                    this.m_ConnectionPoint.Advise(sinkHelper, out num);

                    sinkHelper.m_dwCookie = num;
                    // The delegate is stored after Advise returns, so a MouseDown delivered in
                    // between finds null and is ignored.
                    sinkHelper.m_MouseDownDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (0 < count)
                        {
                            do
                            {
                                _IWizEvents_SinkHelper sinkHelper =
                                    (_IWizEvents_SinkHelper)this.m_aEventSinkHelpers[i];

                                // The same handler added twice needs two removes to fully
                                // unsubscribe.
                                if (sinkHelper.m_MouseDownDelegate != null &&
                                    sinkHelper.m_MouseDownDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(i);

                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }

                                    break;
                                }

                                i++;
                            }
                            while (i < count);
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme for MouseUp, using m_MouseUpDelegate.
        /// </summary>
        public event _IWizEvents_MouseUpEventHandler MouseUp
        {
            add
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    _IWizEvents_SinkHelper sinkHelper = new _IWizEvents_SinkHelper();

                    int num;

                    this.m_ConnectionPoint.Advise(sinkHelper, out num);

                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_MouseUpDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (0 < count)
                        {
                            do
                            {
                                _IWizEvents_SinkHelper sinkHelper =
                                    (_IWizEvents_SinkHelper)this.m_aEventSinkHelpers[i];

                                // Matching is by delegate equality, not by sink identity; callers
                                // never see the sinks.
                                if (sinkHelper.m_MouseUpDelegate != null && sinkHelper.m_MouseUpDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(i);

                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }

                                    break;
                                }

                                i++;
                            }
                            while (i < count);
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme for Resize, using m_ResizeDelegate.
        /// </summary>
        public event _IWizEvents_ResizeEventHandler Resize
        {
            add
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }

                    // A Resize subscriber gets its own sink and cookie, like the other events.
                    _IWizEvents_SinkHelper sinkHelper = new _IWizEvents_SinkHelper();

                    int num;

                    this.m_ConnectionPoint.Advise(sinkHelper, out num);

                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_ResizeDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool lockTaken = false;

                try
                {
                    Monitor.Enter(this, ref lockTaken);

                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (0 < count)
                        {
                            do
                            {
                                _IWizEvents_SinkHelper sinkHelper =
                                    (_IWizEvents_SinkHelper)this.m_aEventSinkHelpers[i];

                                // Only a Resize sink can match here, because the other five
                                // delegate fields stay null on it.
                                if (sinkHelper.m_ResizeDelegate != null && sinkHelper.m_ResizeDelegate.Equals(value))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(i);

                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                                    // After the last removal from the shared list, the provider
                                    // returns to its pre-Init state.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }

                                    break;
                                }

                                i++;
                            }
                            while (i < count);
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// Set once in the constructor and reused by every Init call, including the ones that run
        /// again after the list empties.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Shared by all six events; null whenever m_ConnectionPoint is null.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The cast runs at construction, so an object that is not an IConnectionPointContainer
        /// fails here with InvalidCastException. No COM calls happen until the first add.
        /// </summary>
        public _IWizEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Only suppresses finalization. The connection point and any advised sinks are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for _IRenlaLiaPropEvents; it carries only the cookie and no delegates.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IRenlaLiaPropEvents_SinkHelper : _IRenlaLiaPropEvents
    {
        /// <summary>
        /// Advise cookie slot, set to 0 by the constructor.
        /// </summary>
        public int m_dwCookie;

        internal _IRenlaLiaPropEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Holds the container and the same lazy connection-point fields as _IWizEvents_EventProvider,
    /// but declares no event accessors.
    /// </summary>
    internal sealed class _IRenlaLiaPropEvents_EventProvider : _IRenlaLiaPropEvents_Event, IDisposable
    {
        /// <summary>
        /// Same lookup as the _IWizEvents provider's Init, using its own interface ID, and it also
        /// creates an empty sink list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint connectionPoint = null;

            // Interface ID in the 16-byte Guid(byte[]) layout.
            Guid guid = new Guid(new byte[]
            {
                245,
                145,
                202,
                197,
                90,
                203,
                149,
                69,
                153,
                96,
                113,
                160,
                139,
                200,
                21,
                228
            });

            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// The container cast happens at construction, as in the _IWizEvents provider.
        /// </summary>
        public _IRenlaLiaPropEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Only suppresses finalization, like the other provider.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Container kept for the lazy connection-point lookup in Init.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        private ArrayList m_aEventSinkHelpers;

        private IConnectionPoint m_ConnectionPoint;
    }

    /// <summary>
    /// Imported coclass with the given CLSID; creating it with new asks COM to instantiate the
    /// native control. ComSourceInterfaces names _IWizEvents as its single source interface in a
    /// null-separated list. Subscriptions made through _IWizEvents_Event are routed by the runtime
    /// to _IWizEvents_EventProvider.
    /// </summary>
    [Guid("CD3B09F1-26FB-41CD-B3F2-E178DFD3BCC6")]
    [ComSourceInterfaces("CyriTra._IWizEvents\0\0")]
    [ClassInterface((short)0)]
    [TypeLibType((short)2)]
    [ComImport]
    public class RenlaLiaClass : IWiz, RenlaLia, _IWizEvents_Event
    {
        /// <summary>
        /// Property-put of a font object, dispatched by DispId 50. The DispIds here must equal
        /// those in IWiz, because the native side routes calls by number, not by name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(50)]
        [TypeLibFunc((short)12)]
        public virtual extern void let_BarcodeTextFont([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IFontDisp")] stdole.IFontDisp pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(140)]
        [TypeLibFunc((short)12)]
        public virtual extern void let_BottomTextFont([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IFontDisp")] stdole.IFontDisp pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc((short)12)]
        [DispId(470)]
        public virtual extern void let_TopTextFont([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IFontDisp")] stdole.IFontDisp pVal);

        /// <summary>
        /// DispId -552 is the standard OLE automation ID for showing the About box.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void AboutBox();

        /// <summary>
        /// The bool result comes from the native control. This wrapper adds no checks of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1010)]
        public virtual extern bool CopyToClipboard();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1020)]
        public virtual extern bool CopyToClipboardAsWMF();

        /// <summary>
        /// The returned VARIANT is marshaled to object. The default of 100 for zoomPercent is
        /// compiled into each call site, not applied by the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(1030)]
        public virtual extern object GetStream([In] int zoomPercent = 100);

        /// <summary>
        /// The name is marshaled as a BSTR. What is loaded, and from where, is decided by the
        /// native control.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1040)]
        public virtual extern bool LoadProperties([In] [MarshalAs(UnmanagedType.BStr)] string progName);

        /// <summary>
        /// zoomPercent defaults to 100 at the call site, as in GetStream.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1050)]
        public virtual extern bool SaveAs([In] [MarshalAs(UnmanagedType.BStr)] string fileName, [In] int zoomPercent = 100);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1060)]
        public virtual extern bool SaveProperties([In] [MarshalAs(UnmanagedType.BStr)] string progName);

        /// <summary>
        /// Opens the control's own property UI. No arguments, and no result is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1070)]
        public virtual extern void ShowProperties();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1090)]
        public virtual extern bool Verify([In] [MarshalAs(UnmanagedType.BStr)] string Barcode = "");
    }

    /// <summary>
    /// Default interface of the control. RenlaLiaClass repeats these members with the same DispIds,
    /// and the two lists must stay in step.
    /// </summary>
    [Guid("DB89BAA9-02FC-46BE-9E63-FA0E248B07B1")]
    [TypeLibType((short)4288)]
    [ComImport]
    public interface IWiz
    {
        /// <summary>
        /// Same font put as on RenlaLiaClass, with DispId 50.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(50)]
        [TypeLibFunc((short)12)]
        void let_BarcodeTextFont([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")] stdole.IFontDisp pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc((short)12)]
        [DispId(140)]
        void let_BottomTextFont([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")] stdole.IFontDisp pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc((short)12)]
        [DispId(470)]
        void let_TopTextFont([In][MarshalAs(UnmanagedType.Interface)][ComAliasName("stdole.IFontDisp")] stdole.IFontDisp pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void AboutBox();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1010)]
        bool CopyToClipboard();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1020)]
        bool CopyToClipboardAsWMF();

        /// <summary>
        /// Attribute order differs from RenlaLiaClass, but the DispId and marshaling match, which
        /// is what dispatch relies on.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1030)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetStream([In] int zoomPercent = 100);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1040)]
        bool LoadProperties([In][MarshalAs(UnmanagedType.BStr)] string progName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1050)]
        bool SaveAs([In][MarshalAs(UnmanagedType.BStr)] string fileName, [In] int zoomPercent = 100);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1060)]
        bool SaveProperties([In][MarshalAs(UnmanagedType.BStr)] string progName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1070)]
        void ShowProperties();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1090)]
        bool Verify([In][MarshalAs(UnmanagedType.BStr)] string Barcode = "");
    }

    /// <summary>
    /// Dispatch-only event interface implemented by _IWizEvents_SinkHelper. The source invokes its
    /// methods by DispId, so the declaration order (Click 1, DblClick 5, MouseMove 2) does not
    /// matter, but each DispId must stay as declared.
    /// </summary>
    [ComImport]
    [Guid("B15EB30F-8097-469C-8929-C9EA9160DAD5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IWizEvents
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig]
        void Click();

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig]
        void DblClick();

        /// <summary>
        /// Argument order Button, Shift, x, y must match what the source sends, because the sink
        /// and delegates pass them on by position.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MouseMove([In] int Button, [In] int Shift, [In] int x, [In] int y);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void MouseDown([In] int Button, [In] int Shift, [In] int x, [In] int y);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void MouseUp([In] int Button, [In] int Shift, [In] int x, [In] int y);

        /// <summary>
        /// Resize takes no arguments. The sink forwards it to m_ResizeDelegate.
        /// </summary>
        [PreserveSig]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void Resize();
    }

    /// <summary>
    /// Delegate shapes mirror the _IWizEvents methods one for one. ComVisible(false) keeps them out
    /// of anything exported to COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IWizEvents_ClickEventHandler();

    [ComVisible(false)]
    public delegate void _IWizEvents_DblClickEventHandler();

    /// <summary>
    /// Same four integer parameters as _IWizEvents.MouseDown, in the same order.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IWizEvents_MouseDownEventHandler(
      [In] int Button,
      [In] int Shift,
      [In] int x,
      [In] int y);

    [ComVisible(false)]
    public delegate void _IWizEvents_MouseMoveEventHandler(
      [In] int Button,
      [In] int Shift,
      [In] int x,
      [In] int y);

    [ComVisible(false)]
    public delegate void _IWizEvents_MouseUpEventHandler(
      [In] int Button,
      [In] int Shift,
      [In] int x,
      [In] int y);

    /// <summary>
    /// No arguments, matching _IWizEvents.Resize.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IWizEvents_ResizeEventHandler();

    /// <summary>
    /// Values are plain integers exchanged with the control. The members take C# defaults:
    /// Left_Align 0, Right_Align 1, Center_Align 2.
    /// </summary>
    [Guid("87E72196-07D6-4DAA-BC82-E0B66E4A2D4D")]
    public enum enumALIGNMENT
    {
        Left_Align,

        Right_Align,

        Center_Align
    }

    [Guid("061A5EB8-ED4B-4DA9-A5EA-739B8EFCF724")]
    public enum enumBAR_RATIO
    {
        /// <summary>
        /// Implicit numbering runs from Optimal_Ratio 0 to Largest_Ratio 5.
        /// </summary>
        Optimal_Ratio,

        Smallest_Ratio,

        Small_Ratio,

        Medium_Ratio,

        Large_Ratio,

        Largest_Ratio
    }

    [Guid("C9810A41-0BD2-4799-9483-D98F70274F52")]
    public enum enumBKSTYLE
    {
        /// <summary>
        /// Transparent is 0 and Opaque is 1, so default(enumBKSTYLE) is Transparent.
        /// </summary>
        Transparent,

        Opaque
    }

    [Guid("F2CEDFB9-87C6-4E73-A183-8541CF16AE20")]
    public enum enumB_T_POSITION
    {
        /// <summary>
        /// Numbering starts at 1: Top_Right is 2 implicitly and Bottom_Right is 5. No member has
        /// value 0, so default(enumB_T_POSITION) matches no named member.
        /// </summary>
        Top_Left = 1,

        Top_Right,

        Top_Center = 3,

        Bottom_Left = 4,

        Bottom_Right,

        Bottom_Center = 6
    }
}
