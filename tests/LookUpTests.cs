/*
 * Checks how LookUpDAL reads reference and lookup tables from the shared database. Each test
 * inserts rows through db.Run, calls one DAL method and compares columns as text through Col. The
 * expectations pin down which rows each method keeps (active only, all keys matching) and how it
 * orders them. Some assertions filter rows first so that rows the database already holds do not
 * count.
 */
using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Xunit;
using static StandIn;

[Collection("db")]
public class LookUpTests
{
    readonly StandIn db;
    readonly LookUpDAL dal = new LookUpDAL();
    public LookUpTests(StandIn db) { this.db = db; }


    [Fact]
    public void reference_lists_for_forms()
    {
        // The test expects null, not an empty table, when the flag is true and no company has
        // IsLife 1. That holds both before the insert and after it.
        Assert.Null(dal.GetCompanyList(true));
        db.Run("INSERT INTO CompanyMast (CompName, IsLife, IsActive) VALUES ('Star Health', 0, 1), ('Bajaj General', 0, 1), ('Old General', 0, 0)");
        // With false, only the two active companies come back, sorted by name, and IsActive 0
        // leaves out 'Old General'.
        Assert.Equal(new[] { "Bajaj General", "Star Health" }, Col(dal.GetCompanyList(false), "CompName"));
        Assert.Null(dal.GetCompanyList(true));

        db.Run("INSERT INTO VMGSYS.dbo.StatMast (StatID, Description, IsActive) VALUES (927, 'Zeta Test', 1), (910, 'Yota Test', 1), (999, 'Zz Closed', 0)");
        // StatID comes back as StateID. The filter at 900 keeps only the test's states: 910 before
        // 927, although 927 was inserted first, and the inactive 999 dropped.
        DataRow[] states = dal.GetState().Select("StateID >= 900");
        Assert.Equal(new[] { "Yota Test", "Zeta Test" }, states.Select(r => r["Description"].ToString()));
        Assert.Equal(new[] { 910, 927 }, states.Select(r => Convert.ToInt32(r["StateID"])));

        db.Run("INSERT INTO SaluMast (SaluCode, Description, SortOrder) VALUES ('MRS', 'Mrs.', 2), ('MR', 'Mr.', 1)");
        // Rows are ordered by SortOrder, so MR (1) comes before MRS (2), the reverse of the insert
        // order.
        Assert.Equal(new[] { "Mr.", "Mrs." }, Col(dal.GetSalutation(), "Description"));
        db.Run("INSERT INTO ForgPassQuesMast (ForgPassQue) VALUES ('First school?'), ('Pet name?')");
        Assert.Equal(new[] { "First school?", "Pet name?" }, Col(dal.GetSecuQuestions(), "ForgPassQue"));
        db.Run("INSERT INTO EmiBankMast (BankName, IsActive) VALUES ('Kotak', 1), ('Axis', 1), ('Gone Bank', 0)");
        // The inactive bank is left out, and the rest are sorted by name.
        Assert.Equal(new[] { "Axis", "Kotak" }, Col(dal.GetEmiBankMast(), "BankName"));

        db.Run("INSERT INTO ServTaxMast (TaxRate, FromDate) VALUES (12.36, '1991-04-01'), (14.5, '1993-06-01')");
        // DataTable.Select filters and sorts the rows locally, so the check ignores any later
        // rates the database holds.
        DataRow[] rates = dal.GetServTaxRate().Select("FromDate < '1994-01-01'", "FromDate");
        Assert.Equal(new[] { 12.36m, 14.5m }, rates.Select(r => Convert.ToDecimal(r["TaxRate"])));
        // ToDate is derived from the next rate: the 12.36 rate ends on 1993-06-01, the day the
        // 14.5 rate starts.
        Assert.Equal(new DateTime(1993, 6, 1), rates[0]["ToDate"]);
    }

    [Fact]
    public void mail_template_by_id()
    {
        db.Run("INSERT INTO VMGSYS.dbo.MailText (ReportID, Subject, MailBody) VALUES (101, 'Welcome', 'Dear advisor'), (102, 'Renewal due', 'Please renew')");
        DataTable t = dal.GetMailText(102);
        Assert.Equal(new[] { "Renewal due" }, Col(t, "Subject"));
        Assert.Equal("Please renew", t.Rows[0]["MailBody"]);
        // An unknown ReportID yields an empty table, unlike GetCompanyList's null.
        Assert.Empty(dal.GetMailText(109).Rows);
    }

    [Fact]
    public void last_login_per_user_of_a_database()
    {
        db.Run("INSERT INTO UserLogiLog (DbName, UserID, LogiDate) VALUES ('WM00103', 'ravi', '2026-12-01 10:00'), ('WM00103', 'ravi', '2026-12-08 09:30'), " +
               "('WM00103', 'asha', '2026-11-20 18:00'), ('WM00104', 'ravi', '2026-12-09 11:00')");
        DataTable t = dal.GetLastLogiDeta("WM00103");
        // The grouping is per UserID within WM00103 only, sorted by UserID, so asha comes first.
        // The 2026-12-09 row for ravi belongs to WM00104 and is not counted.
        Assert.Equal(new[] { "asha", "ravi" }, Col(t, "UserID"));
        // Row 1 is ravi, and his latest login of the two is 2026-12-08 09:30.
        Assert.Equal(new DateTime(2026, 12, 8, 9, 30, 0), t.Rows[1]["LastLogiDate"]);
        // LogiCount is compared as text: asha has 1 login and ravi 2.
        Assert.Equal(new[] { "1", "2" }, Col(t, "LogiCount"));
        Assert.Empty(dal.GetLastLogiDeta("WM00105").Rows);
    }

    [Fact]
    public void service_clients_authenticate()
    {
        db.Run("INSERT INTO WCFAuthMast (AppID, AppName, AppUSERID, AppPASSWORD) VALUES (101, 'Mobile app', 'mob', 'm-pass'), (102, 'Web', 'web', 'w-pass')");
        Assert.Equal(new[] { "Mobile app" }, Col(dal.GETWCFAuthMast(101, "mob", "m-pass"), "AppName"));
        Assert.Equal(new[] { "Web" }, Col(dal.GETWCFAuthMast(102, "web", "w-pass"), "AppName"));
        // AppID, user and password must all match, so a wrong password returns no rows.
        Assert.Empty(dal.GETWCFAuthMast(101, "mob", "wrong").Rows);
        // So do valid credentials paired with another app's AppID.
        Assert.Empty(dal.GETWCFAuthMast(102, "mob", "m-pass").Rows);
    }

    [Fact]
    public void support_contacts_are_saved_and_read()
    {
        // These advisor rows supply the IFAName that GetIFASupportDetails returns alongside the
        // support contacts.
        db.Run("INSERT INTO IFAMast (IFAID, IFAName) VALUES (106, 'Advisor 106'), (107, 'Advisor 107')");
        var t = new DataTable();
        foreach (string c in new[] { "IFAID", "RMName", "RMMobileNo", "RMDirectMobileNo", "RMBoardMobileNo", "RMEmailID", "AMCompanyName", "AMName", "AMMobileNo", "AMEmailID" })
            t.Columns.Add(c);
        var fs = new IFAFactSheetDAL();
        // Rows.Add returns the new DataRow, and UpdateSupportDetails saves that single row.
        fs.UpdateSupportDetails(t.Rows.Add(106, "Anil", "981", "982", "983", "anil@rm.in", "Wealth Co", "Meena", "984", "meena@am.in"));
        fs.UpdateSupportDetails(t.Rows.Add(107, "Bina", "971", "", "", "bina@rm.in", "Wealth Co", "Ojas", "974", "ojas@am.in"));
        // This second save for 106 replaces the first, since only Chetan is read back.
        fs.UpdateSupportDetails(t.Rows.Add(106, "Chetan", "991", "", "", "chetan@rm.in", "Wealth Co", "Meena", "984", "meena@am.in"));
        DataTable a = dal.GetIFASupportDetails(106), b = dal.GetIFASupportDetails(107);
        Assert.Equal(new[] { "Chetan" }, Col(a, "RMName"));
        Assert.Equal("Advisor 106", a.Rows[0]["IFAName"]);
        Assert.Equal(new[] { "Bina" }, Col(b, "RMName"));
        Assert.Equal("ojas@am.in", b.Rows[0]["AMEmailID"]);
        // Advisor 108 has no saved contacts, so the result is an empty table.
        Assert.Empty(dal.GetIFASupportDetails(108).Rows);
    }
}
