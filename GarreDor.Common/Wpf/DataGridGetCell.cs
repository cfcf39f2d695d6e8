using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GarreDor.Common
{
    public static partial class DataGridGetCell
    {
        /// <summary>The cell of <paramref name="row"/> in column <paramref name="column"/>, scrolled into view if virtualized.</summary>
        public static DataGridCell GetCell(DataGrid grid, DataGridRow row, int column)
        {
            if (row == null)
            {
                return null;
            }
            DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null)
            {
                return null;
            }
            DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            if (cell == null)
            {
                grid.ScrollIntoView(row, grid.Columns[column]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }
            return cell;
        }

        static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                T child = v as T ?? GetVisualChild<T>(v);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
