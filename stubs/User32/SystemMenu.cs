// Stand-in for the Windows user32 window-menu calls (GetSystemMenu, EnableMenuItem) that
// Calleria.Tools.Common.WinFormXButton makes to gray or enable a form's Close item. X11 windows under Mono have no
// Windows system menu, so the menu of each window is kept here: GetSystemMenu gives the window's menu handle (the
// window handle), EnableMenuItem sets the item's state and returns its previous state (MF_ENABLED 0 / MF_GRAYED 1 /
// MF_DISABLED 2) as user32 does. The window manager's own close box is not changed by it.
using System;
using System.Collections.Generic;

namespace Calleria.Tools.Common
{
    static class User32SystemMenu
    {
        private static readonly Dictionary<IntPtr, Dictionary<int, int>> menus = new Dictionary<IntPtr, Dictionary<int, int>>();

        public static IntPtr GetSystemMenu(IntPtr hWnd, bool revert)
        {
            lock (menus)
            {
                if (revert)
                {
                    menus.Remove(hWnd);
                    return IntPtr.Zero;
                }
                if (!menus.ContainsKey(hWnd))
                {
                    menus[hWnd] = new Dictionary<int, int>();
                }
                return hWnd;
            }
        }

        public static int EnableMenuItem(IntPtr hMenu, int item, int enable)
        {
            lock (menus)
            {
                Dictionary<int, int> menu;
                if (!menus.TryGetValue(hMenu, out menu))
                {
                    return -1;
                }
                int previous;
                if (!menu.TryGetValue(item, out previous))
                {
                    previous = 0;
                }
                menu[item] = enable & 3;
                return previous;
            }
        }
    }
}
