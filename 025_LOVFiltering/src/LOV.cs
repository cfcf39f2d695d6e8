using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Input;
using LOVFiltering;

namespace GarreDor.Common
{
    /// <summary>
    /// The library's static pick-list opener (LOV.ShowLOV / LOV.MultiShowLOV): a window holding the
    /// LovGrid of the named LOV; returns the picked row (rows when multi-select), or null when the
    /// list is closed without a pick. It lives beside LovGrid because the library cannot reference it.
    /// </summary>
    public static class LOV
    {
        public static DataRowView ShowLOV(double width, double height, string lovid)
        {
            return ShowLOV(null, width, height, lovid, "", null);
        }

        public static DataRowView ShowLOV(Window owner, double width, double height, string lovid)
        {
            return ShowLOV(owner, width, height, lovid, "", null);
        }

        public static DataRowView ShowLOV(Window owner, double width, double height, string lovid, string defaultsearch)
        {
            return ShowLOV(owner, width, height, lovid, defaultsearch, null);
        }

        public static DataRowView ShowLOV(Window owner, double width, double height, string lovid, string defaultsearch, Dictionary<string, string> param)
        {
            LovGridWindow window = new LovGridWindow(owner, width, height, lovid, defaultsearch, param, false);
            if (!window.Grid.NoRecord)
                window.ShowDialog();
            return window.Result;
        }

        public static ObservableCollection<DataRowView> MultiShowLOV(Window owner, double width, double height, string lovid)
        {
            return MultiShowLOV(owner, width, height, lovid, "", null);
        }

        public static ObservableCollection<DataRowView> MultiShowLOV(Window owner, double width, double height, string lovid, string defaultsearch)
        {
            return MultiShowLOV(owner, width, height, lovid, defaultsearch, null);
        }

        public static ObservableCollection<DataRowView> MultiShowLOV(Window owner, double width, double height, string lovid, string defaultsearch, Dictionary<string, string> param)
        {
            LovGridWindow window = new LovGridWindow(owner, width, height, lovid, defaultsearch, param, true);
            if (!window.Grid.NoRecord)
                window.ShowDialog();
            return window.MResult;
        }

        class LovGridWindow : Window
        {
            public readonly LovGrid Grid = new LovGrid();
            public DataRowView Result;
            public ObservableCollection<DataRowView> MResult;

            public LovGridWindow(Window owner, double width, double height, string lovid, string defaultsearch, Dictionary<string, string> param, bool multiSelect)
            {
                Owner = owner;
                Width = width;
                Height = height;
                Title = "Lookup";
                WindowStartupLocation = owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
                Content = Grid;
                Grid.ExecuteMethod += Grid_ExecuteMethod;
                Grid.DefaultSearch = defaultsearch;
                Grid.QueryParam = param;
                Grid.AllowMultiSearch = multiSelect;
                Grid.LovId = lovid;
                KeyDown += (s, e) =>
                {
                    if (e.Key == Key.Escape || e.Key == Key.Return)
                    {
                        Close();
                        e.Handled = true;
                    }
                };
            }

            void Grid_ExecuteMethod(object sender, EventArgs e)
            {
                if (sender is DataRowView)
                    Result = (DataRowView)sender;
                else if (sender is ObservableCollection<DataRowView>)
                    MResult = (ObservableCollection<DataRowView>)sender;
                Close();
            }
        }
    }
}
