/*
 * Tests DistributorDAL's AMC lists, service-tax lookup and invoice save, read, change and delete.
 * Invoices go to an advisor's database named by a WM string such as WM00121, or to an admin-level
 * log. It also checks that three DALs read an advisor's DBKey the same way. Invoice builds the
 * one-row table the save methods take.
 */
using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Xunit;
using static StandIn;

[Collection("db")]
public class DistributorTests
{
    readonly StandIn db;
    readonly DistributorDAL dal = new DistributorDAL();
    public DistributorTests(StandIn db) { this.db = db; }

    /// <summary>
    /// Every one of these names becomes an untyped column of the invoice table, so the save methods
    /// can read any of them.
    /// </summary>
    static readonly string[] Cols = ("InvoLogID InvoNumb InvoDate ARNCode MFAdd MFEmaiID RegiNumb AMCName AMCAdd InvoMonthYear IsBrokarage DistComm NetBrokAmt " +
        "ServiceTax Total MFName MFMobile PanNo CGST SGST IGST AMCState OthrAMCName AMCGSTRegiNo SACCode AMCPAN AMCGSTDetaID GSTApplicable DistCommText").Split(' ');

    /// <summary>
    /// Unused columns are filled with "x", and the taxes are derived from comm: 1000 gives CGST 90,
    /// SGST 90, ServiceTax 180 and Total 1180. An empty id saves a new invoice; a known id changes
    /// that one.
    /// </summary>
    static DataTable Invoice(string id, string numb, string amc, decimal comm)
    {
        var t = new DataTable();
        foreach (string c in Cols) t.Columns.Add(c);
        DataRow r = t.Rows.Add();
        foreach (string c in Cols) r[c] = "x";
        r["InvoLogID"] = id; r["InvoNumb"] = numb; r["AMCName"] = amc; r["AMCGSTDetaID"] = "";
        r["DistComm"] = comm; r["CGST"] = comm * 0.09m; r["SGST"] = comm * 0.09m; r["IGST"] = 0m; r["ServiceTax"] = comm * 0.18m; r["NetBrokAmt"] = comm; r["Total"] = comm * 1.18m;
        return t;
    }

    [Fact]
    public void AMC_lists()
    {
        db.Run("INSERT INTO IFAMast (IFAID, IFAName, DBKey) VALUES (120, 'Advisor 120', 'WMData')");
        db.Run("INSERT INTO AMCMast (AMCName, AMCShorName, AMCGSTRegiNo, IsActive) VALUES ('Zeta MF', 'ZMF', '27AAAZ', 1), ('Axis MF', 'AXMF', '27AAAX', 1), " +
               "('Kappa MF', 'KMF', NULL, 1), ('Gone MF', 'GMF', '27AAAG', 0)");
        // The master list includes inactive AMCs and is sorted by name; GetAMCList drops the
        // inactive one.
        Assert.Equal(new[] { "Axis MF", "Gone MF", "Kappa MF", "Zeta MF" }, Col(dal.GetAMCMastList(), "AMCName"));
        Assert.Equal(new[] { "Axis MF", "Kappa MF", "Zeta MF" }, Col(dal.GetAMCList(), "AMCName"));
        // The GST list keeps only active AMCs that have a GST number, so Kappa (none) and Gone
        // (inactive) are dropped.
        Assert.Equal(new[] { "27AAAX", "27AAAZ" }, Col(dal.GetAMCMastListForGST("WM00120"), "AMCGSTRegiNo"));
    }

    [Fact]
    public void service_tax_rate_in_force_at_a_date()
    {
        db.Run("INSERT INTO ServTaxMast (TaxRate, FromDate) VALUES (12.0, '1995-04-01'), (15.0, '1997-06-01')");
        // The rate in force is the one with the latest FromDate on or before the date. On the
        // second rate's start date the new rate applies, and before any rate there is no row.
        Assert.Equal(12.0m, Convert.ToDecimal(dal.GetServTax("1996-01-01").Rows[0]["TaxRate"]));
        Assert.Equal(15.0m, Convert.ToDecimal(dal.GetServTax("1997-06-01").Rows[0]["TaxRate"]));
        Assert.Empty(dal.GetServTax("1900-01-01").Rows);
    }

    [Fact]
    public void distributor_invoices_saved_read_changed_and_deleted()
    {
        db.Run("INSERT INTO IFAMast (IFAID, IFAName, DBKey) VALUES (121, 'Advisor 121', 'WMData'), (122, 'Advisor 122', NULL)");
        // The save returns the new id in the STInvoLogID column of its first table.
        string a = Convert.ToString(dal.SaveMFServiceTaxInvoiceLog(Invoice("", "INV-1", "Axis MF", 1000m), "WM00121").Tables[0].Rows[0]["STInvoLogID"]);
        string b = Convert.ToString(dal.SaveMFServiceTaxInvoiceLog(Invoice("", "INV-2", "Zeta MF", 500m), "WM00121").Tables[0].Rows[0]["STInvoLogID"]);
        DataTable all = dal.GetDistributorInvoices("WM00121");
        Assert.Equal(new[] { "INV-1", "INV-2" }, Col(all, "InvoNumb"));
        Assert.Equal(new[] { 1180m, 590m }, all.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Total"])));

        // Saving with b's id changes that invoice: 800 × 1.18 = 944 and 800 × 0.09 = 72.
        dal.SaveMFServiceTaxInvoiceLog(Invoice(b, "INV-2", "Zeta MF", 800m), "WM00121");
        DataTable one = dal.GetDistributorInvoByInvoLogID(b, "WM00121");
        Assert.Equal(944m, Convert.ToDecimal(one.Rows[0]["Total"]));
        Assert.Equal(72m, Convert.ToDecimal(one.Rows[0]["CGST"]));
        dal.DeleteDistributorInvoices(Convert.ToInt32(a), "WM00121");
        Assert.Equal(new[] { "INV-2" }, Col(dal.GetDistributorInvoices("WM00121"), "InvoNumb"));
        Assert.Empty(dal.GetDistributorInvoByInvoLogID(a, "WM00121").Rows);

        // Advisor 122 has a NULL DBKey and its invoices are still saved and read.
        dal.SaveMFServiceTaxInvoiceLog(Invoice("", "INV-9", "Axis MF", 100m), "WM00122");
        Assert.Equal(new[] { "INV-9" }, Col(dal.GetDistributorInvoices("WM00122"), "InvoNumb"));
        // An advisor with no invoices gives an empty table; text not in the WM-and-number form
        // throws FormatException.
        Assert.Empty(dal.GetDistributorInvoices("WM00129").Rows);
        Assert.Throws<FormatException>(() => dal.GetDistributorInvoices("Advisor121"));

        dal.SaveIFAServiceTaxInvoiceLog(Invoice("", "ADM-121-1", "Axis MF", 1000m));
        dal.SaveIFAServiceTaxInvoiceLog(Invoice("", "ADM-121-2", "Zeta MF", 200m));
        DataTable adm = db.Run("SELECT InvoNumb, Total FROM IFAServiceTaxInvoiceLog WHERE InvoNumb LIKE 'ADM-121-%' ORDER BY InvoNumb");
        Assert.Equal(new[] { "ADM-121-1", "ADM-121-2" }, Col(adm, "InvoNumb"));
        // The admin-level log uses the same totals: 200 × 1.18 = 236.
        Assert.Equal(236m, Convert.ToDecimal(adm.Rows[1]["Total"]));
    }

    [Fact]
    public void an_advisors_database_key()
    {
        db.Run("INSERT INTO IFAMast (IFAID, IFAName, DBKey) VALUES (123, 'Advisor 123', 'WMData'), (124, 'Advisor 124', 'WMOther')");
        // All three DALs return the stored key, and "" for an advisor with no IFAMast row.
        Assert.Equal("WMData", dal.GetDBKey("123"));
        Assert.Equal("WMOther", new IFAFactSheetDAL().GetDBKey("124"));
        Assert.Equal("WMData", new AutoSubsMastDAL().GetDBKey("123"));
        Assert.Equal("", dal.GetDBKey("199"));
        Assert.Equal("", new IFAFactSheetDAL().GetDBKey("199"));
        Assert.Equal("", new AutoSubsMastDAL().GetDBKey("199"));
    }
}
