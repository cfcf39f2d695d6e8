/*
 * Declares three URL kinds numbered from 1, so the default value 0 matches no member.
 */
namespace ObsaRen
{
    public enum ServerIISURLType
    {
        service = 1,
        backupdb = 2,
        servicepack = 3
    }
}
