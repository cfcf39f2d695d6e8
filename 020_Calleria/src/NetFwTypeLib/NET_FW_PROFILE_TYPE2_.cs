namespace NetFwTypeLib
{
    /// <summary>
    /// Firewall profile bit flags of the Windows Firewall API (netfw.h NET_FW_PROFILE_TYPE2), used for INetFwRule.Profiles.
    /// </summary>
    public enum NET_FW_PROFILE_TYPE2_
    {
        NET_FW_PROFILE2_DOMAIN = 1,
        NET_FW_PROFILE2_PRIVATE = 2,
        NET_FW_PROFILE2_PUBLIC = 4,
        NET_FW_PROFILE2_ALL = 2147483647
    }
}
