/*
 * Tests IFAFactSheetDAL's fact sheet, distributor and asset-class counts, import log, and the MIS,
 * auto-utility and AUM-reconciliation reports. Data is seeded in advisor databases and in the
 * WMSupport.dbo.IFAMISLog table. Results are checked by table name and by counts that follow from
 * the seeded units, amounts and dates.
 */
using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Xunit;
using static StandIn;

[Collection("db")]
public class FactSheetTests
{
    readonly StandIn db;
    readonly IFAFactSheetDAL dal = new IFAFactSheetDAL();
    public FactSheetTests(StandIn db) { this.db = db; }

    /// <summary>
    /// Table names are compared in order, so the DAL must return its tables in a fixed order under
    /// fixed names.
    /// </summary>
    static string[] Names(DataSet ds) => ds.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray();
    /// <summary>
    /// The key is spliced into the SQL as it stands, so callers pass a quoted literal or NULL.
    /// </summary>
    void Adv(int ifa, string key) => db.Run($"INSERT INTO IFAMast (IFAID, IFAName, City, DBKey) VALUES ({ifa}, 'Advisor {ifa}', 'Pune', {key})");
    /// <summary>
    /// Each log row is dated daysAgo days before the current time, which places it inside or
    /// outside the reports' recent windows.
    /// </summary>
    void Log(int ifa, string cat, int count, int daysAgo, string status = "Success", int type = 0) =>
        db.Run($"INSERT INTO WMSupport.dbo.IFAMISLog (IFAID, Category, LogCount, LogDate, Status, ReportType) VALUES ({ifa}, '{cat}', {count}, DATEADD(DAY, {-daysAgo}, GETDATE()), '{status}', {type})");

    [Fact]
    public void fact_sheet_distributors_asset_classes_and_import_log()
    {
        Adv(140, "'WMData'");
        db.Run("INSERT INTO WM00140.dbo.InveData (ClieID, AssetClass, Amount) VALUES (1, 'MF', 1000), (2, 'MF', 500), (1, 'LI', 250)");
        db.Run("INSERT INTO WM00140.dbo.AUMCompData (FoliID, FundID, DistID, WMUnits, RTAUnits) VALUES (1, 1, 1, 10, 10), (2, 1, 1, 5, 5), (3, 2, 1, 7, 6), (4, 2, 2, 3, 3)");
        DataSet fs = dal.GetIFAFactSheet(140, 0);
        Assert.Equal(new[] { "IFAPersonalDetails", "IFASubscriptionDetails", "IFAServicesDataCount", "IFACOMPANYRESP", "IFAIMPORTDATASOURCE", "IFAMFIMPORTSTAT",
            "IFAAUMIMPORTSTAT", "IFAOTHERIMPORTSTAT", "IFAPENDLOGSTAT", "IFACONFSETT", "IFAAUTOIMPORTSETT", "IFAMOBILEAPPSETT", "IFAACTIVITYSTATUS", "IFAPRESALE",
            "IFAONLINEMF", "IFAOTHERACTIVITIES", "IFACONTACTPERSONDETAILS", "IFAAUMRECONCILED", "IFAAUMDISTRIBUTORWISE" }, Names(fs));
        Assert.Equal("Advisor 140", fs.Tables["IFAPersonalDetails"].Rows[0]["IFAName"]);
        // Distributor 1 has three folios and distributor 2 has one.
        Assert.Equal(new[] { "3", "1" }, Col(fs.Tables["IFAAUMDISTRIBUTORWISE"], "FolioCount"));
        // Three folios have equal WM and RTA units; folio 3 (7 against 6) does not.
        Assert.Equal(3, Convert.ToInt32(fs.Tables["IFAAUMRECONCILED"].Rows[0]["ReconciledCount"]));

        // For distributor 1 alone: two reconciled folios and one mismatch. Distributor 0 lists
        // every distributor.
        DataTable d1 = dal.GETDISTRIBUTOR(140, 1).Tables[0];
        Assert.Equal(new[] { "2" }, Col(d1, "ReconciledCount"));
        Assert.Equal(new[] { "1" }, Col(d1, "MismatchCount"));
        Assert.Equal(new[] { "1", "2" }, Col(dal.GETDISTRIBUTOR(140, 0).Tables[0], "DistID"));

        DataTable ac = dal.GetAssetClassWiseDataCount(140).Tables[0];
        // Asset classes come sorted by name; MF has two rows summing to 1000 + 500 = 1500.
        Assert.Equal(new[] { "LI", "MF" }, Col(ac, "AssetClass"));
        Assert.Equal(new[] { "1", "2" }, Col(ac, "DataCount"));
        Assert.Equal(1500m, Convert.ToDecimal(ac.Rows[1]["Amount"]));

        db.Run("INSERT INTO WM00140.dbo.ImpoFileLog (FileName, ImpoType, Status, RecoCount, ImpoDate) VALUES ('c1.dbf', 'MF', 'Success', 40, DATEADD(DAY, -2, GETDATE())), " +
               "('k1.dbf', 'AUM', 'Failed', 0, DATEADD(DAY, -3, GETDATE())), ('old.dbf', 'MF', 'Success', 9, DATEADD(DAY, -10, GETDATE()))");
        DataSet log = dal.GetIFAImportLog(140);
        // The file from ten days ago falls outside the log window, leaving two files, one of them
        // failed.
        Assert.Equal(new[] { "k1.dbf", "c1.dbf" }.OrderBy(x => x), Col(log.Tables["IFAImportLogDetails"], "FileName").OrderBy(x => x));
        Assert.Equal(2, Convert.ToInt32(log.Tables[0].Rows[0]["FileCount"]));
        Assert.Equal(1, Convert.ToInt32(log.Tables[0].Rows[0]["FailedCount"]));
    }

    [Fact]
    public void advisor_without_key_or_key_row_uses_the_admin_connection()
    {
        // With a NULL key the advisor's data is read through the admin connection. An advisor with
        // no IFAMast row gives an empty table.
        Adv(141, "NULL");
        db.Run("INSERT INTO WM00141.dbo.InveData (ClieID, AssetClass, Amount) VALUES (1, 'GI', 100), (2, 'GI', 50)");
        Assert.Equal(new[] { "2" }, Col(dal.GetAssetClassWiseDataCount(141).Tables[0], "DataCount"));
        Assert.Equal(19, dal.GetIFAFactSheet(141, 0).Tables.Count);
        Assert.Empty(dal.GetAssetClassWiseDataCount(198).Tables[0].Rows);
    }

    [Fact]
    public void MIS_and_auto_utility_reports()
    {
        Adv(145, "'WMData'"); Adv(146, "NULL"); Adv(147, "NULL");
        Log(145, "Usage", 3, 1); Log(145, "Usage", 2, 40); Log(146, "Usage", 4, 1); Log(147, "Usage", 9, 1);
        Log(146, "AUMImport", 1, 1);
        // Advisor 147 is not in the id list and is left out.
        DataSet mis = dal.GetIFAMISSummary("145,146");
        Assert.Equal(19, mis.Tables.Count);
        Assert.Equal(new[] { "IFAUsageLog", "LIRecentProductUpdates", "GIRecentProductUpdates", "MFRecentProductUpdates", "AutoImportsFailedLog", "InvestorLoginUsage",
            "ScheduledReportUsage", "PreSalesUsage", "BSENSEUsage", "MagicFormsUsage", "AUMMismatchLog", "PendingLogTranCount", "ApplicationConfigStatus", "NilTransCount",
            "SubscriptionWidg", "NoAumImported", "Table16", "RTASummary", "SIPMastSummary" }, Names(mis));
        // Usage totals: 145 has 3 + 2 = 5, counting the 40-day-old row, and 146 has 4.
        Assert.Equal(new[] { "5", "4" }, Col(mis.Tables["IFAUsageLog"], "UsageCount"));
        // 146 has an AUMImport log, so only 145 is listed as having imported no AUM.
        Assert.Equal(new[] { "145" }, Col(mis.Tables["NoAumImported"], "IFAID"));
        Assert.Equal(new[] { "2" }, Col(mis.Tables["NilTransCount"], "NilTransCount"));

        // A space after the comma in the id list is accepted. Mode 1 with flag 0 gives totals,
        // flag 1 keeps recent rows only (145 drops to 3), and mode 2 lists 145's rows one by one.
        Assert.Equal(new[] { "5", "4" }, Col(dal.GetIFAMISDetails(1, "Usage", "145, 146", 0).Tables[0], "LogCount"));
        Assert.Equal(new[] { "3", "4" }, Col(dal.GetIFAMISDetails(1, "Usage", "145,146", 1).Tables[0], "LogCount"));
        Assert.Equal(new[] { "3", "2" }, Col(dal.GetIFAMISDetails(2, "Usage", "145", 0).Tables[0], "LogCount"));

        db.Run("INSERT INTO WMSupport.dbo.IFAMISLog (IFAID, Category, LogCount, LogDate, Status, ReportType) VALUES (145, 'AutoUtility', 5, '2026-11-05', 'Success', 1), " +
               "(145, 'AutoUtility', 2, '2026-11-20', 'Failed', 2), (146, 'AutoUtility', 7, '2026-11-30', 'Success', 1), (146, 'AutoUtility', 4, '2026-12-01', 'Success', 1)");
        // The period is "from~to". 145 has 5 + 2 = 7 requests with 2 failed, and 146 has 7 because
        // its row after the period end is left out.
        DataTable sum = dal.GetIFAAutoUtilitySummary("145,146", "2026-11-01~2026-11-30", 0).Tables["ReportSummary"];
        Assert.Equal(new[] { "7", "7" }, Col(sum, "RequCount"));
        Assert.Equal(new[] { "2", "0" }, Col(sum, "FailCount"));
        // Report type 1 counts only rows of that type: 145 has 5 and 146 has 7.
        Assert.Equal(new[] { "5", "7" }, Col(dal.GetIFAAutoUtilitySummary("145,146", "2026-11-01~2026-11-30", 1).Tables[0], "RequCount"));
        // A period with no "~" has no second part, and indexing it throws
        // IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => dal.GetIFAAutoUtilitySummary("145", "2026-11-01", 0));
        // The category text carries the advisor after "~", and 145's two rows come back as 5 and
        // 2.
        Assert.Equal(new[] { "5", "2" }, Col(dal.GetIFAAutoUtilityDetails(2, "AutoUtility~145", "145", 0).Tables[0], "LogCount"));

        Log(145, "AUMReco", 3, 0); Log(146, "AUMReco", 2, 0, "Failed"); Log(146, "AUMReco", 8, 1);
        // The two text arguments are not relied on. Only today's logs count: 145 has 3, and 146
        // has 2 (its failed row), while its row from yesterday is left out.
        DataTable reco = dal.GetIFAAutoAUMRecoReport("ignored", "ignored", 0).Tables["ReportSummary"];
        Assert.Equal(new[] { "3", "2" }, Col(reco, "RecoCount"));
        Assert.Equal(new[] { "0", "2" }, Col(reco, "FailCount"));
    }
}
