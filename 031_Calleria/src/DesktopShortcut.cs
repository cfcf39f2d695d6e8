/*
 * Creates a .lnk shortcut on the current user's desktop through the Windows Script Host COM
 * object. Saving to an existing name replaces that shortcut.
 */
using System;
using System.Windows.Forms;
using System.IO;

public static class DesktopShortcut
{
    /// <summary>
    /// ".lnk" is appended to shortcutName. The icon is set only when its file exists; otherwise no
    /// icon location is assigned. Any failure is rethrown to the caller.
    /// </summary>
    public static void Create(string shortcutName, string targetFileLocation, string workingDirectory, string shortcutDescription, string shortcutIconLocation, string shortcutArgument)
    {
        try
        {
            string desktopLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            string shortcutLocation = Path.Combine(desktopLocation, shortcutName + ".lnk");
            IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutLocation);

            shortcut.Description = shortcutDescription;
            if (File.Exists(shortcutIconLocation))
                shortcut.IconLocation = shortcutIconLocation;
            shortcut.WorkingDirectory = workingDirectory;
            shortcut.Arguments = shortcutArgument;
            shortcut.TargetPath = targetFileLocation;

            shortcut.Save();
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
}
