/*
 * Tests IFAMastDAL's advisor registration and update, OTPs, uniqueness checks, customer lookups,
 * plan and add-on pricing, promo codes and subscription amounts. The registration tests fill the
 * row returned by GetMasterRow by column ordinal, together with a DataSet in the table order
 * MasterDetailSave reads. The saved result is checked through GetMasterRow, GetDetailData and
 * direct queries. Other tests seed master tables with ids in the 300s and filter results to those
 * ids.
 */
using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Xunit;
using static StandIn;

[Collection("db")]
public class IFAMastTests
{
    readonly StandIn db;
    readonly IFAMastDAL dal = new IFAMastDAL();
    public IFAMastTests(StandIn db) { this.db = db; }

    /// <summary>
    /// extra and vals are appended to the column and value lists, each starting with a comma.
    /// CustID is "7" plus the id, the mobile is "9000000" plus the id, and the sub-domain is "sub"
    /// plus the id.
    /// </summary>
    void Adv(int ifa, string extra = "", string vals = "") =>
        db.Run($"INSERT INTO IFAMast (IFAID, CustID, IFAName, EmailID, MobileNo, SubDomainName{extra}) VALUES ({ifa}, '7{ifa}', 'Advisor {ifa}', 'a{ifa}@mail.in', '9000000{ifa}', 'sub{ifa}'{vals})");

    /// <summary>
    /// A filter limits the rows read to the ones this test seeded, while other tests' rows stay in
    /// the shared tables.
    /// </summary>
    static string[] Col(DataTable t, string c, string filter = null) =>
        StandIn.Col(filter == null ? t.Rows.Cast<DataRow>() : t.Select(filter), c);

    // A registration as business code makes it: the empty row GetMasterRow answers for an unknown id, filled by ordinal.
    DataRow Registration(string first, string mail, string sub)
    {
        DataRow r = dal.GetMasterRow(399);
        // The ordinals match what the read-back checks: 4 first name, 7 full name, 15 password, 20
        // city, 27 e-mail, 33 sub-domain and 49 plan.
        r[4] = first; r[6] = "Rao"; r[7] = first + " Rao"; r[14] = mail; r[15] = "Secret#1"; r[20] = "Pune"; r[24] = "9811100399";
        r[27] = mail; r[33] = sub; r[42] = "Blue"; r[43] = "referred"; r[44] = 1; r[49] = 321; r[61] = "Colour?";
        return r;
    }
    /// <summary>
    /// Table 0 is the report header with a byte[] Logo, and tables 1, 2 and 4 are empty. Table 3
    /// holds the subscription row and table 5 the module rows.
    /// </summary>
    static DataSet Detail(string title, params object[][] modules)
    {
        DataSet ds = new DataSet();
        ds.Tables.Add(Table("Title,LHSubHead,LHLine1,LHLine2,TeleMobiNumb,EmaiWebSiteURL,WebSiteURL"));
        ds.Tables[0].Columns.Add("Logo", typeof(byte[]));
        ds.Tables[0].Rows.Add(title, "", "Line 1", "", "020-555", "", "www.x.in", new byte[] { 1, 2, 3 });
        ds.Tables.Add(); ds.Tables.Add();
        ds.Tables.Add(Table("PlanID,PlanRateID,SubsType,OptiID,StarDate,ExpiDate,CoolDate",
            new object[] { 321, 321, "Y", 1, DateTime.Today, DateTime.Today.AddYears(1), DateTime.Today.AddDays(15) }));
        ds.Tables.Add();
        ds.Tables.Add(Table("LoginCount,addonid", modules));
        return ds;
    }

    [Fact]
    public void subdomain_email_and_mobile_checks_and_otps()
    {
        Adv(301); Adv(302);
        // "0" means the sub-domain is held by another advisor; "1" means it is free or held by the
        // asking advisor.
        Assert.Equal(new[] { "0", "1", "1" }, new[] { dal.GetSubDomainNameAvail("sub301", 0), dal.GetSubDomainNameAvail("sub301", 301), dal.GetSubDomainNameAvail("free301", 0) });
        // Another advisor's e-mail or mobile gives "0", while one's own e-mail or an unused one
        // gives "1". The last argument picks "E" for e-mail or "M" for mobile.
        Assert.Equal(new[] { "0", "0", "1", "1" }, new[] { dal.GetUniqEmailIDMobi("a301@mail.in", 0, "E"), dal.GetUniqEmailIDMobi("9000000302", 301, "M"),
            dal.GetUniqEmailIDMobi("a302@mail.in", 302, "E"), dal.GetUniqEmailIDMobi("new301@mail.in", 0, "E") });

        // Each save returns a new id. Asking for part 1 or 2 of an id gives back the first or
        // second code saved with it.
        int first = Int(dal.SaveOtpDetails("1111", "2222")), second = Int(dal.SaveOtpDetails("3333", "4444"));
        Assert.Equal(new[] { "1111", "2222", "3333", "4444" },
            new[] { dal.GetOtpDetails(first, 1, ""), dal.GetOtpDetails(first, 2, ""), dal.GetOtpDetails(second, 1, ""), dal.GetOtpDetails(second, 2, "") });

        // An OTP older than a day, and an id never issued, answer nothing.
        db.Run($"UPDATE OtpVerify SET CreaOn = DATEADD(DAY, -2, GETDATE()) WHERE ID = {first}");
        Assert.Equal("", dal.GetOtpDetails(first, 1, ""));
        Assert.Equal("", dal.GetOtpDetails(second + 1000, 1, ""));
    }

    [Fact]
    public void registration_saves_advisor_header_subscription_and_modules_then_reads_them_back()
    {
        // An unknown id gives a detached row of the full master layout with a null id column.
        DataRow empty = dal.GetMasterRow(399);
        Assert.Equal(DataRowState.Detached, empty.RowState);
        Assert.True(empty.Table.Columns.Count >= 70 && empty.IsNull(0));

        DataRow reg = Registration("Asha", "asha305@mail.in", "asha305");
        // The security answer is given the same text as the password, so the stored values can be
        // compared below.
        reg[42] = reg[15];
        // The result is "advisorId~subscriptionId".
        string[] saved = dal.MasterDetailSave(reg, Detail("Asha Advisory", new object[] { 2, 321 }, new object[] { 1, 322 })).Split('~');
        int ifa = Int(saved[0]), subs = Int(saved[1]);
        try
        {
            Assert.True(ifa > 0 && subs > 0);
            DataRow back = dal.GetMasterRow(ifa);
            Assert.Equal(new object[] { ifa, "Asha", "Asha Rao", "asha305@mail.in", "asha305", "Pune", 321 },
                new[] { back[0], back[4], back[7], back[27], back[33], back[20], back[49] });
            // The password is not stored as given, yet is not empty.
            Assert.NotEqual("Secret#1", back[15]);
            Assert.False(string.IsNullOrEmpty(Convert.ToString(back[15])));
            // The security answer is kept as the password is, keyed on the e-mail: the same text gives the same stored value.
            Assert.Equal(back[15], back[42]);

            DataSet detail = dal.GetDetailData(ifa);
            Assert.Equal("Asha Advisory", detail.Tables[0].Rows[0]["Title"]);
            Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])detail.Tables[0].Rows[0]["Logo"]);
            DataRow sub = detail.Tables[2].Rows[0];
            // The new subscription is saved inactive, with the cooling date from the detail row.
            Assert.Equal(new object[] { subs, 321, 0, DateTime.Today.AddDays(15) }, new object[] { Int(sub["SubsDetaID"]), Int(sub["PlanID"]), Int(sub["IsActive"]), sub["CoolDate"] });
            // Each module row is stored as module id and login count: 321 with 2 logins and 322
            // with 1.
            Assert.Equal(new[] { "321:2", "322:1" }, detail.Tables[3].Rows.Cast<DataRow>().Select(r => r["AddOnModuelID"] + ":" + r["LoginCount"]));

            // Saving the read-back row again updates the same advisor and adds a subscription.
            back[20] = "Mumbai";
            string again = dal.MasterDetailSave(back, Detail("Asha Wealth", new object[] { 3, 323 }));
            Assert.StartsWith(ifa + "~", again);
            Assert.Equal("Mumbai", dal.GetMasterRow(ifa)[20]);
            DataSet after = dal.GetDetailData(ifa);
            Assert.Equal("Asha Wealth", after.Tables[0].Rows[0]["Title"]);
            // The second save replaces the title, adds a second subscription, and raises the
            // module rows to 2 + 1 = 3.
            Assert.Equal(2, after.Tables[2].Rows.Count);
            Assert.Equal(3, after.Tables[3].Rows.Count);

            // A sub-domain or e-mail another advisor holds, or an id that does not exist: nothing is saved and no follow-up runs.
            Assert.Equal("0~0", dal.MasterDetailSave(Registration("Ravi", "ravi305@mail.in", "asha305"), Detail("Ravi", new object[] { 1, 321 })));
            Assert.Equal("0~0", dal.MasterDetailSave(Registration("Ravi", "asha305@mail.in", "ravi305"), Detail("Ravi", new object[] { 1, 321 })));
            DataRow ghost = Registration("Ghost", "ghost305@mail.in", "ghost305");
            ghost[0] = 398;
            Assert.Equal("0~0", dal.MasterDetailSave(ghost, Detail("Ghost", new object[] { 1, 321 })));
            // None of the rejected saves left an advisor row, and the first advisor still has
            // exactly its two subscriptions.
            Assert.Equal(0, db.Run("SELECT COUNT(*) AS N FROM IFAMast WHERE IFAName IN ('Ravi Rao', 'Ghost Rao')").Rows[0][0]);
            Assert.Equal(2, db.Run($"SELECT COUNT(*) AS N FROM IFASubsDeta WHERE IFAID = {ifa}").Rows[0][0]);
        }
        finally
        {
            // Module rows are removed first because they are found through the subscriptions.
            // Deleting the advisor row frees its sub-domain and e-mail, so a later run can
            // register it again.
            db.Run($"DELETE FROM IFASubsModuDeta WHERE SubsDetaID IN (SELECT SubsDetaID FROM IFASubsDeta WHERE IFAID = {ifa})");
            foreach (string t in new[] { "IFASubsDeta", "IFARepoHead", "IFAMast" }) db.Run($"DELETE FROM {t} WHERE IFAID = {ifa}");
        }
    }

    [Fact]
    public void customer_update_reaches_the_advisor_database_and_custid_and_age_logic_are_saved()
    {
        Adv(303, ", DBKey", $", '{StandIn.DataKey}'");
        Adv(304, ", DBKey", $", '{StandIn.DataKey}'");
        DataRow row = dal.GetMasterRow(303);
        // Ordinal 29 is set to "WM00303", yet the read-back shows it is not stored as given.
        // Ordinal 66 takes a date as text.
        row[4] = "Meena"; row[6] = "Shah"; row[7] = "Meena Shah"; row[15] = "Pass#303"; row[42] = "Pass#303"; row[29] = "WM00303"; row[65] = "27ABCDE1234F1Z5"; row[66] = "2026-12-01";
        dal.CustDetailUpdate(row);

        DataRow back = dal.GetMasterRow(303);
        // The GST number is kept, and the date comes back as day, short month name and year.
        Assert.Equal(new object[] { "Meena Shah", "27ABCDE1234F1Z5", "01/Dec/2026" }, new[] { back[7], back[65], back[66] });
        Assert.NotEqual("WM00303", back[29]);
        Assert.Equal(back[15], back[42]);
        // The update also writes the advisor's UserMast with the stored password and the names
        // split into full, first and last.
        DataTable user = db.Run("SELECT EmaiID, Password, FullName, FirstName, LastName FROM WM00303.dbo.UserMast");
        Assert.Equal(new object[] { "a303@mail.in", back[15], "Meena Shah", "Meena", "Shah" }, user.Rows[0].ItemArray);

        // The public three-argument form changes only the password; a second advisor gets its own user.
        dal.UpadUserMast("a303@mail.in", "NewPass", "303");
        dal.UpadUserMast("a304@mail.in", "Pass304", "304");
        Assert.Equal(new object[] { "NewPass", "Meena Shah" }, db.Run("SELECT Password, FullName FROM WM00303.dbo.UserMast").Rows[0].ItemArray);
        Assert.Equal("Pass304", db.Run("SELECT Password FROM WM00304.dbo.UserMast").Rows[0][0]);
        // No DB key row for the advisor: the user is written through the admin connection.
        dal.UpadUserMast("x@mail.in", "p", "397");
        Assert.Equal("p", db.Run("SELECT Password FROM WM00397.dbo.UserMast WHERE EmaiID = 'x@mail.in'").Rows[0][0]);
        // A key that names no connection: the admin update stays committed and its real error reaches the caller.
        Adv(305, ", DBKey", ", 'NoSuchKey'");
        DataRow lost = dal.GetMasterRow(305);
        lost[7] = "Lost Key";
        Assert.Throws<System.Configuration.ConfigurationErrorsException>(() => dal.CustDetailUpdate(lost));
        // The change to the master row stays saved even though the call threw.
        Assert.Equal("Lost Key", dal.GetMasterRow(305)[7]);

        // Each call returns the number of rows changed: 1 for a known advisor and 0 for an unknown
        // one.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { dal.UpdaCustID(303, 9303), dal.UpdaCustID(304, 9304), dal.UpdaCustID(396, 9396) });
        Assert.Equal(new[] { "9303", "9304" }, Col(db.Run("SELECT CustID FROM IFAMast WHERE IFAID IN (303, 304) ORDER BY IFAID"), "CustID"));

        DataTable age = Table("Insurer,AgeLogic", new object[] { "LIC", "Nearest" }, new object[] { "HDFC", "Last" }, new object[] { "LIC", "Next" });
        dal.AgeCalUpdate(age.Rows[0]); dal.AgeCalUpdate(age.Rows[1]);
        // One row is kept per insurer, so the second LIC row replaces the first. The returned
        // table is sorted by insurer.
        DataTable logic = dal.AgeCalUpdate(age.Rows[2]).Tables[0];
        Assert.Equal(new[] { "HDFC:Last", "LIC:Next" }, logic.Rows.Cast<DataRow>().Select(r => r["Insurer"] + ":" + r["AgeLogic"]));
    }

    [Fact]
    public void customer_lookups_by_mobile_custid_dates_and_sync_stamp()
    {
        Adv(311, ", CreatedDate, ModiOn, SubsExpiDate, PlanID", ", '2026-01-10', '2026-01-10', '2026-06-30', 312");
        // 312's second mobile equals 311's main mobile, so a search on that number finds both.
        Adv(312, ", CreatedDate, ModiOn, SubsExpiDate, PlanID, MobiNumb2", ", '2026-03-10', '2026-07-01', '2027-06-30', 312, '9000000311'");
        db.Run("INSERT INTO PlanMast (PlanID, PlanName, TypeID) VALUES (312, 'Lookup plan', 'L')");
        db.Run("INSERT INTO IFASubsDeta (IFAID, PlanID, PlanRateID, SubsType, IsActive) VALUES (311, 312, 312, 'Y', 0), (311, 312, 312, 'Y', 1)");
        db.Run("INSERT INTO IFASubsModuDeta (SubsDetaID, LoginCount, AddOnModuelID, IsCanc) SELECT MAX(SubsDetaID), 1, 321, 0 FROM IFASubsDeta WHERE IFAID = 311");
        db.Run("INSERT INTO IFASubsModuDeta (SubsDetaID, LoginCount, AddOnModuelID, IsCanc) SELECT MAX(SubsDetaID), 1, 322, 1 FROM IFASubsDeta WHERE IFAID = 311");

        Assert.Equal(new[] { "311", "312" }, Col(dal.GetValidateCustDeta("9000000311").Tables[0], "IFAID"));
        // The end date is inclusive: ending on 312's created date keeps it, and ending a day
        // earlier drops it.
        Assert.Equal(new[] { "311", "312" }, Col(dal.GetCustDeta("", "2026-01-01", "2026-03-10").Tables[0], "IFAID", "IFAID IN (311, 312)"));
        Assert.Equal(new[] { "311" }, Col(dal.GetCustDeta("", "2026-01-01", "2026-03-09").Tables[0], "IFAID", "IFAID IN (311, 312)"));
        Assert.Equal(new[] { "312" }, Col(dal.GetCustDeta("9000000312", "", "").Tables[0], "IFAID"));

        // The lookup takes a CustID ("7" plus the id) or a mobile. 311's newer subscription counts
        // one module because its cancelled module is not counted; the older one counts 0.
        DataSet subs = dal.CustSubsDtlsGet("7311");
        Assert.Equal("Advisor 311", subs.Tables[0].Rows[0]["IFAName"]);
        Assert.Equal(new[] { "0", "1" }, Col(subs.Tables[1], "ModuCount"));
        Assert.Equal(new[] { "Lookup plan", "Lookup plan" }, Col(dal.CustSubsDtlsGet("9000000311").Tables[1], "PlanName"));

        Assert.Equal(new[] { "311" }, Col(dal.FetchProfDeta("", "311").Tables[0], "IFAID"));
        Assert.Equal(new[] { "312" }, Col(dal.FetchProfDeta("2026-06-01", "").Tables[0], "IFAID", "IFAID IN (311, 312)"));
        // The integer is a yyyyMMdd date: the later value keeps only 312, while the earlier one
        // keeps both.
        Assert.Equal(new[] { "312" }, Col(dal.GetIFAMastData(20260701).Tables[0], "IFAID", "IFAID IN (311, 312)"));
        Assert.Equal(new[] { "311", "312" }, Col(dal.GetIFAMastData(20260110).Tables[0], "IFAID", "IFAID IN (311, 312)"));

        DataRow brea = dal.GetIFABreaDeta().Tables[0].Select("PlanID = 312")[0];
        // Plan 312 counts both advisors, one of them active.
        Assert.Equal(new object[] { "Lookup plan", 2, 1 }, new object[] { brea["PlanName"], Int(brea["IFACount"]), Int(brea["ActiveCount"]) });

        // An advisor with no IFAMast row also answers false.
        Assert.Equal(new[] { true, false, false }, new[] { dal.WMExceHandle(311), dal.WMExceHandle(312), dal.WMExceHandle(395) });
    }

    [Fact]
    public void plans_addons_prices_account_days_and_tax()
    {
        db.Run("INSERT INTO PlanMast (PlanID, PlanName, TypeID, IsActive) VALUES (321, 'Gold', 'A', 1), (322, 'Silver', 'A', 1), (323, 'Old', 'A', 0)");
        db.Run("INSERT INTO PlanRate (PlanRateID, PlanID, PlanType, OptiID, Amount, Days) VALUES (321, 321, 'Y', 1, 12000, 365), (322, 321, 'H', 1, 6500, 182), (323, 322, 'Y', 1, 8000, 365)");
        db.Run("INSERT INTO ModuMast (ModuID, ModuName, IsService, Amount) VALUES (321, 'MF', 0, 3650), (322, 'Insurance', 0, 7300), (323, 'SMS', 1, 1000)");
        db.Run("INSERT INTO PlanModu (PlanID, ModuID) VALUES (321, 321)");
        db.Run("INSERT INTO IFADaysMast (DaysType, Days) VALUES ('Cooling', 15), ('Trial', 30)");
        db.Run("INSERT INTO IFASubsDeta (IFAID, PlanID, PlanRateID, SubsType) VALUES (324, 321, 321, 'Y')");
        db.Run("INSERT INTO IFASubsModuDeta (SubsDetaID, LoginCount, AddOnModuelID, IsCanc) SELECT SubsDetaID, 1, 322, 0 FROM IFASubsDeta WHERE IFAID = 324");
        db.Run("INSERT INTO IFASubsModuDeta (SubsDetaID, LoginCount, AddOnModuelID, IsCanc) SELECT SubsDetaID, 1, 323, 0 FROM IFASubsDeta WHERE IFAID = 324");
        db.Run("INSERT INTO IFASubsModuDeta (SubsDetaID, LoginCount, AddOnModuelID, IsCanc) SELECT SubsDetaID, 1, 321, 1 FROM IFASubsDeta WHERE IFAID = 324");

        // Only active plans are listed, each with its lowest rate: plan 321 has 12000 and 6500, so
        // 6500.
        Assert.Equal(new[] { "321:6500", "322:8000" }, dal.GetPlanMaster("A").Rows.Cast<DataRow>().Select(r => r["PlanID"] + ":" + r["MinAmount"]));
        Assert.Equal(new[] { "321", "322" }, Col(dal.GetPlanMaster(""), "PlanID", "PlanID >= 321 AND PlanID <= 323"));
        Assert.Equal(new[] { "MF" }, Col(dal.GetModuDetails(321), "ModuName"));
        // The amounts equal the yearly module price × 182 / 365 with the fraction dropped: 7300
        // gives 3640 and, with flag 1 for service modules, 1000 gives 498. Type "Y" gives no
        // add-on rows here.
        Assert.Equal(new[] { "322:3640" }, dal.GetAddonDetails(322, "H", 0).Tables[0].Select("AddonID >= 321 AND AddonID <= 323").Select(r => r["AddonID"] + ":" + r["Amount"]));
        Assert.Equal(new[] { "323:498" }, dal.GetAddonDetails(322, "H", 1).Tables[0].Select("AddonID >= 321 AND AddonID <= 323").Select(r => r["AddonID"] + ":" + r["Amount"]));
        Assert.Empty(dal.GetAddonDetails(322, "Y", 0).Tables[0].Rows.Cast<DataRow>());

        DataSet price = dal.GetPricingDetails("A");
        // Pricing lists every rate, and every module with its service flag either way.
        Assert.Equal(new[] { "321", "322", "323" }, Col(price.Tables[0], "PlanRateID", "PlanID >= 321 AND PlanID <= 323"));
        Assert.Equal(new[] { "MF", "Insurance", "SMS" }, Col(price.Tables[1], "ModuName", "ModuID >= 321 AND ModuID <= 323"));
        Assert.Equal(new[] { "321" }, Col(dal.GetPlanRateID(321, "Y"), "PlanRateID"));
        Assert.Equal(new[] { "321", "322" }, Col(dal.GetPlanRateID(321, ""), "PlanRateID"));

        // Advisor 324's cancelled MF module is left out, leaving Insurance; the service list gives
        // SMS.
        Assert.Equal(new[] { "Insurance" }, Col(dal.AddonModuleGet(324).Tables[0], "ModuName"));
        Assert.Equal(new[] { "SMS" }, Col(dal.AddonModuleServiceGet(324).Tables[0], "ModuName"));

        db.Run("INSERT INTO ServTaxMast (TaxRate, FromDate) VALUES (12, '2015-01-01'), (18, GETDATE()), (28, '2099-01-01')");
        // The rate in force today is 18; the one starting in a future year is ignored.
        Assert.Equal(18d, dal.getServiceTax());
        DataSet renew = dal.AccountDetaGet(321, "Y", 0, 324, 2);
        Assert.Equal("Gold", renew.Tables[0].Rows[0]["PlanName"]);
        Assert.Equal(new[] { "322:7300" }, renew.Tables[1].Rows.Cast<DataRow>().Select(r => r["AddonID"] + ":" + r["Amount"]));
        // 12000 + 7300 = 19300, 18% of that is 3474, and the net is 22774. Passing 1 instead of 2
        // leaves out add-ons: 12000, 2160 tax, 14160 net.
        Assert.Equal(new[] { 12000m, 7300m, 3474m, 22774m }, Totals(renew));
        Assert.Equal(new[] { 12000m, 0m, 2160m, 14160m }, Totals(dal.AccountDetaGet(321, "Y", 0, 324, 1)));
        // A plan rate asked for under another plan type: no plan line.
        Assert.Empty(dal.AccountDetaGet(321, "H", 0, 324, 2).Tables[0].Rows.Cast<DataRow>());

        DataTable days = dal.getDateDetails();
        // UptoDate is today plus the Days of each type: 15 for cooling and 30 for trial.
        Assert.Equal(new[] { DateTime.Today.AddDays(15), DateTime.Today.AddDays(30) },
            days.Select("DaysType IN ('Cooling', 'Trial')", "DaysType").Select(r => Convert.ToDateTime(r["UptoDate"])));
    }

    static decimal[] Totals(DataSet ds)
    {
        // The totals are read from the first row of the third table of AccountDetaGet's result.
        DataRow t = ds.Tables[2].Rows[0];
        return new[] { "PlanAmount", "AddonAmount", "ServTax", "NetAmount" }.Select(c => Convert.ToDecimal(t[c])).ToArray();
    }

    [Fact]
    public void promo_codes_are_added_then_updated_through_the_session_temp_table()
    {
        // The return is the number of rows handled. Advisor and promo code together identify a
        // row, so the second call changes 331/NEW10 and adds 332/NEW10.
        Assert.Equal("2", dal.UpdatePromeDetail(Table("IfaID,PromoCode,amount,Type,Reason", new object[] { 331, "NEW10", 500, 1, "launch" }, new object[] { 331, "FEST", 20, 2, "festival" })));
        Assert.Equal("2", dal.UpdatePromeDetail(Table("IfaID,PromoCode,amount,Type,Reason", new object[] { 331, "NEW10", 700, 1, "raised" }, new object[] { 332, "NEW10", 300, 1, "other" })));

        DataTable mine = dal.GetPromoDetails("331");
        // 331's NEW10 now holds the second call's amount and reason.
        Assert.Equal(new[] { "NEW10:700:raised", "FEST:20:festival" }, mine.Rows.Cast<DataRow>().Select(r => r["PromoCode"] + ":" + r["Amount"] + ":" + r["Reason"]));
        Assert.Equal(new[] { "331", "331", "332" }, Col(dal.GetPromoDetails(""), "IfaID", "IfaID IN (331, 332)"));
        Assert.Empty(dal.GetPromoDetails("333").Rows.Cast<DataRow>());
        // A row whose amount is not a number fails before anything is saved.
        Assert.ThrowsAny<Exception>(() => dal.UpdatePromeDetail(Table("IfaID,PromoCode,amount,Type,Reason", new object[] { 333, "BAD", "ten", 1, "" })));
        Assert.Empty(dal.GetPromoDetails("333").Rows.Cast<DataRow>());
    }

    [Fact]
    public void subscription_amounts_keep_one_active_per_status()
    {
        const string cols = "SubsAmountID,IFAID,SubsAmount,Status,IsActive";
        // An id of 0 saves a new row and returns its id.
        int first = Int(dal.SaveSubsAmountMast(Table(cols, new object[] { 0, 341, 1000, 1, 1 })));
        int second = Int(dal.SaveSubsAmountMast(Table(cols, new object[] { 0, 341, 1500, 1, 1 })));
        int other = Int(dal.SaveSubsAmountMast(Table(cols, new object[] { 0, 341, 900, 2, 1 })));
        // Saving with an existing id changes that row and returns the same id; here it becomes
        // 1200 and inactive.
        Assert.Equal(first.ToString(), dal.SaveSubsAmountMast(Table(cols, new object[] { first, 341, 1200, 1, 0 })));

        // Status 1 now holds the first row (1200, inactive) and the second (1500, active); status
        // 2 holds only the third.
        Assert.Equal(new[] { $"{first}:1200:0", $"{second}:1500:1" },
            dal.GetSubsAmountMast(341, 1).Rows.Cast<DataRow>().Select(r => r["SubsAmountID"] + ":" + r["SubsAmount"] + ":" + r["IsActive"]));
        Assert.Equal(new[] { other.ToString() }, Col(dal.GetSubsAmountMast(341, 2), "SubsAmountID"));

        // An unknown id, another advisor's id, or no row at all: nothing saved and an empty answer (the method swallows errors).
        Assert.Equal("", dal.SaveSubsAmountMast(Table(cols, new object[] { other + 1000, 341, 1, 1, 1 })));
        Assert.Equal("", dal.SaveSubsAmountMast(Table(cols, new object[] { second, 342, 1, 1, 1 })));
        Assert.Equal("", dal.SaveSubsAmountMast(Table(cols)));
        // The failed calls left the second row active.
        Assert.Equal("1", Col(dal.GetSubsAmountMast(341, 1), "IsActive", "SubsAmountID = " + second)[0]);
    }
}
