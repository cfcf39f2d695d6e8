/*
 * Holds one product batch row for data binding and provides a helper that runs an action once on
 * the WPF UI thread after a delay. NewBatchData raises PropertyChanged after each property set,
 * and picks a two- or four-place number format from the decimal count given to its constructor.
 * DelayAction wraps a timer that starts only when Wait is called; each Wait call resets the
 * countdown, so rapid calls postpone the action.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Threading;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;



using System.Windows;
using GarreDor.Common;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;

namespace TransactionsModel
{
	public class NewBatchData : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises the event only when a handler is attached, so setting properties before binding
		/// is harmless.
		/// </summary>
		protected void NotifyPropertyChanged(String prop)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(prop));
		}
		
		string twodecimal = "00.00";
		string fourdecimal = "00.0000";
		
		/// <summary>
		/// Overwritten by the constructor; the 2 only matters if that line changes.
		/// </summary>
		int decimalplace = 2;
		
		public NewBatchData(int decimalplace)
		{
			this.decimalplace = decimalplace;
		}
		
		private int _ProductCode;
		public int ProductCode
		{
			get { return _ProductCode; }
			set { _ProductCode = value; NotifyPropertyChanged("ProductCode"); }
		}
		
		private int _PackingCode;
		public int PackingCode
		{
			get { return _PackingCode; }
			set { _PackingCode = value; NotifyPropertyChanged("PackingCode"); }
		}
		
		private string _Packing;
		public string Packing
		{
			get { return _Packing; }
			set { _Packing = value; NotifyPropertyChanged("Packing"); }
		}
		
		private string _Batch;
		public string Batch
		{
			get { return _Batch; }
			set { _Batch = value; NotifyPropertyChanged("Batch"); }
		}
		private string _Expdt;
		public string Expdt
		{
			get { return _Expdt; }
			set { _Expdt = value; NotifyPropertyChanged("Expdt"); }
		}
		private string _Qty;
		public string Qty
		{
			get { return _Qty; }
			set { 
			
				// Null, empty or blank input is stored as "0", so Qty never holds whitespace and
				// bound views show zero instead.
				if(string.IsNullOrWhiteSpace(value))
				{
						_Qty = "0";
				}
				else
				{
					_Qty = value; 	
				}
				NotifyPropertyChanged("Qty"); 
			}
		}
		private decimal _Rate;
		public decimal Rate
		{
			get { return _Rate; }
			set { _Rate = value; NotifyPropertyChanged("Rate"); }
		}
		private decimal _PurRate;
		public decimal PurRate
		{
			get { return _PurRate; }
			set { _PurRate = value; NotifyPropertyChanged("PurRate"); }
		}
		private decimal _Mrp;
		public decimal Mrp
		{
			get { return _Mrp; }
			set { _Mrp = value; NotifyPropertyChanged("Mrp"); }
		}
		
		private decimal _currentStock;
		public decimal CurrentStock
		{
			get { return _currentStock; }
			set { _currentStock = value; NotifyPropertyChanged("CurrentStock"); }
		}
		
		
		private int _SupplierCode;
		public int SupplierCode
		{
			get { return _SupplierCode; }
			set { _SupplierCode = value; NotifyPropertyChanged("SupplierCode"); }
		}
		
		private string _Supplier;
		public string Supplier
		{
			get { return _Supplier; }
			set { _Supplier = value; NotifyPropertyChanged("Supplier"); }
		}
		
		
		/// <summary>
		/// Maps the decimal count to a format string: 4 gives "00.0000", and any other value, such
		/// as 2 or 3, gives "00.00".
		/// </summary>
		public string GetDecimal
		{
			get
			{
				if(decimalplace == 4)
				return fourdecimal;
				
				return twodecimal;
			}
		}
	}
	
	public class DelayAction : IDisposable
	{
	    private Timer timer;
	
	    public static DelayAction Initialize(Action action)
	    {
	        if (action == null)
	            throw new ArgumentNullException("DeferredAction Initialize NULL excpetion");
	
	        return new DelayAction(action);
	    }
	
	    private DelayAction(Action action)
	    {
	        // A timer built from only a callback does not start until Change is called in Wait.
	        timer = new Timer((param) =>
	        {
	            // The callback runs on a thread-pool thread, so the action is sent to the WPF
	            // dispatcher and this thread waits until it finishes; it needs a running
	            // Application.
	            Application.Current.Dispatcher.Invoke(action);
	        });
	    }
	
	    public void Wait(TimeSpan delay)
	    {
	        // A period of -1 makes the timer fire once; calling again before it fires replaces the
	        // due time.
	        timer.Change(delay, TimeSpan.FromMilliseconds(-1));
	    }
	
	    public void Dispose()
	    {
	        // Dispose clears the timer, so a second Dispose does nothing, and Wait must not be
	        // called after it.
	        if (timer != null)
	        {
	            timer.Dispose();
	            timer = null;
	        }
	    }
	}
}
