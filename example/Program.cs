// The start: a few DAL jobs against SQL Server (or its stand-in, see README), printing what comes back.
using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;

// Makes relative paths resolve against the folder holding the program's files rather than the
// folder it was started from.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
// The first argument, if given, is the advisor id; a non-numeric one makes int.Parse throw, and
// with no arguments 12 is used.
int ifaid = args.Length > 0 ? int.Parse(args[0]) : 12;

DataTable contacts = new DataTable();
foreach (string column in new[] { "IFAID", "RMName", "RMMobileNo", "RMDirectMobileNo", "RMBoardMobileNo", "RMEmailID", "AMCompanyName", "AMName", "AMMobileNo", "AMEmailID" })
    contacts.Columns.Add(column);
// Values are given in the same order as the ten columns added above.
contacts.Rows.Add(ifaid, "Asha Rao", "9820000001", "2266000001", "2266000000", "asha@example.com", "Magic Funds", "Ravi Shah", "9820000002", "ravi@example.com");
new IFAFactSheetDAL().UpdateSupportDetails(contacts.Rows[0]);

Console.WriteLine("Support contacts of advisor " + ifaid + ":");
foreach (DataRow row in new LookUpDAL().GetIFASupportDetails(ifaid).Rows)
    Console.WriteLine("  " + string.Join(" | ", row.ItemArray));

DataTable states = new LookUpDAL().GetState();
Console.WriteLine("States (" + states.Rows.Count + "): " + string.Join(", ", states.Rows.Cast<DataRow>().Select(row => row["Description"])));

Console.WriteLine("Licence check of advisor " + ifaid + ": " + new IchecklicenseDAL().GetCheckLicense(ifaid));
