/*
 * Gives callers one entry point for showing a list-of-values picker. The ShowLOV and MultiShowLOV
 * overloads fill in empty defaults and pass them down to a final overload. That overload builds a
 * LOVWindow and shows it modally only when the filter reports records. It then reads back the
 * single row or the collection of rows the window captured, and returns null when nothing was
 * picked or no records existed. IsWindowOpen checks whether a window of a given type is already
 * open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LOVFiltering;
using System.Linq;
using GarreDor.Common;
using System.Collections.ObjectModel;


namespace TransactionsModel
{
    public class LOV
    {
       
        public System.Data.DataRowView ShowLOV(double width, double height, string lovid)
        {
            return ShowLOV(null, width, height, lovid, "");
        }

        public System.Data.DataRowView ShowLOV(Window owner, double width, double height, string lovid)
        {
            return ShowLOV(owner, width, height, lovid, "");
        }

        public System.Data.DataRowView ShowLOV(Window owner, double width, double height, string lovid, string defaultsearch)
        {
            return ShowLOV(owner, width, height, lovid, defaultsearch, "");
        }

        public System.Data.DataRowView ShowLOV(Window owner, double width, double height, string lovid, string defaultsearch ,string defaultfocus)
        {
            return ShowLOV(owner, width, height, lovid, defaultsearch, null,defaultfocus);
        }

        /// <summary>
        /// Passes height before width to match the final overload's winHeight, winWidth order,
        /// along with a padding of 20.
        /// </summary>
        public System.Data.DataRowView ShowLOV(Window owner, double width, double height, string lovid, string defaultsearch, System.Collections.Generic.Dictionary<string, string> param ,string defaultfocus)
        {
            return ShowLOV(owner, height, width, new Thickness(20), lovid, defaultsearch, param, defaultfocus);
        }

        public System.Data.DataRowView ShowLOV(Window owner, double width, double height, string lovid, string defaultsearch, System.Collections.Generic.Dictionary<string, string> param)
        {
            return ShowLOV(owner, height, width, new Thickness(20), lovid, defaultsearch, param,"");
        }

        /// <summary>
        /// Builds a single-select LOVWindow and skips ShowDialog when NoRecord is set. The window
        /// is closed afterwards in either case, so one that was built but never shown is also
        /// closed. Result is returned as captured, so the caller gets null on Escape, on Return or
        /// when there are no records.
        /// </summary>
        public System.Data.DataRowView ShowLOV(Window owner, double winHeight, double winWidth, Thickness msgPadding, string lovid, string defaultsearch, System.Collections.Generic.Dictionary<string, string> param ,string DefaultFoucs)
        {
            LOVWindow winLOV = new LOVWindow(lovid, defaultsearch, param, false,DefaultFoucs);
            if (!winLOV.NoRecord)
                winLOV.ShowDialog();
            System.Data.DataRowView drvresult = winLOV.Result;
            winLOV.Close();
            winLOV = null;
            return drvresult;
        }


        public ObservableCollection<System.Data.DataRowView> MultiShowLOV(double width, double height, string lovid)
        {
            return MultiShowLOV(null, width, height, lovid, "");
        }

        public ObservableCollection<System.Data.DataRowView> MultiShowLOV(Window owner, double width, double height, string lovid)
        {
            return MultiShowLOV(owner, width, height, lovid, "");
        }

        public ObservableCollection<System.Data.DataRowView> MultiShowLOV(Window owner, double width, double height, string lovid, string defaultsearch)
        {
            return MultiShowLOV(owner, width, height, lovid, defaultsearch, null);
        }

        /// <summary>
        /// Passes height before width in the same way as the single-select overloads.
        /// </summary>
        public ObservableCollection<System.Data.DataRowView> MultiShowLOV(Window owner, double width, double height, string lovid, string defaultsearch, System.Collections.Generic.Dictionary<string, string> param)
        {
            return MultiShowLOV(owner, height, width, new Thickness(20), lovid, defaultsearch, param);
        }

        /// <summary>
        /// Same flow as the single-select version but with MultiSelect true; the returned
        /// collection is null unless the filter handed one back.
        /// </summary>
        public ObservableCollection<System.Data.DataRowView> MultiShowLOV(Window owner, double winHeight, double winWidth, Thickness msgPadding, string lovid, string defaultsearch, System.Collections.Generic.Dictionary<string, string> param)
        {
            LOVWindow winLOV = new LOVWindow(lovid, defaultsearch, param, true, "");
            if (!winLOV.NoRecord)
                winLOV.ShowDialog();
            ObservableCollection<System.Data.DataRowView> drvresult = winLOV.MResult;
            winLOV.Close();
            winLOV = null;
            return drvresult;
        }


  
        /// <summary>
        /// With no name, reports whether any open window is of type T; otherwise the window's Name
        /// must also match exactly, since Equals is case-sensitive here.
        /// </summary>
        public bool IsWindowOpen<T>(string name = "") where T : Window
        {
            return string.IsNullOrEmpty(name)
               ? System.Windows.Application.Current.Windows.OfType<T>().Any()
               : System.Windows.Application.Current.Windows.OfType<T>().Any(w => w.Name.Equals(name));
        }

    }
}
