using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GarreDor.Common
{
    /// <summary>
    /// Cell and row lookups of the entry grids, and the attached Name that ties a grid column to
    /// its column settings (DataGridUtil.Name="ProductName" in XAML).
    /// </summary>
    public static partial class DataGridUtil
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("Name", typeof(string), typeof(DataGridUtil), new UIPropertyMetadata(""));

        public static string GetName(DependencyObject obj)
        {
            return (string)obj.GetValue(NameProperty);
        }

        public static void SetName(DependencyObject obj, string value)
        {
            obj.SetValue(NameProperty, value);
        }

        /// <summary>The cell of a cell info (null when its row is not generated).</summary>
        public static DataGridCell GetCell(DataGridCellInfo cellInfo)
        {
            if (cellInfo.Column == null)
                return null;
            FrameworkElement content = cellInfo.Column.GetCellContent(cellInfo.Item);
            return content == null ? null : content.Parent as DataGridCell;
        }

        /// <summary>The cell at (row, column), the row scrolled into view when virtualized.</summary>
        public static DataGridCell GetCell(DataGrid grid, int row, int column)
        {
            return GetCell(grid, GetRow(grid, row), column);
        }

        public static DataGridCell GetCell(DataGrid grid, DataGridRow row, int column)
        {
            if (row == null || column < 0 || column >= grid.Columns.Count)
                return null;
            DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null)
            {
                grid.ScrollIntoView(row.Item, grid.Columns[column]);
                presenter = GetVisualChild<DataGridCellsPresenter>(row);
                if (presenter == null)
                    return null;
            }
            DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            if (cell == null)
            {
                grid.ScrollIntoView(row.Item, grid.Columns[column]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }
            return cell;
        }

        /// <summary>The row at <paramref name="index"/>, scrolled into view when virtualized.</summary>
        public static DataGridRow GetRow(DataGrid grid, int index)
        {
            if (index < 0 || index >= grid.Items.Count)
                return null;
            DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        public static int GetRowIndex(DataGridCell cell)
        {
            DataGridRow row = FindParent<DataGridRow>(cell);
            return row == null ? -1 : row.GetIndex();
        }

        public static int GetRowIndex(DataGrid grid, DataGridCellInfo cellInfo)
        {
            return grid.Items.IndexOf(cellInfo.Item);
        }

        /// <summary>The first visible, editable cell of the row at or after <paramref name="column"/>.</summary>
        public static DataGridCell GetNextCell(DataGrid grid, int row, int column)
        {
            for (int i = column; i < grid.Columns.Count; i++)
            {
                if (i >= 0 && grid.Columns[i].Visibility == Visibility.Visible && !grid.Columns[i].IsReadOnly)
                    return GetCell(grid, row, i);
            }
            return null;
        }

        /// <summary>The last visible, editable cell of the row at or before <paramref name="column"/>.</summary>
        public static DataGridCell GetPreviousCell(DataGrid grid, int row, int column)
        {
            for (int i = System.Math.Min(column, grid.Columns.Count - 1); i >= 0; i--)
            {
                if (grid.Columns[i].Visibility == Visibility.Visible && !grid.Columns[i].IsReadOnly)
                    return GetCell(grid, row, i);
            }
            return null;
        }

        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                Visual child = VisualTreeHelper.GetChild(parent, i) as Visual;
                T found = child as T ?? GetVisualChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            return CommonUtil.FindChild<T>(parent, "");
        }

        static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }
    }
}
