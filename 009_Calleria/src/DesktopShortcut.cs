/*
 * Creates a Windows shortcut (.lnk) on the current user's desktop through the Windows Script Host
 * COM shortcut object, filling in description, working directory, arguments and target before
 * saving.
 */
using System;
using System.IO;

public static class DesktopShortcut
{
    public static void Create(string shortcutName, string targetFileLocation, string workingDirectory, string shortcutDescription, string shortcutIconLocation, string shortcutArgument)
    {
        try
        {
            string shortcutLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            string shortcutFilePath = Path.Combine(shortcutLocation, shortcutName + ".lnk");

            IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();

            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutFilePath);

            shortcut.Description = shortcutDescription;
            // The icon is assigned only when that file exists; otherwise the shortcut keeps its
            // default icon and creation still proceeds.
            if (File.Exists(shortcutIconLocation))
            {
                shortcut.IconLocation = shortcutIconLocation;
            }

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
