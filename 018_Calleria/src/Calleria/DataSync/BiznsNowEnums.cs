namespace Calleria.DataSync
{
    /// <summary>The sections of biznsnowdatasync.ini (BiznsNowDatasyncIni).</summary>
    public enum BisnsNowIniSectionName
    {
        SyncDataDateTime,
        BiznsNowSetting,
        RegistrationMaster,
        CompanyMaster,
        DashboardData
    }

    /// <summary>The BiznsNow Service.svc methods (BiznsNowData.HttpRequest).</summary>
    public enum BiznsNowAPIServiceURI
    {
        Registration,
        CompanyMaster,
        DashboardData,
        DashboardClearData,
        BiznsNowSetting
    }
}
