/*
 * Tests AutoSubsMastDAL against the database shared by the "db" collection. Each test seeds master
 * tables, and the per-advisor database named WM00 plus the padded advisor id, with SQL through
 * db.Run. It then calls the DAL and checks the DataSets it returns, or re-reads the tables
 * directly. Every test uses its own advisor ids, and results are filtered by IFAID, so rows other
 * tests leave behind do not affect the assertions. Most cases follow one lifecycle: list pending
 * work, record progress, then list again to see the item drop out.
 */
using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Xunit;
using static StandIn;

/// <summary>
/// xUnit runs the tests of one collection one after another, and the StandIn given to the
/// constructor comes from that collection.
/// </summary>
[Collection("db")]
public class AutoSubsTests
{
    readonly StandIn db;
    readonly AutoSubsMastDAL dal = new AutoSubsMastDAL();
    public AutoSubsTests(StandIn db) { this.db = db; }

    /// <summary>
    /// The e-mail and mobile are built from the id (advisor 201 gets mobile 98000201), and later
    /// lookups rely on that. DBKey defaults to StandIn.DataKey; passing "" stores an empty key.
    /// </summary>
    void Adv(int ifa, string key = StandIn.DataKey) =>
        db.Run($"INSERT INTO IFAMast (IFAID, IFAName, EmailID, MobileNo, DBKey) VALUES ({ifa}, 'Advisor {ifa}', 'a{ifa}@mail.in', '98000{ifa}', '{key}')");
    /// <summary>
    /// Keeps the rows of the given advisor, sorted on the table's first column, so index 0 is the
    /// row with the lowest first-column value.
    /// </summary>
    static DataRow[] Of(DataSet ds, int ifa, int table = 0) => ds.Tables[table].Select("IFAID = " + ifa, ds.Tables[table].Columns[0].ColumnName);

    [Fact]
    public void subscriptions_are_listed_logged_finished_and_advisor_logins_read()
    {
        Adv(201);
        // Two log rows for registrars 1 and 2 give advisor 201 two subscriptions in the list.
        db.Run("INSERT INTO AutoImportSubsLog (IFAID, RegiID, RefeNumb) VALUES (201, 1, 'R201'), (201, 2, 'R202')");
        string[] ids = Col(Of(dal.GetAutoSubsIFAListDeta(), 201), "AutoSubsID");
        Assert.Equal(2, ids.Length);
        // The login-detail query returns one row per subscription, each carrying the advisor's
        // name.
        Assert.Equal(new[] { "Advisor 201", "Advisor 201" }, Col(dal.GetAutoSubsRegiLoginDeta("201").Tables[0], "IFAName"));
        // Two per-file log entries are written against the first subscription: one with no error
        // and one with an error text.
        dal.SaveLog(ids[0], "imported 10 rows", "c1.dbf", "");
        dal.SaveLog(ids[0], "failed", "c2.dbf", "bad row 3");
        // Marking the first subscription processed is what later removes it from the list and sets
        // ProcStat to 1.
        dal.UpdateProcessStatus(ids[0]);
        // The status is looked up by reference number, advisor and registrar; the log rows come
        // back in the order they were saved.
        DataTable st = dal.GetWMImportStatus("R201", 201, 1).Tables[0];
        Assert.Equal(new[] { "c1.dbf", "c2.dbf" }, Col(st, "FileName"));
        Assert.Equal(new[] { "", "bad row 3" }, Col(st, "ErrorMsg"));
        Assert.Equal(1, Convert.ToInt32(st.Rows[0]["ProcStat"]));
        // Only the second subscription remains pending after the first is marked processed.
        Assert.Equal(new[] { ids[1] }, Col(Of(dal.GetAutoSubsIFAListDeta(), 201), "AutoSubsID"));

        dal.SetAutoAUMRequest("201", "M");
        // SetAutoAUMRequest returns nothing, so the new run id is read back as the advisor's
        // highest AutoAUMID.
        string run = db.Run("SELECT MAX(AutoAUMID) FROM AutoAUMLog WHERE IFAID = 201").Rows[0][0].ToString();
        db.Run($"INSERT INTO UMUploadFileLog (AutoAUMID, FileName) VALUES ({run}, 'um1.xls'), ({run}, 'um2.xls')");
        // Upload-file rows now exist for this run, so the check answers true; the error-path test
        // shows false when none exist.
        Assert.True(dal.CheckInUMUploadFileLog(run, "201"));
        dal.UpdateMailProcessStatus(run, "mailed");
        Assert.Equal("mailed", db.Run($"SELECT MailMsg FROM AutoAUMLog WHERE AutoAUMID = {run}").Rows[0][0]);

        // Login rows live in the advisor's own database. The full list keeps all three, whatever
        // their IsAutoAUM value.
        db.Run("INSERT INTO WM00201.dbo.DistLoginDeta (DistID, RegiID, RegiShorName, LoginID, IsAutoAUM) VALUES (7, 1, 'CAMS', 'c7', 1), (7, 2, 'KARVY', 'k7', 0), (8, 1, 'CAMS', 'c8', 1)");
        Assert.Equal(new[] { "c7", "k7", "c8" }, Col(dal.GetIFADistLoginData("201").Tables[0], "LoginID"));
        // Filtering on distributor 7 and IsAutoAUM leaves only c7: k7 has IsAutoAUM 0 and c8
        // belongs to distributor 8.
        Assert.Equal(new[] { "c7" }, Col(dal.GetIFADistLoginDataAUM("201", "7").Tables[0], "LoginID"));
        db.Run("INSERT INTO WM00201.dbo.AllowWMAccess (IFAID, IsAllowed) VALUES (201, 1)");
        Assert.True(dal.GetAllowWMAccess("201"));
        // The login lookup matches on either e-mail or mobile, with the other argument left empty.
        Assert.Equal(new[] { "201" }, Col(dal.GetIFALogiDetail("a201@mail.in", "").Tables[0], "IFAID"));
        Assert.Equal(new[] { "201" }, Col(dal.GetIFALogiDetail("", "98000201").Tables[0], "IFAID"));
    }

    [Fact]
    public void error_paths_answer_false_when_nothing_is_stored_and_fall_back_to_the_admin_key()
    {
        Adv(209);
        // No AllowWMAccess row is read as false, and a row with IsAllowed 0 also gives false.
        Assert.False(dal.GetAllowWMAccess("209"));
        db.Run("INSERT INTO WM00209.dbo.AllowWMAccess (IFAID, IsAllowed) VALUES (209, 0)");
        Assert.False(dal.GetAllowWMAccess("209"));
        dal.SetAutoAUMRequest("209", "M");
        // A run with no upload-file rows answers false.
        Assert.False(dal.CheckInUMUploadFileLog(db.Run("SELECT MAX(AutoAUMID) FROM AutoAUMLog WHERE IFAID = 209").Rows[0][0].ToString(), "209"));
        Assert.Empty(dal.GetIFALogiDetail("", "").Tables[0].Rows);

        // Advisor 210 has no IFAMast row, so GetDBKey gives "". The access check below still reads
        // WM00210, through the admin connection.
        Assert.Equal("", dal.GetDBKey("210"));
        Assert.False(dal.GetAllowWMAccess("210"));
        db.Run("INSERT INTO WM00210.dbo.AllowWMAccess (IFAID, IsAllowed) VALUES (210, 1)");
        Assert.True(dal.GetAllowWMAccess("210"));
        // An advisor stored with an empty DBKey still has its login rows read.
        Adv(211, "");
        db.Run("INSERT INTO WM00211.dbo.DistLoginDeta (DistID, RegiID, LoginID) VALUES (3, 1, 'x3'), (4, 1, 'x4')");
        Assert.Equal(new[] { "x3", "x4" }, Col(dal.GetIFADistLoginData("211").Tables[0], "LoginID"));
    }

    [Fact]
    public void AUM_runs_move_through_their_states_and_the_reprocess_runs()
    {
        Adv(204);
        dal.SetAutoAUMRequest("204", "M");
        // The first request passes no distributor and is listed with DistID 0; the second carries
        // distributor 7.
        dal.SetAutoAUMRequest("204", "M", "7");
        DataRow[] runs = Of(dal.GetAutoAUMDataList(), 204);
        Assert.Equal(new[] { "0", "7" }, Col(runs, "DistID"));
        string a = runs[0]["AutoAUMID"].ToString(), b = runs[1]["AutoAUMID"].ToString();
        // Updating the process status takes run a off the data list and puts it on the mail list
        // and the pending-file-received list.
        dal.UpdateAUMProcessStatus(a, "reconciled");
        Assert.Equal(new[] { b }, Col(Of(dal.GetAutoAUMDataList(), 204), "AutoAUMID"));
        Assert.Equal(new[] { a }, Col(Of(dal.GetAutoAUMMailList(), 204), "AutoAUMID"));
        Assert.Equal(new[] { a }, Col(Of(dal.GetAUMPendingAUMFileReceFlag(), 204), "AutoAUMID"));
        // Once the received flag is set and the mail status is written, run a leaves both lists.
        // The after-mismatch count of 3 can still be read through GetAUMMailListAfter.
        dal.UpdateAUMReceFlag(a, "");
        dal.UpdateAUMAfterMismatchCount(a, 3);
        dal.UpdateMailProcessStatus(a, "mailed");
        Assert.Empty(Of(dal.GetAUMPendingAUMFileReceFlag(), 204));
        Assert.Empty(Of(dal.GetAutoAUMMailList(), 204));
        Assert.Equal(3, Convert.ToInt32(dal.GetAUMMailListAfter(a).Tables[0].Rows[0]["AfterMisCoun"]));
        // LogError returns true and takes run b off the data list; resetting puts it back and
        // writes the remark into Remarks.
        Assert.True(dal.LogError("204", b, "RTA file missing"));
        Assert.Empty(Of(dal.GetAutoAUMDataList(), 204));
        dal.ResetAutoAUMReconLogStatus("204", b, "retry");
        Assert.Equal(new[] { b }, Col(Of(dal.GetAutoAUMDataList(), 204), "AutoAUMID"));
        Assert.Equal("retry", db.Run($"SELECT Remarks FROM AutoAUMLog WHERE AutoAUMID = {b}").Rows[0][0]);

        // The log saved without a run stores a NULL AutoAUMID, read here as 0 through ISNULL. The
        // second log stores run a.
        dal.SaveAutoReconLog("204", "F1", "1", "11", "C11", "RN1");
        dal.SaveAutoAUMReconLog(a, "204", "F2", "2", "12", "C12", "RN2");
        DataTable logs = db.Run("SELECT FoliNumb, ISNULL(AutoAUMID, 0) AS Run, RefeNumb FROM WM00204.dbo.AutoReconLog ORDER BY AutoReconID");
        Assert.Equal(new[] { "F1", "F2" }, Col(logs, "FoliNumb"));
        Assert.Equal(new[] { "0", a }, Col(logs, "Run"));

        // F1 differs (100 against 90), F2 matches, and F3 has no RTA units, which makes it a
        // WM-only folio.
        db.Run("INSERT INTO WM00204.dbo.AUMCompData (FoliID, FundID, FoliNumb, AMCShorName, RegiShorName, DistID, WMUnits, RTAUnits, AUMDate) VALUES " +
            "(1, 11, 'F1', 'HDFC', 'CAMS', 7, 100, 90, '2026-12-01'), (2, 12, 'F2', 'SBI', 'CAMS', 7, 50, 50, '2026-11-28'), " +
            "(3, 13, 'F3', 'UTI', 'KARVY', 7, 20, NULL, '2026-11-30')");
        // Gives the latest AUMDate for each registrar. The first registrar has two folios and
        // shows the later of their dates.
        DataTable last = dal.GetLastAUMDate("204").Tables[0];
        Assert.Equal(new[] { "CAMS", "KARVY" }, Col(last, "RegiShorName"));
        Assert.Equal(new[] { new DateTime(2026, 12, 1), new DateTime(2026, 11, 30) }, last.Rows.Cast<DataRow>().Select(r => (DateTime)r["LastAUMDate"]));
        string Usage() => string.Join(";", db.Run("SELECT IFAID, MisMatchCount, WMOnlyCount FROM WM00204.dbo.AUMMisMatchUsage ORDER BY UsageID")
            .Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
        // The single usage row holds one mismatch (F1) and one WM-only folio (F3).
        Assert.Equal("204,1,1", Usage());
        db.Run("UPDATE WM00204.dbo.AUMCompData SET RTAUnits = 20 WHERE FoliID = 3");
        // After F3's RTA units are set to its WM units, reprocessing adds a second usage row with
        // 1 mismatch and 0 WM-only. The earlier row is kept.
        dal.ReProcessMissData("204");
        Assert.Equal("204,1,1;204,1,0", Usage());
    }

    [Fact]
    public void mismatched_folios_are_found_logged_counted_and_frozen()
    {
        Adv(205);
        // For distributor 7: F1 (100 against 90) and F4 (10 against 1) differ, F3 has no RTA
        // units, and F5 belongs to distributor 8. F2's difference of 0.5 is not reported as a
        // mismatch with this data.
        db.Run("INSERT INTO WM00205.dbo.AUMCompData (FoliID, FundID, FoliNumb, AMCShorName, RegiShorName, DistID, WMUnits, RTAUnits) VALUES " +
            "(1, 11, 'F1', 'HDFC', 'CAMS', 7, 100, 90), (2, 12, 'F2', 'SBI', 'CAMS', 7, 50, 50.5), (3, 13, 'F3', 'AXIS', 'CAMS', 7, 20, NULL), " +
            "(4, 14, 'F4', 'UTI', 'KARVY', 7, 10, 1), (5, 15, 'F5', 'HDFC', 'CAMS', 8, 5, 0)");
        // The folio list is the third table of the result, so at least three tables are required
        // before indexing it.
        DataSet all = dal.GetMismatchedFolio("205", 7, "");
        Assert.True(all.Tables.Count >= 3);
        Assert.Equal(new[] { "F1", "F4" }, Col(all.Tables[2], "FoliNumb"));
        // The filter text restricts the WM-only list to one registrar, which leaves F3.
        Assert.Equal(new[] { "F3" }, Col(dal.GetMismatchedWMFolioOnly("205", 7, "RegiShorName='CAMS'").Tables[2], "FoliNumb"));
        DataRow live = dal.GetLiveRTAMismatchCount("205", 7, "").Tables[0].Rows[0];
        // The live count for distributor 7 is 2 mismatches (F1, F4) and 1 WM-only folio (F3).
        Assert.Equal((2, 1), (Convert.ToInt32(live["MisMatchCount"]), Convert.ToInt32(live["WMOnlyCount"])));

        dal.SetAutoAUMRequest("205", "M", "7");
        int run = Convert.ToInt32(db.Run("SELECT MAX(AutoAUMID) FROM AutoAUMLog WHERE IFAID = 205").Rows[0][0]);
        // The advisor id is passed zero-padded and still resolves. Registrar 1 and distributor 7
        // store F1 (mismatch) and F3 (WM-only) with RegistrarID 1.
        dal.SaveMissMatchFoliList(run, "00205", 1, 7);
        DataTable req = dal.GetAUMMismatchedFolio(run.ToString(), "205").Tables[0];
        Assert.Equal(new[] { "F1", "F3" }, Col(req, "FoliNumb"));
        Assert.Equal(new[] { "HDFC", "AXIS" }, Col(req, "AMCShorName"));
        Assert.Equal(new[] { "1", "1" }, Col(req, "RegistrarID"));
        // A second call for registrar 2 with distributor 0 leaves the run at two stored folios.
        dal.SaveMissMatchFoliList(run, "205", 2, 0);
        Assert.Equal(2, dal.GetAUMMismatchedFolio(run.ToString(), "205").Tables[0].Rows.Count);
        DataRow tran = Of(dal.GetAUMTranDataList(), 205).Single();
        // The transaction list has one row for the run, and its FoliCount of 2 matches the stored
        // folios.
        Assert.Equal(2, Convert.ToInt32(tran["FoliCount"]));

        // Freezing distributor 7 under the first registrar's filter marks F1, F2 and F3, matched
        // or not. F4 (other registrar) and F5 (distributor 8) stay unfrozen.
        dal.FreezeAUM("205", "7", "RegiShorName='CAMS'");
        Assert.Equal(new[] { "1", "2", "3" }, Col(db.Run("SELECT FoliID FROM WM00205.dbo.AUMCompData WHERE IsFrozen = 1 ORDER BY FoliID"), "FoliID"));
    }

    [Fact]
    public void WBR2A_references_are_counted_requested_and_listed()
    {
        // This advisor's key is StandIn.PoolOfOneKey, so its data is reached under a key other
        // than DataKey.
        Adv(206, StandIn.PoolOfOneKey);
        dal.SetAutoAUMRequest("206", "W", "9");
        string run = db.Run("SELECT MAX(AutoAUMID) FROM AutoAUMLog WHERE IFAID = 206").Rows[0][0].ToString();
        int id = Convert.ToInt32(run);
        // Two requested folios, G1 and G2, are logged against the run; G3 gets a recon log below
        // but no request.
        dal.SaveAutoMisMatcFoliRequtLog(id, 1, 206, 9, 1, 11, "G1", "HDFC");
        dal.SaveAutoMisMatcFoliRequtLog(id, 1, 206, 9, 2, 12, "G2", "SBI");
        foreach (string f in new[] { "G1", "G2", "G3" }) dal.SaveAutoAUMReconLog(run, "206", f, "1", "11", "C", "RN");
        dal.UpdateWBR2ARef(run, "206", "G1", "W1");
        dal.UpdateWBR2ARef(run, "206", "G2", "W2");
        // The count step counts the folios that received a reference, giving 2 here.
        dal.UpdateWBR2ACount(run, "206");
        DataRow w = Of(dal.GetWMBR2AforImmediateRequest(), 206).Single();
        // The immediate-request list reports the run id as WBR2ALogID, along with the count.
        Assert.Equal((run, 2), (w["WBR2ALogID"].ToString(), Convert.ToInt32(w["WBR2ACount"])));
        // Recording the sent reference removes the run from the immediate-request list.
        dal.UpdateWMBR2AforImmediateRequest("206", run, "REF9", "sent");
        Assert.Empty(Of(dal.GetWMBR2AforImmediateRequest(), 206));
        DataTable folis = dal.GetTranFoliListforWBR2A(run, "206").Tables[0];
        // Only G1 and G2 are listed, and both now carry REF9 instead of their earlier W1 and W2.
        Assert.Equal(new[] { "G1", "G2" }, Col(folis, "FoliNumb"));
        Assert.Equal(new[] { "REF9", "REF9" }, Col(folis, "WBR2ARefeNumb"));
    }

    [Fact]
    public void SIP_runs_logs_folios_and_inception_requests()
    {
        Adv(207);
        db.Run("INSERT INTO AutoSIPLog (IFAID, DistID) VALUES (207, 7), (207, 8)");
        DataRow[] sips = Of(dal.GetSIPDataList(), 207);
        Assert.Equal(new[] { "7", "8" }, Col(sips, "DistID"));
        // Finishing the first SIP run removes it from the list and stores its missing count of 3.
        dal.UpdateSIPProcessStatus(sips[0]["AutoSIPID"].ToString(), "done", 3);
        Assert.Equal(new[] { "8" }, Col(Of(dal.GetSIPDataList(), 207), "DistID"));
        Assert.Equal(3, Convert.ToInt32(db.Run($"SELECT MissingSIPCount FROM AutoSIPLog WHERE AutoSIPID = {sips[0]["AutoSIPID"]}").Rows[0][0]));
        // Folio logs go into the advisor's database under AutoRefID 5.
        dal.SaveAutoSIPLog("5", "207", "S1", "1", "11", "C1", "RN1");
        dal.SaveAutoSIPLog("5", "207", "S2", "2", "12", "C2", "RN2");
        Assert.Equal(new[] { "S1", "S2" }, Col(db.Run("SELECT FoliNumb FROM WM00207.dbo.AutoSIPFoliLog WHERE AutoRefID = 5 ORDER BY FoliNumb"), "FoliNumb"));

        db.Run("INSERT INTO WM00207.dbo.SIPFoliMast (FoliID, FundID, FoliNumb, AMCShorName, RegiShorName, DistID, SIPAmount) VALUES " +
            "(1, 11, 'S1', 'HDFC', 'CAMS', 7, 1000), (2, 12, 'S2', 'SBI', 'CAMS', 7, 500), (3, 13, 'S3', 'UTI', 'KARVY', 7, 200), (4, 14, 'S4', 'AXIS', 'CAMS', 8, 100)");
        // Distributor 7 under the named registrar gives S1 and S2. S3 has another registrar and S4
        // is distributor 8.
        Assert.Equal(new[] { "S1", "S2" }, Col(dal.GetSIPFolioList("207", "7", "CAMS").Tables[0], "FoliNumb"));
        // With an empty registrar, every AMC of distributor 7 is listed, across registrars.
        Assert.Equal(new[] { "HDFC", "SBI", "UTI" }, Col(dal.GetSIPAMCListForInceptionRequest("207", "7", "").Tables[0], "AMCShorName"));
        // Logging an inception request for one AMC removes it from later lists; filtered by
        // registrar, only the other one of that registrar is left.
        dal.SaveAutoSIPInceptionLog("207", "HDFC", "55");
        Assert.Equal(new[] { "SBI" }, Col(dal.GetSIPAMCListForInceptionRequest("207", "7", "CAMS").Tables[0], "AMCShorName"));

        db.Run("INSERT INTO AutoSIPInceList (IFAID, DistID) VALUES (207, 7), (207, 8)");
        DataRow[] inc = Of(dal.GetSIPInceptionDataList(), 207);
        Assert.Equal(2, inc.Length);
        // The second row, in first-column order, is DistID 8; updating it leaves only DistID 7
        // pending.
        dal.UpdateAutoSIPInceptionList("207", inc[1]["AutoSIPInceID"].ToString(), "requested");
        Assert.Equal(new[] { "7" }, Col(Of(dal.GetSIPInceptionDataList(), 207), "DistID"));
    }

    [Fact]
    public void RTA_requests_are_summarised_and_updated()
    {
        Adv(208);
        // Three requests fall on one day, two for the first RTA and one for the second; the fourth
        // request is from the day before.
        db.Run("INSERT INTO RTARequestLog (RTA, IFAID, RequDate) VALUES ('CAMS', 208, '2026-12-03 10:00'), ('CAMS', 208, '2026-12-03 15:30'), " +
            "('KARVY', 208, '2026-12-03 11:00'), ('CAMS', 208, '2026-12-02 09:00')");
        // The summary counts only the given day's requests: 2 and 1. The previous day's request is
        // left out.
        DataTable sum = dal.GetRTASummaryDeta(new DateTime(2026, 12, 3, 8, 0, 0)).Tables[0];
        Assert.Equal(new[] { "CAMS", "KARVY" }, Col(sum, "RTA"));
        Assert.Equal(new[] { "2", "1" }, Col(sum, "TotalRequests"));
        DataRow[] cams = Of(dal.GetCAMSRequestData(), 208);
        DataRow[] karvy = Of(dal.GetKARVYRequestData(), 208);
        // The request lists are not limited to a date, so the first RTA has all 3 requests.
        Assert.Equal((3, 1), (cams.Length, karvy.Length));
        dal.UpdateCAMSRequestData("208", cams[0]["RequID"].ToString(), "C-1", "ok");
        dal.UpdateKARVYRequestData("208", karvy[0]["RequID"].ToString(), "K-1", "ok");
        // After one update for each RTA, pending counts drop to 1 and 0.
        Assert.Equal(new[] { "1", "0" }, Col(dal.GetRTASummaryDeta(new DateTime(2026, 12, 3)).Tables[0], "PendingRequests"));
        // "D" lists the done request with its reference number; "P" lists the one still pending.
        Assert.Equal(new[] { "C-1" }, Col(dal.GetRTASummaryDetailDeta(new DateTime(2026, 12, 3), "CAMS", "D").Tables[0], "RefeNumb"));
        Assert.Single(dal.GetRTASummaryDetailDeta(new DateTime(2026, 12, 3), "CAMS", "P").Tables[0].Rows);
        // The updated request leaves the list of the first RTA, which now has 2.
        Assert.Equal(2, Of(dal.GetCAMSRequestData(), 208).Length);
    }

    [Fact]
    public void relationship_managers_and_their_advisors()
    {
        Adv(212); Adv(213); Adv(214);
        // Advisor 213 has an RM but no second manager name or e-mail.
        db.Run("INSERT INTO IFASupportDetails (IFAID, RMName, RMEmailID, AMName, AMEmailID) VALUES (212, 'RM Ravi', 'ravi@rm.in', 'Sam', 'sam@sm.in'), " +
            "(213, 'RM Ravi', 'ravi@rm.in', NULL, NULL), (214, 'RM Uma', 'uma@rm.in', 'Sid', 'sid@sm.in')");
        string[] rms = Col(dal.GetRMCmbDeta().Tables[0], "RMName");
        Assert.Contains("RM Ravi", rms);
        Assert.Contains("RM Uma", rms);
        // The RM-wise list returns both advisors of that manager in id order.
        Assert.Equal(new[] { "212", "213" }, Col(dal.GetRMWiseIFADetails("RM Ravi").Tables[0], "IFAID"));
        DataTable mails = dal.GetSMRMMailID().Tables[0];
        // Each advisor's row is looked up by IFAID; the missing e-mail of 213 is expected as empty
        // text.
        Assert.Equal(new[] { "sam@sm.in", "", "sid@sm.in" }, Col(Enumerable.Range(212, 3).Select(i => mails.Select("IFAID = " + i).Single()), "SMEmailID"));
    }
}
