/*
 * A hidden WPF panel collects one new batch row for a product and saves it as a transaction row.
 * ShowNewBatchInputWindow resets the shared collection to a single row holding the product code,
 * binds it to BatchGrid, shows the panel and puts cell (0,0) into edit mode. Pressing Enter in a
 * cell text box rounds price columns, opens a supplier lookup for the Supplier column and checks
 * required columns, then moves right through MoveNextColumn, ending on the Save button after the
 * last column. Save hides the panel only when the save succeeds, Cancel hides it directly, and
 * hiding raises BatchFinished.
 */
using System.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TextBoxWatermarked;
using GarreDor.Common;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridCellInfo = System.Windows.Controls.DataGridCellInfo;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridRow = System.Windows.Controls.DataGridRow;
using DataGridSelectionMode = System.Windows.Controls.DataGridSelectionMode;
using DataGridSelectionUnit = System.Windows.Controls.DataGridSelectionUnit;
namespace TransactionsModel
{
	public partial class NewBatchWindow : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Lets txtbox_GotFocus queue SelectAll on the Dispatcher, so that it runs after the
		/// current focus handler returns.
		/// </summary>
		private delegate void SelectAllDelegate(TextBoxWatermarked.TextBoxWatermarked tb);

		public delegate void BatchFinishedEventHandler();

		/// <summary>
		/// Backing store for NewBatchData. ShowNewBatchInputWindow clears and refills this same
		/// instance, so the grid binding and the row 0 reads in btnSave_Click see the same rows.
		/// </summary>
		private ObservableCollection<NewBatchData> NewBatchDataCollection;

		/// <summary>
		/// Sets the number of decimals when txtbox_KeyDown rounds PurRate, Rate and Mrp. With the
		/// default 2, "12.345" becomes "12.34" because Math.Round on decimals rounds a midpoint to
		/// the even digit.
		/// </summary>
		private int _DecimalPlace = 2;

		/// <summary>
		/// btnSave_Click sets this to the save outcome and btnCancel_Click sets it to true.
		/// ShowNewBatchInputWindow returns the value it holds at that moment.
		/// </summary>
		private bool _result;

		/// <summary>
		/// While true, txtbox_KeyDown ignores Escape and Enter.
		/// </summary>
		private bool LovOpened;

		/// <summary>
		/// Backing delegate for PropertyChanged. Handlers are combined and removed by hand.
		/// </summary>
		private PropertyChangedEventHandler Event;

		/// <summary>
		/// Backing delegate for BatchFinished. HideBatchWindow invokes it through
		/// RaiseBatchFinishedEvent.
		/// </summary>
		private BatchFinishedEventHandler BatchFinishedEvent;

		/// <summary>
		/// Sets single-cell selection and blocks column sorting and reordering, so column indexes
		/// stay fixed for MoveNextColumn. The panel starts hidden until ShowNewBatchInputWindow is
		/// called.
		/// </summary>
		public NewBatchWindow()
		{
			InitializeComponent();
			BatchGrid.SelectionUnit = DataGridSelectionUnit.Cell;
			BatchGrid.CanUserReorderColumns = false;
			BatchGrid.CanUserSortColumns = false;
			NewBatchDataCollection = new ObservableCollection<NewBatchData>();
			BatchGrid.SelectionMode = DataGridSelectionMode.Single;
			base.Visibility = Visibility.Hidden;
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				Event = (PropertyChangedEventHandler)Delegate.Combine(Event, value);
			}
			remove
			{
				Event = (PropertyChangedEventHandler)Delegate.Remove(Event, value);
			}
		}

		protected void NotifyPropertyChanged(string prop)
		{
			if (Event != null)
			{
				Event(this, new PropertyChangedEventArgs(prop));
			}
		}

		/// <summary>
		/// Focuses and selects the cell, then rebuilds the selection from the current item position
		/// and current column. Errors in that step are ignored, and editing begins only when
		/// Editable is true.
		/// </summary>
		private void SetFocusEdit(DataGridCell CurrentCell, bool Editable)
		{
			if (CurrentCell != null)
			{
				CurrentCell.IsEnabled = true;
				CurrentCell.Focusable = true;
				CurrentCell.IsSelected = true;
				BatchGrid.CurrentCell = new DataGridCellInfo(CurrentCell);
				CurrentCell.Focus();
				BatchGrid.SelectedCells.Clear();
				try
				{
					BatchGrid.SelectedCells.Add(new DataGridCellInfo(BatchGrid.Items[BatchGrid.Items.CurrentPosition], BatchGrid.Columns[BatchGrid.CurrentColumn.DisplayIndex]));
					BatchGrid.UpdateLayout();
				}
				catch (Exception)
				{
				}
				if (Editable)
				{
					BatchGrid.BeginEdit();
				}
			}
		}

		/// <summary>
		/// Calls UpdateLayout after making the panel visible, so that the row and cell containers
		/// exist before cell (0,0) is fetched and put into edit mode.
		/// </summary>
		public bool ShowNewBatchInputWindow(DataGridCellInfo cell, int productcode)
		{
			NewBatchData.Clear();
			NewBatchData.Add(new NewBatchData(2)
			{
				ProductCode = productcode
			});
			BatchGrid.ItemsSource = NewBatchData;
			DataGridUtil.GetCell(cell);
			base.Visibility = Visibility.Visible;
			BatchGrid.UpdateLayout();
			DataGridRow dataGridRow = (DataGridRow)BatchGrid.ItemContainerGenerator.ContainerFromIndex(0);
			DataGridCell CurrentCell = DataGridUtil.GetCell(BatchGrid, 0, 0);
			SetFocusEdit(CurrentCell);
			return _result;
		}

		/// <summary>
		/// Save (when it succeeds) and Cancel both end here, so subscribers learn when the panel
		/// closes.
		/// </summary>
		private void HideBatchWindow()
		{
			base.Visibility = Visibility.Hidden;
			RaiseBatchFinishedEvent();
		}

		/// <summary>
		/// The setter swaps in a new collection and raises a change notice. ShowNewBatchInputWindow
		/// uses only the getter, so it keeps the same instance.
		/// </summary>
		public ObservableCollection<NewBatchData> NewBatchData
		{
			get
			{
				return NewBatchDataCollection;
			}
			set
			{
				NewBatchDataCollection = value;
				NotifyPropertyChanged("NewBatchData");
			}
		}

		/// <summary>
		/// Saves only row 0. Rate fills both Rate and SRate, CurrentStock fills CurrentStock and
		/// also Qty as a string, and Free is fixed at "0". The header uses sequence 0 and today's
		/// date in the global date format.
		/// </summary>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			SaveData saveData = new SaveData(1);
			TransactionHeaderData header = new TransactionHeaderData
			{
				Seqno = 0L,
				BillDate = DateTime.Today.ToString(GlobalVariables.DateFormat),
				CompanyCode = GlobalVariables.companyCode,
				TranYear = GlobalVariables.TranYear
			};
			TransactionData transactionData = new TransactionData();
			transactionData.ProductCode = NewBatchData[0].ProductCode;
			transactionData.Packing = NewBatchData[0].Packing;
			transactionData.PackingCode = NewBatchData[0].PackingCode;
			transactionData.Batch = NewBatchData[0].Batch;
			transactionData.Expiry = NewBatchData[0].Expdt;
			transactionData.Qty = NewBatchData[0].CurrentStock.ToString();
			transactionData.Rate = NewBatchData[0].Rate;
			transactionData.SRate = NewBatchData[0].Rate;
			transactionData.PRate = NewBatchData[0].PurRate;
			transactionData.MRPRate = NewBatchData[0].Mrp;
			transactionData.CurrentStock = NewBatchData[0].CurrentStock;
			transactionData.Free = "0";
			bool result = saveData.SaveCurrentRow(3, header, transactionData, false, false);
			_result = result;
			// When the save fails, the panel stays visible so the user can correct the row.
			if (result)
			{
				HideBatchWindow();
			}
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			_result = true;
			HideBatchWindow();
		}

		public int DecimalPlace
		{
			get
			{
				return _DecimalPlace;
			}
			set
			{
				_DecimalPlace = value;
			}
		}

		public event BatchFinishedEventHandler BatchFinished
		{
			add
			{
				BatchFinishedEvent = (BatchFinishedEventHandler)Delegate.Combine(BatchFinishedEvent, value);
			}
			remove
			{
				BatchFinishedEvent = (BatchFinishedEventHandler)Delegate.Remove(BatchFinishedEvent, value);
			}
		}

		public void RaiseBatchFinishedEvent()
		{
			if (BatchFinishedEvent != null)
			{
				BatchFinishedEvent();
			}
		}

		private void txtbox_GotFocus(object sender, RoutedEventArgs e)
		{
			TextBoxWatermarked.TextBoxWatermarked tb = sender as TextBoxWatermarked.TextBoxWatermarked;
			Dispatcher.BeginInvoke(new SelectAllDelegate(SelectAll), tb);
		}

		private void SelectAll(TextBoxWatermarked.TextBoxWatermarked tb)
		{
			tb.SelectAll = true;
		}

		/// <summary>
		/// Exceptions from any step, such as decimal.Parse on non-numeric text, are shown as a
		/// warning and logged, and the key is left unhandled.
		/// </summary>
		private void txtbox_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				bool flag = true;
				TextBoxWatermarked.TextBoxWatermarked textBoxWatermarked = sender as TextBoxWatermarked.TextBoxWatermarked;
				string ColName = DataGridUtil.GetName(BatchGrid.CurrentColumn);
				DataGridColumn dataGridColumn = BatchGrid.CurrentColumn;
				DataGridUtil.GetCell(BatchGrid.SelectedCells[0]);
				// Gets the bound row object for the current item; the Supplier lookup writes its
				// result into this row.
				NewBatchData newBatchData = BatchGrid.Items[BatchGrid.Items.IndexOf(BatchGrid.CurrentItem)] as NewBatchData;
				if (e.Key == Key.Escape && !LovOpened)
				{
					textBoxWatermarked.Focus();
				}
				else if ((e.Key == Key.Enter || e.Key == Key.Return) && !LovOpened)
				{
					string[] source = new string[3]
					{
						"PurRate",
						"Rate",
						"Mrp"
					};
					// Rounds only non-empty price columns. Text that is not a number throws here
					// and reaches the catch block below.
					if (source.Any((string p) => p == ColName) && textBoxWatermarked.Text.Length > 0)
					{
						decimal d = Math.Round(decimal.Parse(textBoxWatermarked.Text), DecimalPlace);
						textBoxWatermarked.Text = d.ToString();
					}
					// Shows the supplier lookup. When a row is chosen, both the supplier name and
					// the parsed code are stored; when none is chosen, the row stays unchanged.
					if (ColName.Equals("Supplier"))
					{
						e.Handled = true;
						LOV lOV = new LOV();
						DataRowView dataRowView = lOV.ShowLOV(Window.GetWindow(this), 500.0, 500.0, "SupplierMaster", "");
						if (dataRowView != null)
						{
							newBatchData.Supplier = dataRowView["Sup_Name"].ToString();
							newBatchData.SupplierCode = int.Parse(dataRowView["Sup_code"].ToString());
						}
					}
					if (flag)
					{
						// When the value is valid, focus moves to the next column; when it is not,
						// focus stays in the same text box.
						if (ValidateCellValue(ColName, textBoxWatermarked))
						{
							e.Handled = true;
							MoveNextColumn(dataGridColumn);
						}
						else
						{
							e.Handled = true;
							textBoxWatermarked.Focus();
						}
					}
					else
					{
						e.Handled = true;
						textBoxWatermarked.Focus();
					}
				}
			}
			catch (Exception ex)
			{
				AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
				CommonUtil.WriteErrorLog(ex);
			}
		}

		/// <summary>
		/// Batch, Rate, PurRate, Mrp and Stock must hold non-blank text, and every other column
		/// passes. If ctl is not a TextBoxWatermarked, reading Text throws and the result is false.
		/// </summary>
		private bool ValidateCellValue(string colName, Control ctl)
		{
			bool result = true;
			try
			{
				string text = (ctl as TextBoxWatermarked.TextBoxWatermarked).Text;
				switch (colName)
				{
				default:
					result = true;
					break;
				case "Batch":
				case "Rate":
				case "PurRate":
				case "Mrp":
				case "Stock":
					if (string.IsNullOrWhiteSpace(text))
					{
						result = false;
					}
					break;
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Ends editing on the selected cell, then asks for the cell in row 0 at the next column
		/// index; for example, a column at index 3 leads to index 4. A null result, past the last
		/// column, sends focus to Save.
		/// </summary>
		private void MoveNextColumn(DataGridColumn col)
		{
			try
			{
				DataGridCell dataGridCell = null;
				if (BatchGrid.SelectedCells.Count > 0)
				{
					dataGridCell = DataGridUtil.GetCell(BatchGrid.SelectedCells[0]);
					dataGridCell.IsEditing = false;
					dataGridCell.IsSelected = false;
					BatchGrid.SelectedCells.Clear();
				}
				DataGridCell dataGridCell2 = null;
				dataGridCell2 = DataGridUtil.GetNextCell(BatchGrid, 0, BatchGrid.Columns.IndexOf(col) + 1);
				if (dataGridCell2 != null)
				{
					SetFocusEdit(dataGridCell2);
				}
				else
				{
					btnSave.Focus();
				}
			}
			catch (Exception ex)
			{
				AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
				CommonUtil.WriteErrorLog(ex);
			}
		}

		/// <summary>
		/// Unlike the two-argument overload, this one always selects row 0 at the current column
		/// and starts editing. It also reports selection errors, then sets IsEditing and reapplies
		/// the cell template.
		/// </summary>
		private void SetFocusEdit(DataGridCell CurrentCell)
		{
			if (CurrentCell != null)
			{
				CurrentCell.IsEnabled = true;
				CurrentCell.Focusable = true;
				BatchGrid.CurrentCell = new DataGridCellInfo(CurrentCell);
				CurrentCell.Focus();
				BatchGrid.SelectedCells.Clear();
				try
				{
					BatchGrid.SelectedCells.Add(new DataGridCellInfo(BatchGrid.Items[0], BatchGrid.Columns[BatchGrid.CurrentColumn.DisplayIndex]));
				}
				catch (Exception ex)
				{
					AppMessages.DisplayMessage("Warning", "Warning", ex.Message);
					CommonUtil.WriteErrorLog(ex);
				}
				BatchGrid.BeginEdit();
				CurrentCell.IsEditing = true;
				CurrentCell.OnApplyTemplate();
			}
		}
	}
}
