#pragma warning disable 1591

namespace AxCyriTra {
    using System;
    using System.Windows.Forms;
    
    
    /// <summary>
    ///IWizEvents Event multicaster
    ///</summary>	
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxRenlaLiaEventMulticaster : CyriTra._IWizEvents {
        
        /// <summary>
        /// Host that receives every forwarded event; the constructor does not check it, so a null
        /// host makes the first event throw NullReferenceException.
        /// </summary>
        private AxRenlaLia parent;
        
        public AxRenlaLiaEventMulticaster(AxRenlaLia parent) {
            this.parent = parent;
        }
        
        public virtual void Click() {
            // Click, DblClick and Resize carry no data, so each call sends a fresh empty
            // EventArgs.
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnClickEvent(parent, e);
        }
        
        public virtual void DblClick() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnDblClick(parent, e);
        }
        
        public virtual void MouseMove(int button, int shift, int x, int y) {
            // The four COM arguments pass through unchanged into the args object.
            AxCyriTra._IWizEvents_MouseMoveEvent e = new AxCyriTra._IWizEvents_MouseMoveEvent(button, shift, x, y);
            parent.RaiseOnMouseMoveEvent(parent, e);
        }
        
        public virtual void MouseDown(int button, int shift, int x, int y) {
            AxCyriTra._IWizEvents_MouseDownEvent e = new AxCyriTra._IWizEvents_MouseDownEvent(button, shift, x, y);
            parent.RaiseOnMouseDownEvent(parent, e);
        }
        
        public virtual void MouseUp(int button, int shift, int x, int y) {
            AxCyriTra._IWizEvents_MouseUpEvent e = new AxCyriTra._IWizEvents_MouseUpEvent(button, shift, x, y);
            parent.RaiseOnMouseUpEvent(parent, e);
        }
        
        public virtual void Resize() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnResizeEvent(parent, e);
        }
    }

    public delegate void _IWizEvents_MouseDownEventHandler(object sender, AxCyriTra._IWizEvents_MouseDownEvent e);

    public delegate void _IWizEvents_MouseMoveEventHandler(object sender, AxCyriTra._IWizEvents_MouseMoveEvent e);

    public delegate void _IWizEvents_MouseUpEventHandler(object sender, AxCyriTra._IWizEvents_MouseUpEvent e);
}
#pragma warning restore 1591
