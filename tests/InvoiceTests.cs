/*
 * Exercises IFAMastDAL end to end against a real database reached through db. Each test first
 * seeds rows with raw SQL through Adv, Rates or db.Run. It then builds DataSets whose tables sit
 * at the fixed positions each DAL method reads, and calls the DAL methods in the order a real flow
 * would: save, then query, update, print or mail. Results are checked against returned tables,
 * direct SELECTs and the text of log files. Each test uses its own IFAID range so that seeded rows
 * from different tests stay apart.
 */
using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Xunit;
using static StandIn;

/// <summary>
/// Tests in the "db" xUnit collection never run in parallel with each other, and xUnit passes the
/// StandIn instance to the constructor.
/// </summary>
[Collection("db")]
public class InvoiceTests
{
    readonly StandIn db;
    /// <summary>
    /// xUnit creates a new class instance for every test, so each test gets a fresh DAL object.
    /// </summary>
    readonly IFAMastDAL dal = new IFAMastDAL();
    public InvoiceTests(StandIn db) { this.db = db; }

    /// <summary>
    /// Passed as the date filter to FetchInvoDeta and FetchPrintInvoDeta, so only rows written
    /// today are matched.
    /// </summary>
    static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");
    /// <summary>
    /// Detail columns shared by orders and invoices; every line array given to Table(Deta, ...)
    /// must hold ten values in exactly this order.
    /// </summary>
    const string Deta = "ID,MastID,AddonID,Amount,PromCode,Discount,LoginCount,OthrAdju,NetAmount,AdjufromIvoID";

    /// <summary>
    /// CustID is the IFAID with "0" appended, so advisor 411 gets CustID 4110. That is why later
    /// calls pass strings such as "4120" or 4310 as the customer id. The e-mail address built here
    /// is asserted in the mail tests.
    /// </summary>
    void Adv(int ifa) =>
        db.Run($"INSERT INTO IFAMast (IFAID, CustID, IFAName, EmailID, MobileNo) VALUES ({ifa}, '{ifa}0', 'Advisor {ifa}', 'a{ifa}@mail.in', '98765{ifa}')");
    /// <summary>
    /// PlanRateID and PlanID both take the plan number; by default this is a yearly rate of 365
    /// days, while Rates(403, 1150, "M", 30) adds a monthly one.
    /// </summary>
    void Rates(int plan, int amount, string type = "Y", int days = 365) =>
        db.Run($"INSERT INTO PlanRate (PlanRateID, PlanID, PlanType, OptiID, Amount, Days) VALUES ({plan}, {plan}, '{type}', 1, {amount}, {days})");

    /// <summary>
    /// Fills positional slots so table indexes line up with what the DAL reads. Set(null, x, y)
    /// gives an empty Tables[0], x at [1] and y at [2].
    /// </summary>
    static DataSet Set(params DataTable[] tables)
    {
        DataSet ds = new DataSet();
        // A null slot becomes an empty DataTable, because DataTableCollection.Add rejects null.
        foreach (DataTable t in tables) ds.Tables.Add(t ?? new DataTable());
        return ds;
    }
    /// <summary>
    /// Several DAL queries return rows for every advisor, so DataTable.Select on IFAID keeps only
    /// this test's rows.
    /// </summary>
    static DataRow[] Of(DataTable t, int ifa) => t.Select("IFAID = " + ifa);

    // Tables[1] detail rows, Tables[2] the master row, as SaveInvoDeta reads them.
    int Invoice(int ifa, string track, int amount, int tax, params object[][] lines) =>
        dal.SaveInvoDeta(Set(null, Table(Deta, lines),
            Table("Ifaid,PlanID,PlanRateID,SalesID,InvoNo,InvoAmount,TotaDiscount,ServTax,TotalPlanAmount,TrackId,IFAPromID,InvoProcType",
                new object[] { ifa, 1, 1, 5, 0, amount, 100, tax, "", track, 0, 1 })));

    // Tables[3] subscription, Tables[4] modules, Tables[7] wallet, as SaveSubsDeta reads them.
    static DataSet Subs(DataTable subs, DataTable modules, DataTable wallet) =>
        Set(null, null, null, subs, modules, null, null, wallet);
    /// <summary>
    /// The start date is daysLeft - 365 and expiry is today + daysLeft. With daysLeft 180, the
    /// subscription began 185 days ago and has 180 days left, which getSubsStatus reports as
    /// DaysLeft.
    /// </summary>
    static DataTable Sub(int ifa, int plan, int daysLeft) =>
        Table("ifaid,PlanID,PlanRateID,SubsType,OptiID,stardate,ExpiDate,status,remark,InvoMastID,CoolDate",
            new object[] { ifa, plan, plan, "Y", 1, DateTime.Today.AddDays(daysLeft - 365), DateTime.Today.AddDays(daysLeft), 1, "new", "", DateTime.Today.AddDays(15) });
    /// <summary>
    /// A row with empty subsdetaid and SubsModuDetaID is a new module; LoginCount is the fifth
    /// value.
    /// </summary>
    static DataTable Modules(params object[][] rows) => Table("subsdetaid,SubsModuDetaID,cancDate,iscanc,LoginCount,AddOnModuelID", rows);
    /// <summary>
    /// IsDone is the last value: 1 marks a settled wallet entry, 0 a pending one, as the wallet
    /// summary later counts.
    /// </summary>
    static DataTable Wallet(params object[][] rows) => Table("IFAID,InvoMastID,AddonID,Amount,ServiceTax,IsDone", rows);

    /// <summary>
    /// Reads every file whose name contains "WMLog_" under the working directory, recursively,
    /// written no earlier than one second before since. The file texts are joined with newlines.
    /// </summary>
    static string LogText(DateTime since) => string.Join("\n", Directory.GetFiles(Directory.GetCurrentDirectory(), "*WMLog_*", SearchOption.AllDirectories)
        .Where(f => File.GetLastWriteTime(f) >= since.AddSeconds(-1)).Select(File.ReadAllText));

    [Fact]
    public void subscription_is_saved_with_modules_and_wallet_then_status_renewal_and_upgrade_are_computed()
    {
        Adv(401); Rates(401, 3650); Rates(402, 7300);
        // The first wallet row carries IsDone 0 and the second IsDone 1.
        List<int> ids = dal.SaveSubsDeta(Subs(Sub(401, 401, 180), Modules(new object[] { "", "", "", "0", 2, 11 }, new object[] { "", "", "", "0", 3, 12 }),
            Wallet(new object[] { 401, 0, "11", 1000, 180, 0 }, new object[] { 401, 0, "12", 500, 90, 1 })));
        // ids[0] is the new SubsDetaID, and ids[1] is 2 for the two module rows sent.
        Assert.Equal(2, ids[1]);
        Assert.Equal(new[] { "2", "3" }, Col(db.Run($"SELECT LoginCount FROM IFASubsModuDeta WHERE SubsDetaID = {ids[0]} ORDER BY LoginCount"), "LoginCount"));
        Assert.Equal(new[] { "1000", "500" }, Col(db.Run("SELECT Amount FROM CustWallDeta WHERE IFAID = 401 ORDER BY WallTranID"), "Amount"));

        DataTable st = dal.getSubsStatus(401);
        Assert.Equal(180, Int(st.Rows[0]["DaysLeft"]));
        Assert.Equal(1, Int(st.Rows[0]["IsLive"]));
        // Returns 1 when the subscription row is found, and sets its Status to 2.
        Assert.Equal(1, dal.UpdateCustSubsStatus(401, 0, ids[0], 0, 2));
        Assert.Equal(2, Int(dal.getSubsStatus(401).Rows[0]["Status"]));

        // The new term starts the day after expiry, at 180 + 1 = 181 days, and ends 365 days later
        // at 546. The net is plan rate 3650 + 500 - 100 = 4050.
        DataSet renew = dal.GetRenewSubsDeta(401, 401, 100, "Y", 401, 500, 1);
        DataRow r = renew.Tables[0].Rows[0];
        Assert.Equal(DateTime.Today.AddDays(181), Convert.ToDateTime(r["StarDate"]));
        Assert.Equal(DateTime.Today.AddDays(546), Convert.ToDateTime(r["ExpiDate"]));
        Assert.Equal(3650 + 500 - 100, Int(r["NetAmount"]));
        Assert.Equal(new[] { "11", "12" }, Col(renew.Tables[1], "AddOnModuelID"));

        // Credit is the unused share of the old plan: 3650 * 180 / 365 = 1800. Payable is 7300 -
        // 1800 - 200 = 5300.
        DataRow up = dal.UpgradeSubsGet(401, 402, "Y", 200).Tables[0].Rows[0];
        Assert.Equal(1800, Int(up["Credit"]));
        Assert.Equal(7300 - 1800 - 200, Int(up["Payable"]));
    }

    [Fact]
    public void error_paths_given_subsdetaid_rollback_and_unknown_subscription()
    {
        Adv(402);
        // Plan 401 here relies on a PlanRate row that this test itself does not insert.
        int sid = dal.SaveSubsDeta(Subs(Sub(402, 401, 30), Modules(new object[] { "", "", "", "0", 1, 11 }), Wallet()))[0];
        string mod = db.Run($"SELECT SubsModuDetaID FROM IFASubsModuDeta WHERE SubsDetaID = {sid}").Rows[0][0].ToString();
        // DataTable.Clone copies columns only, so the subscription table is empty. The modules
        // carry sid: the first row cancels the existing module, and the second adds a new one.
        List<int> again = dal.SaveSubsDeta(Subs(Sub(402, 401, 30).Clone(),
            Modules(new object[] { sid, mod, DateTime.Today, "1", 1, 11 }, new object[] { sid, "", "", "0", 4, 12 }), Wallet()));
        // The list is sid followed by 1, with only one module row being new.
        Assert.Equal(new[] { sid, 1 }, again);
        Assert.Equal(new[] { "1", "0" }, Col(db.Run($"SELECT IsCanc FROM IFASubsModuDeta WHERE SubsDetaID = {sid} ORDER BY SubsModuDetaID"), "IsCanc"));

        Assert.ThrowsAny<Exception>(() => dal.SaveSubsDeta(Subs(Sub(403, 401, 30), Modules(new object[] { "", "", "", "0", "x", 11 }), Wallet())));
        Assert.Empty(dal.getSubsStatus(403).Rows);
        // An unknown SubsDetaID updates nothing, so the call returns 0.
        Assert.Equal(0, dal.UpdateCustSubsStatus(402, 0, 999999, 0, 2));
    }

    [Fact]
    public void order_becomes_an_invoice_that_is_numbered_discounted_found_and_mailed()
    {
        Adv(411);
        // OrdeNo 77 and TrackID T411 are read back by GetOrderToInvoice.
        DataTable order = Table("IFAID,PlanID,PlanRateID,SalesID,OrdeNo,OrdeAmount,TotaDiscount,ServTax,Status,TrackID,IFAPromID",
            new object[] { 411, 1, 1, 5, 77, 1500, 100, 252, 1, "T411", 0 });
        // Line one has 1000 - 100 discount = net 900. Line two has no net but OthrAdju 20, which
        // the order read-back reports as 500 - 20 = 480.
        object[][] lines = { new object[] { 0, 0, 21, 1000, "P10", 100, 2, "", 900, "" }, new object[] { 0, 0, 22, 500, "", "", 1, 20, "", "" } };
        // OrderDetailSave reads detail rows at Tables[5] and the order at Tables[6]; it returns 1
        // on success.
        Assert.Equal(1, dal.OrderDetailSave(Set(null, null, null, null, null, Table(Deta, lines), order)));
        DataSet o = dal.GetOrderToInvoice("T411");
        Assert.Equal(77, Int(o.Tables[0].Rows[0]["OrdeNo"]));
        Assert.Equal(new[] { "900", "480" }, Col(o.Tables[1], "NetAmount"));
        // No invoice has used the track yet, so this returns 0.
        Assert.Equal(0, dal.CheckTrackIDinInvoice("T411"));

        // Captured before invoicing so that LogText reads only logs from these calls.
        DateTime start = DateTime.Now;
        int first = Invoice(411, "T411", 1400, 252, lines);
        // The single array lines[1] fills the params argument as a one-line invoice.
        int second = Invoice(411, "T411b", 600, 108, lines[1]);
        Assert.Equal(1, dal.CheckTrackIDinInvoice("T411"));
        int no = int.Parse(dal.GetInvoNo(first));
        // Invoices saved one after another get consecutive numbers.
        Assert.Equal((no + 1).ToString(), dal.GetInvoNo(second));
        string log = LogText(start);
        Assert.Contains("Process Started - UpdateInvoDetaDisc", log);
        Assert.Contains("Process Started - Sucessful", log);

        DataSet inv = dal.GenerateInvoByInvoNumb(no.ToString());
        Assert.Equal("Advisor 411", inv.Tables[0].Rows[0]["IFAName"]);
        Assert.Equal(1652, Int(inv.Tables[0].Rows[0]["TotalAmount"]));
        Assert.Equal(new[] { "900", "480" }, Col(inv.Tables[1], "NetAmount"));
        // The empty discount on line two comes back as 0.
        Assert.Equal(new[] { "100", "0" }, Col(inv.Tables[1], "Discount"));
        Assert.Equal(new[] { first.ToString(), second.ToString() }, Of(dal.FetchInvoDeta(Today).Tables[0], 411).Select(x => x["InvoMastID"].ToString()));
        Assert.Equal(9411, Int(dal.UpdateIFAInvoMastByMSInvoID(first, 9411).Tables[0].Rows[0]["MSInvoID"]));
        DataRow mail = dal.EmailMastGet(second).Tables[0].Rows[0];
        Assert.Equal("a411@mail.in", mail["EmailID"]);
        Assert.Equal(708, Int(mail["TotalAmount"]));
    }

    [Fact]
    public void complimentary_direct_cancelled_and_deleted_invoices()
    {
        // Yearly rates are 401 and 402; 403 is monthly at 1150.
        Adv(412); Rates(403, 1150, "M", 30);
        db.Run("INSERT INTO IFASubsDeta (IFAID, PlanID, PlanRateID, StarDate, ExpiDate, Status) VALUES (412, 403, 403, '2026-06-30', '2027-06-30', 1)");
        DataSet free = dal.ComplimentaryInvoice("4120", "2", "9001", "Festive", "1");
        Assert.Equal(new[] { "9001" }, Col(free.Tables[0], "InvoNo"));
        // Passing "2" pushes expiry two calendar months past the seeded one.
        Assert.Equal(new DateTime(2027, 8, 30), Convert.ToDateTime(free.Tables[1].Rows[0]["ExpiDate"]));

        // Mode 1 only quotes: 1150 - 150 = 1000, 18% tax gives 180 and a total of 1180. The empty
        // Tables[1] shows that nothing was stored.
        DataSet quote = dal.WMDirectInvoProc(4120, 403, 150, 1, "M", "18", "", "", "", "412", "T412q");
        Assert.Equal(new[] { "1000", "180", "1180" }, new[] { "InvoAmount", "ServTax", "TotalAmount" }.Select(c => quote.Tables[0].Rows[0][c].ToString()));
        Assert.Empty(quote.Tables[1].Rows);
        DataRow direct = dal.WMDirectInvoProc(4120, 403, 150, 2, "M", "18", "", "", "", "412", "T412").Tables[1].Rows[0];
        Assert.Equal(new[] { "412", "1000", "180" }, new[] { "IFAID", "InvoAmount", "ServTax" }.Select(c => direct[c].ToString()));
        // Repeating mode 2 with the same track T412 still yields a single invoice row.
        Assert.Single(dal.WMDirectInvoProc(4120, 403, 150, 2, "M", "18", "", "", "", "412", "T412").Tables[1].Rows);

        int no = Int(direct["InvoNo"]);
        DataRow canc = dal.CancelInvoice(4120, no).Tables[0].Rows[0];
        Assert.Equal(1, Int(canc["IsCanc"]));
        // A CustID that does not own the invoice gets no rows and no cancellation.
        Assert.Empty(dal.CancelInvoice(4999, no).Tables[0].Rows);

        int freeID = Int(free.Tables[0].Rows[0]["InvoMastID"]);
        // Flag 1 with the complimentary invoice's id returns the advisor's two invoices, with
        // IsActive 0 and 1.
        DataTable left = dal.DeleInvoDeta(412, 1, freeID.ToString()).Tables[0];
        Assert.Equal(new[] { "0", "1" }, Col(left, "IsActive"));
        // Flag 0 with the direct invoice's id leaves only the complimentary invoice listed.
        left = dal.DeleInvoDeta(412, 0, direct["InvoMastID"].ToString()).Tables[0];
        Assert.Equal(new[] { freeID.ToString() }, Col(left, "InvoMastID"));
    }

    [Fact]
    public void error_paths_empty_order_failed_invoice_rolls_back_unknown_track_and_invoice()
    {
        DataTable noOrder = Table("IFAID,PlanID,PlanRateID,SalesID,OrdeNo,OrdeAmount,TotaDiscount,ServTax,Status,TrackID,IFAPromID");
        // An order table with columns but no rows makes OrderDetailSave return 0.
        Assert.Equal(0, dal.OrderDetailSave(Set(null, null, null, null, null, Table(Deta), noOrder)));
        Assert.Throws<FormatException>(() => Invoice(413, "T413", 100, 18, new object[] { 0, 0, 21, 50, "", "", "", "", "", "" },
            new object[] { 0, 0, "x", 50, "", "", "", "", "", "" }));
        Assert.Equal(0, dal.CheckTrackIDinInvoice("T413"));
        Assert.Equal(0, Int(db.Run("SELECT COUNT(*) AS N FROM InvoMast WHERE IFAID = 413").Rows[0][0]));
        // An unknown invoice id gives an empty string, not an exception.
        Assert.Equal("", dal.GetInvoNo(999999));
    }

    [Fact]
    public void invoices_get_gst_details_are_printed_once_fetched_and_approved()
    {
        Adv(421);
        object[] line = { 0, 0, 21, 1000, "", "", 1, "", "", "" };
        int first = Invoice(421, "T421", 1000, 180, line, line);
        int second = Invoice(421, "T421b", 2000, 360, line);
        string n1 = dal.GetInvoNo(first), n2 = dal.GetInvoNo(second);
        DataRow gst = dal.UpdateWMGSTDetails("4210", "Acme Traders", "2026-12-01", "27ABCDE1234F1Z5", n1).Tables[0].Rows[0];
        Assert.Equal("27ABCDE1234F1Z5", gst["GSTNumb"]);

        DateTime start = DateTime.Now;
        // Printing the first invoice twice still yields one print row per invoice, with totals
        // 1000 + 180 and 2000 + 360.
        dal.GSTPrint(first); dal.GSTPrint(second); dal.GSTPrint(first);
        string log = LogText(start);
        Assert.Contains("Process Started - GSTPrintInvoSave", log);
        Assert.Contains("Process Completed - Sucessful", log);
        DataRow[] printed = Of(dal.FetchPrintInvoDeta(Today, 0).Tables[0], 421);
        Assert.Equal(new[] { "1180", "2360" }, printed.Select(p => p["TotalAmount"].ToString()));
        // A nonzero invoice number narrows the print list to that invoice; 0 lists them all for
        // the date.
        Assert.Equal(new[] { n2 }, Col(dal.FetchPrintInvoDeta(Today, int.Parse(n2)).Tables[0], "InvoNo"));

        // Only n1 appears in the XML batch, so n2 stays IsPrinted 0.
        DataTable batch = dal.UpdaPrintInvoDeta($"<Invoices><Invoice IFAID=\"421\" InvoNo=\"{n1}\" /></Invoices>").Tables[0];
        Assert.Equal(new[] { n1 + " 1" }, batch.Rows.Cast<DataRow>().Select(p => p["InvoNo"] + " " + p["IsPrinted"]));
        Assert.Equal("0", dal.FetchPrintInvoDeta(Today, int.Parse(n2)).Tables[0].Rows[0]["IsPrinted"].ToString());
        DataSet print = dal.GetGstPrintDeta(n1);
        Assert.Equal(new[] { "Advisor 421", "27ABCDE1234F1Z5", "1" }, new[] { "IFAName", "GSTNumb", "IsPrinted" }.Select(c => print.Tables[0].Rows[0][c].ToString()));
        Assert.Equal(2, print.Tables[1].Rows.Count);

        DataRow appr = dal.ApprGstDeta("4210", "27ABCDE1234F1Z5", "2026-11-01", "1").Tables[0].Rows[0];
        Assert.Equal(new[] { "27ABCDE1234F1Z5", "2026-11-01", "1" }, new[] { "GSTNumb", "GSTRegiDate", "GSTStatus" }.Select(c => appr[c].ToString()));
        // A second approval with status 2 updates GSTStatus but keeps the earlier GST number.
        appr = dal.ApprGstDeta("4210", "29XYZ", "2026-12-01", "2").Tables[0].Rows[0];
        Assert.Equal(new[] { "27ABCDE1234F1Z5", "2" }, new[] { "GSTNumb", "GSTStatus" }.Select(c => appr[c].ToString()));

        dal.UpdateWMVALDDeta("421", "K1", "a", "", "", "", "", "", "", "", "");
        dal.UpdateWMVALDDeta("421", "K2", "b", "", "", "", "", "", "", "", "");
        // Reusing key K1 overwrites its value rather than adding a row, so the list is c, then b.
        DataTable v = dal.UpdateWMVALDDeta("421", "K1", "c", "", "", "", "", "", "", "", "").Tables[0];
        Assert.Equal(new[] { "c", "b" }, Col(v, "UDF2"));
    }

    [Fact]
    public void sots_credits_are_ledgered_and_mailed_and_the_wallet_is_summed()
    {
        Adv(431);
        object[] line = { 0, 0, 31, 1000, "", "", 5, "", "", "" };
        int first = Invoice(431, "T431i", 1000, 180, line), second = Invoice(431, "T431j", 500, 90, line);
        // Flag 1 records a credit and flag 2 a debit, seen as 1000 and -500. Both rows show
        // Balance 500, which is 1000 - 500.
        Assert.Equal(1, dal.SaveIFASotsCredledger(431, first, 1));
        Assert.Equal(1, dal.SaveIFASotsCredledger(431, second, 2));
        DataRow[] mails = Of(dal.GetSOTSEMAILDeta().Tables[0], 431);
        Assert.Equal(new[] { "1000", "-500" }, mails.Select(m => m["Credits"].ToString()));
        Assert.Equal(new[] { "500", "500" }, mails.Select(m => m["Balance"].ToString()));
        Assert.Equal("a431@mail.in", mails[0]["EmailID"]);
        // The date filter is an int in yyyyMMdd form; tomorrow's date matches nothing.
        Assert.Equal(2, Of(dal.FetchSotsEmailData(int.Parse(DateTime.Today.ToString("yyyyMMdd"))).Tables[0], 431).Length);
        Assert.Empty(Of(dal.FetchSotsEmailData(int.Parse(DateTime.Today.AddDays(1).ToString("yyyyMMdd"))).Tables[0], 431));
        Assert.Equal(new[] { "1000", "-500" }, Col(dal.FetchSotsEmailByMobiOrCustID(4310).Tables[0], "Credits"));

        DataTable order = Table("IFAID,PlanID,PlanRateID,SalesID,OrdeNo,OrdeAmount,TotaDiscount,ServTax,Status,TrackID,IFAPromID",
            new object[] { 431, 1, 1, 5, 78, 300, 0, 54, 1, "T431", 0 });
        dal.OrderDetailSave(Set(null, null, null, null, null, Table(Deta, new object[] { 0, 0, 31, 100, "", "", 5, "", "", "" },
            new object[] { 0, 0, 32, 200, "", "", 10, "", "", "" }), order));
        DataSet sots = dal.GetSOTSOrderToInvoice("T431");
        Assert.Equal(new[] { "5", "10" }, Col(sots.Tables[1], "LoginCount"));
        // The Balance is the 500 left in the ledger written above.
        Assert.Equal(500, Int(sots.Tables[2].Rows[0]["Balance"]));

        dal.SaveSubsDeta(Subs(Sub(431, 401, 90), Modules(new object[] { "", "", "", "0", 1, 31 }),
            Wallet(new object[] { 431, first, "31", 1000, 180, 1 }, new object[] { 431, second, "31,32", 500, 90, 0 })));
        // The highest WallTranID is the second wallet row, the pending one with add-ons "31,32".
        int tran = Int(db.Run("SELECT MAX(WallTranID) FROM CustWallDeta WHERE IFAID = 431").Rows[0][0]);
        DataSet wallet = dal.CustWalletServiceGet(tran);
        // TotalAmount is Amount plus ServiceTax: 500 + 90 = 590.
        Assert.Equal(new[] { "31,32", "590" }, new[] { "AddonID", "TotalAmount" }.Select(c => wallet.Tables[0].Rows[0][c].ToString()));
        // The summary covers both wallet rows: 1000 + 500 = 1500 and 180 + 90 = 270, with one
        // entry still pending.
        Assert.Equal(new[] { "2", "1500", "270", "1" }, new[] { "Trans", "TotaAmount", "TotaServiceTax", "Pending" }.Select(c => wallet.Tables[1].Rows[0][c].ToString()));
    }

    [Fact]
    public void error_path_a_credit_for_an_unknown_invoice_answers_0_and_stores_nothing()
    {
        Adv(432);
        // A credit for an unknown invoice returns 0, and the next two asserts show that no ledger
        // or wallet rows appear.
        Assert.Equal(0, dal.SaveIFASotsCredledger(432, 999999, 1));
        Assert.Empty(Of(dal.GetSOTSEMAILDeta().Tables[0], 432));
        Assert.Empty(dal.CustWalletServiceGet(999999).Tables[0].Rows);
    }

    [Fact]
    public void sales_codes_are_valid_only_when_known_and_active()
    {
        // One code is active and one is inactive, so both outcomes can be checked.
        db.Run("INSERT INTO MagicSales.dbo.ServProvMast (SaleCode, Name, MobiNumb, IsActive) VALUES ('S441', 'Ravi', '9000000441', 1), ('S442', 'Asha', '9000000442', 0)");
        DataSet ok = dal.valsalecode("S441", "9811111111", "Customer");
        Assert.Equal(1, Int(ok.Tables[0].Rows[0]["Status"]));
        Assert.Equal("Ravi", ok.Tables[1].Rows[0]["Name"]);
        // An inactive code and an unknown code both give Status 0 and no name rows.
        foreach (string code in new[] { "S442", "S449" })
        {
            DataSet no = dal.valsalecode(code, "9811111111", "Customer");
            Assert.Equal(0, Int(no.Tables[0].Rows[0]["Status"]));
            Assert.Empty(no.Tables[1].Rows);
        }
    }
}
