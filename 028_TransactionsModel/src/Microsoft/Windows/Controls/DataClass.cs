/*
 * Turns a table of per-column settings into a list of DataModel entries and uses that list to
 * steer keyboard movement through a WPF DataGrid. DataClass.ColumnProperties fills ColumnProp. The
 * lookup methods then find entries by ColumnOrder or ColumnName, passing over entries with zero
 * width or of type "label" or "image". DataGridHelper.GetNextEditCell walks grid column indices,
 * checks each one through DataClass.CurrentProperty and the grid column's IsReadOnly flag, and
 * returns the first realized cell that passes. The same integer serves as both a ColumnOrder value
 * and a grid column index, so the two numberings must agree.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using GarreDor.Common;
using System.Windows.Controls;
using System.Windows;
using DataGrid = System.Windows.Controls.DataGrid;

namespace Microsoft.Windows.Controls
{
    static class DataGridHelper
    {
        /// <summary>
        /// Resolves the row number to its DataGridRow container through DataGridUtil.GetRow, then
        /// searches forward from the given column.
        /// </summary>
        public static DataGridCell GetNextEditCell(this DataGrid grid, int row, int column, TransactionsModel.DataClass DataProperty)
        {
            DataGridRow row1 = DataGridUtil.GetRow(grid, row);
            return GetNextEditCell(grid, row1, column, DataProperty);
        }

        /// <summary>
        /// Same as the overload above, except the caller can search toward lower column indices by
        /// passing true for MoveBackword.
        /// </summary>
        public static DataGridCell GetNextEditCell(this DataGrid grid, int row, int column, TransactionsModel.DataClass DataProperty, bool MoveBackword)
        {
            DataGridRow row1 = DataGridUtil.GetRow(grid, row);
            return GetNextEditCell(grid, row1, column, DataProperty, MoveBackword);
        }
        public static DataGridCell GetNextEditCell(this DataGrid grid, DataGridRow row, int column, TransactionsModel.DataClass DataProperty)
        {
            return GetNextEditCell(grid, row, column, DataProperty, false);
        }

        /// <summary>
        /// Returns null when the row is null or no qualifying cell is found. Without DataProperty
        /// it returns whatever container sits at the given column, editable or not.
        /// </summary>
        public static DataGridCell GetNextEditCell(this DataGrid grid, DataGridRow row, int column, TransactionsModel.DataClass DataProperty, bool MoveBackword)
        {
            if (row != null)
            {
                DataGridCellsPresenter presenter = DataGridUtil.GetVisualChild<DataGridCellsPresenter>(row);
                // The cells presenter exists only once the row is realized in the visual tree.
                // Forcing a layout pass and scrolling the row into view creates it before the
                // second lookup.
                if (presenter == null)
                {
                    grid.UpdateLayout();
                    grid.ScrollIntoView(row, grid.Columns[0]);
                    presenter = DataGridUtil.GetVisualChild<DataGridCellsPresenter>(row);
                }

                DataGridCell cell = null;
                if (DataProperty != null)
                {
                    if (MoveBackword)
                    {
                        // Walks from the starting column down to index 1. The first column that is
                        // neither a label nor an image, is not read-only and has a generated cell
                        // wins. Example: starting at 4, with column 4 read-only and column 3
                        // editable, returns the cell at 3.
                        for (int i = column; i > 0; i--)
                        {
                            if (!DataProperty.CurrentProperty(i).ColumnType.Equals("label")
                                && !DataProperty.CurrentProperty(i).ColumnType.Equals("image")
                                && !grid.Columns[i].IsReadOnly)
                            {
                                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(i);
                                // A null container means the cell is not generated yet, so the
                                // search moves on to the next candidate instead of stopping.
                                if (cell != null)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Searches forward from the starting column through the last grid column.
                        // Example: starting at 2, where ColumnOrder 2 is a label and 3 is
                        // editable, yields the cell at index 3.
                        for (int i = column; i < grid.Columns.Count; i++)
                        {
                            if (!DataProperty.CurrentProperty(i).ColumnType.Equals("label")
                                && !DataProperty.CurrentProperty(i).ColumnType.Equals("image")
                                && !grid.Columns[i].IsReadOnly)
                            {
                                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(i);
                                if (cell != null)
                                    break;
                            }
                        }
                    }
                }
                else
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);

                return cell;
            }
            return null;
        }
    }
}

namespace TransactionsModel
{
    /// <summary>
    /// Holds the column metadata of one grid and answers navigation questions about it. Every
    /// lookup works on ColumnProp in insertion order, not sorted by ColumnOrder.
    /// </summary>
    public class DataClass
    {

        /// <summary>
        /// Write-only setter that replaces the whole list with one entry per row. Every listed
        /// column must exist and the integer fields must parse. A failing row throws and leaves the
        /// entries added before it in place. The caption comes from the langstring column.
        /// </summary>
        public DataTable ColumnProperties
        {
            set
            {
                ColumnProp.Clear();
                foreach (DataRow row in value.Rows)
                {
                    ColumnProp.Add(new DataModel()
                    {
                        TranId = int.Parse(row["td_tran_id"].ToString()),
                        ColumnName = row["td_column_name"].ToString(),
                        ColumnCaption = row["langstring"].ToString(),
                        ColumnWidth = int.Parse(row["td_column_width"].ToString()),
                        ColumnType = row["td_column_type"].ToString(),
                        ColumnLovName = row["td_lov_name"].ToString(),
                        ColumnFormat = row["td_column_format"].ToString(),
                        ColumnImage = row["td_column_image"].ToString(),
                        ColumnOrder = int.Parse(row["td_column_order"].ToString()),
                        ColumnAlign = row["td_column_align"].ToString(),
                        ColumnParamName = row["td_column_paramnames"].ToString(),
                        ColumnPosition = int.Parse(row["td_column_position"].ToString()),
                        ValidateFunction = row["td_column_function"].ToString(),
                        SkipColumn = int.Parse(row["td_skip_column"].ToString()),
                        DecimalPlace=int.Parse(row["td_column_decimal"].ToString()),
                        MaxValue=CommonUtil.ConvertToDecimal(row["td_maxval"].ToString()),
                        warningmsg=row["td_warning_msg"].ToString()

                    });
                }
            }
        }

        /// <summary>
        /// The setter above clears this collection rather than replacing it, so anything holding a
        /// reference keeps seeing the same collection.
        /// </summary>
        public ObservableCollection<DataModel> ColumnProp = new ObservableCollection<DataModel>();
        public DataModel CurrentProperty(String columnName)
        {
            if (ColumnProp == null)
                return null;
            return ColumnProp.Where(z => z.ColumnName.Equals(columnName)).FirstOrDefault();
        }
        /// <summary>
        /// Matches on ColumnOrder, not on list position. Returns null when no entry has that order
        /// and the first match when several do.
        /// </summary>
        public DataModel CurrentProperty(int index)
        {
            if (ColumnProp == null)
                return null;
            return ColumnProp.Where(z => z.ColumnOrder.Equals(index)).FirstOrDefault();
        }
        public DataModel NextColumn(int index, DataGrid grid)
        {
            return CheckIsReadOnly(index, grid, false);
        }
        public DataModel PreviousColumn(int index, DataGrid grid)
        {
            return CheckIsReadOnly(index, grid, true);
        }

        /// <summary>
        /// Sets SkipColumn to 0 on the last entry in list order that is visible and neither label
        /// nor image, so that column is not reported as skippable. When no entry qualifies, the
        /// null reference throws and the empty catch swallows it, leaving the list unchanged.
        /// </summary>
        public void LastColumn( DataGrid grid)
        {
            try
            {
                DataModel obj = ColumnProp.Where(z=>z.ColumnWidth>0 && !z.ColumnType.Equals("label") &&  !z.ColumnType.Equals("image")).LastOrDefault();
                (obj).SkipColumn = 0;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shared by NextColumn and PreviousColumn. Forward takes the first later entry that is
        /// visible and neither label nor image; backward takes the last earlier one. Example:
        /// entries ordered 1 (label), 2, 3 (width 0) and 4 give NextColumn(2) = 4 and
        /// PreviousColumn(4) = 2.
        /// </summary>
        private DataModel CheckIsReadOnly(int index, DataGrid grid, Boolean CheckPrevious)
        {
            if (ColumnProp == null)
                return null;
            DataModel obj=null;
            if (!CheckPrevious)
                obj = ColumnProp.Where(z=> z.ColumnOrder > index && z.ColumnWidth>0 && !z.ColumnType.Equals("label") &&  !z.ColumnType.Equals("image")).FirstOrDefault();            
            else
                obj = ColumnProp.Where(z => z.ColumnOrder < index && z.ColumnWidth > 0 && !z.ColumnType.Equals("label") && !z.ColumnType.Equals("image")).LastOrDefault();
                           
            // With no candidate, the caller gets a placeholder whose ColumnOrder is 0 and whose
            // other fields keep their defaults, rather than null. Null comes back only when
            // ColumnProp itself is null.
            if (obj == null)
            {
                obj= new DataModel() { ColumnOrder = 0 };              
            }

            return obj;
        }

        /// <summary>
        /// True only for an entry with this ColumnOrder whose SkipColumn is exactly 1. A missing
        /// entry or any other value means the column is not skipped.
        /// </summary>
        public Boolean CanSkipColumn(int index, DataGrid grid)
        {
            Boolean CanSkip = false;
            DataModel existproperty = ColumnProp.Where(z => z.ColumnOrder == index).FirstOrDefault();
            if (existproperty!=null && existproperty.SkipColumn == 1)
            {
                CanSkip = true;
            }
            return CanSkip;
        }

        /// <summary>
        /// Editable means the entry is visible and neither label nor image, and the grid column at
        /// its ColumnPosition (not at index) is not read-only. No matching entry gives false.
        /// </summary>
        public Boolean CheckColumnIsEditable(int index, DataGrid grid)
        {
            Boolean condition = true;
            DataModel existProp = ColumnProp.Where(z => z.ColumnOrder == index && z.ColumnWidth > 0 
                && !z.ColumnType.Equals("label") && !z.ColumnType.Equals("image")).FirstOrDefault();
            if (existProp != null)
            {
                condition = !grid.Columns[existProp.ColumnPosition].IsReadOnly;
            }
            else
            {
                condition = false;
            }
            return condition;
        }
    }

    /// <summary>
    /// One column's settings as read by ColumnProperties. ColumnParamValue is the only property
    /// that setter leaves unset.
    /// </summary>
    public class DataModel
    {
        public DataModel()
        {
        }

        public int TranId
        {
            get;
            set;
        }

        public string ColumnName
        {
            get;
            set;
        }

        public string ColumnCaption
        {
            get;
            set;
        }

        public int ColumnWidth
        {
            get;
            set;
        }

        public string ColumnType
        {
            get;
            set;
        }

        public string ColumnLovName
        {
            get;
            set;
        }

        public string ColumnFormat
        {
            get;
            set;
        }

        public string ColumnImage
        {
            get;
            set;
        }

        /// <summary>
        /// The number that the index-based lookups and the navigation methods compare against.
        /// </summary>
        public int ColumnOrder
        {
            get;
            set;
        }

        /// <summary>
        /// Grid column index that CheckColumnIsEditable uses to read IsReadOnly.
        /// </summary>
        public int ColumnPosition
        {
            get;
            set;
        }

        public string ColumnAlign
        {
            get;
            set;
        }

        public string ColumnParamName
        {
            get;
            set;
        }


        public string ColumnParamValue
        {
            get;
            set;
        }


        public string ValidateFunction
        {
            get;
            set;
        }

        /// <summary>
        /// A value of 1 makes CanSkipColumn report the column as skippable; LastColumn resets it to
        /// 0.
        /// </summary>
        public int SkipColumn
        {
            get;
            set;
        }

        public int DecimalPlace
        {
            get;
            set;
        }

        public decimal MaxValue
        {
            get;
            set;
        }

        public string warningmsg
        {
            get;
            set;
        }  

    }
}
