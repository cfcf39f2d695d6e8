using System.Runtime.CompilerServices;

// Each program of the suite linked its own copy of these shared sources, so their internal classes (IniFile,
// Convertion, WebRequestProcess, DataBaseLock, SYSBatFileExecute, WebURLDownloadFile) were visible to it; built
// once into Calleria.Common, they stay visible to the same programs.
[assembly: InternalsVisibleTo("Calleria.Shortcut")]
[assembly: InternalsVisibleTo("Calleria.ServicePack")]
[assembly: InternalsVisibleTo("Calleria.mVerticalSetup")]
[assembly: InternalsVisibleTo("Calleria.BackupNotify")]
[assembly: InternalsVisibleTo("Calleria.ApplyDownloadServicePack")]
[assembly: InternalsVisibleTo("Calleria.ArchiveDatabase")]
[assembly: InternalsVisibleTo("Calleria.QueryExecuter")]
[assembly: InternalsVisibleTo("Calleria.DemoTool")]
[assembly: InternalsVisibleTo("Calleria.StandbyServer")]
[assembly: InternalsVisibleTo("Calleria.MRDT")]
[assembly: InternalsVisibleTo("Calleria.Tally")]
[assembly: InternalsVisibleTo("PrjPurchaseImport")]
[assembly: InternalsVisibleTo("PrjPrinter")]
[assembly: InternalsVisibleTo("melteLor")]
[assembly: InternalsVisibleTo("HQOutletDataSyncService")]
[assembly: InternalsVisibleTo("DataSyncService")]
[assembly: InternalsVisibleTo("IxreVia")]
[assembly: InternalsVisibleTo("ObsaRen")]
[assembly: InternalsVisibleTo("WebOrder")]
[assembly: InternalsVisibleTo("Backend.Tests")]
