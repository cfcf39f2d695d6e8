/*
 * Declares two enumerations, one listing size units from bytes up to terabytes and one naming
 * backup INI sections; both start at 0, so a default value is isBytes or Auto.
 */
namespace Calleria.Tools.Common
{
    public enum sizeRetrunType
    {
        isBytes = 0,
        isKB = 1,
        isMB = 2,
        isGB = 3,
        isTB = 4
    }

    public enum BackupIniSectionName
    {
        Auto = 0,
        AppExit = 1,
        IISServer = 2,
        Manual = 3,
        MelteLor = 4,
        Download = 5,
        Safty = 6
    }
}
