/*
 * Size units, numbered upward from zero for bytes to four for terabytes.
 */
using System.Web;
using System.Windows.Forms;
using Calleria.Tools.Common;

namespace Calleria.Tools.Common
{
    public enum sizeRetrunType
    {
        isBytes = 0,
        isKB = 1,
        isMB = 2,
        isGB = 3,
        isTB = 4,
    };
}
