/*
 * Reads fact-sheet, MIS summary, import-log and automation report data for advisers, and saves
 * support contact details, by calling SQL Server stored procedures through DataLib. Methods that
 * work on one ID first run the WMAdmin spGetIFADBKey lookup on the default source. They then open
 * DataLib on the returned key, or on DBSettings.DBSourceKey when the key is empty, and call a
 * procedure in the database named "WM" plus the ID zero-padded to five digits. Summary and report
 * methods skip the lookup and call WMSupport procedures on the default source. Every method opens
 * its own DataLib and closes it in a finally block, and result tables are renamed by position so
 * callers can look them up by name.
 */
#region Namespaces
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using System.Configuration;
using System.Text;
#endregion


namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    /// <summary>
    /// Has no fields; each method builds its own parameters and connection, so the methods can be
    /// called in any order and do not depend on one another's state.
    /// </summary>
    public class IFAFactSheetDAL:IIFAFactSheetDAL
    {
        public DataSet GetIFAFactSheet(int ifaid,int distid)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            string mDBKey = null;
            DataSet mDsFactsheet = null;
            IDbDataParameter[] mParam = null;
            try
            {
                // PadLeft only adds zeros and never truncates: 42 becomes "00042" and 123456 stays
                // "123456".
                string ifaidPad = ifaid.ToString().PadLeft(5, '0');

                mParam = (new IDbDataParameter[2] {
                              new SqlParameter( "@IFAID", SqlDbType.Int),
                              new SqlParameter( "@DistID", SqlDbType.Int)                                                       
                           });

                mParam[0].Value = ifaid;
                mParam[1].Value = distid;

                // The lookup opens and closes a separate connection on the default source before
                // the main connection is created. A null result (no row) and an empty result (a
                // DBNull key) both fall back to the default source.
                mDBKey = GetIFADBKey(ifaid);
                if (mDBKey == null || mDBKey == "")
                {
                    mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    mDb = new DataLib(mDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }


                // For ifaid 42 this yields "WM00042.<owner>.GetSMISIFAFactSheet", a three-part
                // name, so the target database is picked by the name and not by the connection's
                // default database.
                mSQL = "WM" + ifaidPad + "." + DBSettings.DBObjectOwner + ".GetSMISIFAFactSheet";
                mDsFactsheet = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);


                // Names are set by index, so the procedure must return its result sets in exactly
                // this order. If it returns fewer than nineteen, the indexer throws after the
                // query has run, and the finally block still closes the connection.
                mDsFactsheet.Tables[0].TableName = "IFAPersonalDetails";
                mDsFactsheet.Tables[1].TableName = "IFASubscriptionDetails";
                mDsFactsheet.Tables[2].TableName = "IFAServicesDataCount";
                mDsFactsheet.Tables[3].TableName = "IFACOMPANYRESP";
                mDsFactsheet.Tables[4].TableName = "IFAIMPORTDATASOURCE";
                mDsFactsheet.Tables[5].TableName = "IFAMFIMPORTSTAT";
                mDsFactsheet.Tables[6].TableName = "IFAAUMIMPORTSTAT";
                mDsFactsheet.Tables[7].TableName = "IFAOTHERIMPORTSTAT";
                mDsFactsheet.Tables[8].TableName = "IFAPENDLOGSTAT";
                mDsFactsheet.Tables[9].TableName = "IFACONFSETT";
                mDsFactsheet.Tables[10].TableName = "IFAAUTOIMPORTSETT";
                mDsFactsheet.Tables[11].TableName = "IFAMOBILEAPPSETT";
                mDsFactsheet.Tables[12].TableName = "IFAACTIVITYSTATUS";
                mDsFactsheet.Tables[13].TableName = "IFAPRESALE";
                mDsFactsheet.Tables[14].TableName = "IFAONLINEMF";
                mDsFactsheet.Tables[15].TableName = "IFAOTHERACTIVITIES";
                mDsFactsheet.Tables[16].TableName = "IFACONTACTPERSONDETAILS";
                
                mDsFactsheet.Tables[17].TableName = "IFAAUMRECONCILED";
                mDsFactsheet.Tables[18].TableName = "IFAAUMDISTRIBUTORWISE";
            }
            catch (SqlException)
            {
                // A bare throw rethrows the same exception with its original stack trace; neither
                // catch block changes what the caller sees.
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the connection opened above is closed
                // whichever path is taken.
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
            // Reached only when no exception was thrown, so the caller never receives a partly
            // renamed DataSet.
            return mDsFactsheet;
        }

        /// <summary>
        /// Builds a multi-table usage summary for the advisers listed in ifaids. The list goes to
        /// SELECTIFAMISSummary as a single VarChar value, and the procedure decides how to read it.
        /// The method always uses the default source.
        /// </summary>
        public DataSet GetIFAMISSummary(string ifaids)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            DataSet mDSData = null;
            IDbDataParameter[] mParam = null;

            try
            {
                mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                // A single VarChar parameter carries the whole ID list, so the caller decides how
                // the IDs are formatted.
                mParam = (new IDbDataParameter[1] {
                              new SqlParameter( "@ifaids", SqlDbType.VarChar)                             
                           });

                mParam[0].Value = ifaids;
                
                mSQL = "WMSupport." + DBSettings.DBObjectOwner + ".SELECTIFAMISSummary";
                mDSData = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);
                // As in the fact sheet, these names depend on the procedure's result-set order,
                // and callers read the tables by these names.
                mDSData.Tables[0].TableName = "IFAUsageLog";
                mDSData.Tables[1].TableName = "LIRecentProductUpdates";
                mDSData.Tables[2].TableName = "GIRecentProductUpdates";
                mDSData.Tables[3].TableName = "MFRecentProductUpdates";
                mDSData.Tables[4].TableName = "AutoImportsFailedLog";
                mDSData.Tables[5].TableName = "InvestorLoginUsage";
                mDSData.Tables[6].TableName = "ScheduledReportUsage";
                mDSData.Tables[7].TableName = "PreSalesUsage";
                mDSData.Tables[8].TableName = "BSENSEUsage";
                mDSData.Tables[9].TableName = "MagicFormsUsage";
                mDSData.Tables[10].TableName = "AUMMismatchLog";
                mDSData.Tables[11].TableName = "PendingLogTranCount";
                mDSData.Tables[12].TableName = "ApplicationConfigStatus";
                mDSData.Tables[13].TableName = "NilTransCount";
                mDSData.Tables[14].TableName = "SubscriptionWidg";
                mDSData.Tables[15].TableName = "NoAumImported";
                
                mDSData.Tables[17].TableName = "RTASummary";
                mDSData.Tables[18].TableName = "SIPMastSummary";
                // Returning from inside try still runs the finally block, so the connection is
                // closed before the caller receives the DataSet.
                return mDSData;
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
        }

        /// <summary>
        /// Runs spGetIFAAutoUtilitySummary for a date range packed into RequDate as "from~to",
        /// along with the adviser list and a report type. The first table is returned under the
        /// name ReportSummary.
        /// </summary>
        public DataSet GetIFAAutoUtilitySummary(string ifaids, string RequDate,int ReportType)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            DataSet mDSData = null;
            IDbDataParameter[] mParam = null;

            try
            {
                // Text before the first '~' is the start date and the text after it is the end
                // date. A RequDate with no '~' makes Split return one element, so the [1] index
                // throws before any connection is opened.
                string MyRequDate = RequDate.Split('~')[0];
                string ToDate = RequDate.Split('~')[1];

                mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                mParam = (new IDbDataParameter[4] {
                            new SqlParameter( "@ifaids", SqlDbType.VarChar),   
                            new SqlParameter( "@RequDate", SqlDbType.Date), 
                            new SqlParameter( "@TRequDate", SqlDbType.Date), 
                            new SqlParameter( "@ReportType", SqlDbType.Int)                           
                           });

                mParam[0].Value = ifaids;
                // Convert.ToDateTime parses with the current culture, so the date text must match
                // that culture's format. Text that cannot be parsed throws a FormatException after
                // DataLib has been created, and the finally block then closes it.
                mParam[1].Value = Convert.ToDateTime(MyRequDate);
                mParam[2].Value = Convert.ToDateTime(ToDate);
                mParam[3].Value = ReportType;
                
                mSQL = "WMSupport." + DBSettings.DBObjectOwner + ".spGetIFAAutoUtilitySummary";
                mDSData = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);
                // Only the first result table is renamed; any further tables keep their default
                // names.
                mDSData.Tables[0].TableName = "ReportSummary";
                return mDSData;
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
        }
        /// <summary>
        /// Calls spGetAutoAUMRecoActiReport on the default source and names its first table
        /// ReportSummary, matching the table name GetIFAAutoUtilitySummary uses.
        /// </summary>
        public DataSet GetIFAAutoAUMRecoReport(string ifaids, string RequDate, int ReportType)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            DataSet mDSData = null;
            IDbDataParameter[] mParam = null;

            try
            {
                mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                mParam = (new IDbDataParameter[1] {
                            new SqlParameter( "@SDate", SqlDbType.Date) 
                           });

                // DBNull.Value makes ADO.NET send SQL NULL for @SDate, so the procedure receives
                // no date.
                mParam[0].Value = DBNull.Value;

                mSQL = "WMSupport." + DBSettings.DBObjectOwner + ".spGetAutoAUMRecoActiReport";
                mDSData = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);
                mDSData.Tables[0].TableName = "ReportSummary";
                return mDSData;
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
        }

        /// <summary>
        /// Passes the four values straight to GetIFAMISDetails on the default source and returns
        /// the tables with their default names. GetIFAAutoUtilityDetails calls the same procedure
        /// but routes it by adviser key.
        /// </summary>
        public DataSet GetIFAMISDetails(int type, string category, string ifaids, int MonId)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            DataSet mDSData = null;
            IDbDataParameter[] mParam = null;
            try
            {
                mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                mParam = (new IDbDataParameter[4] {
                              new SqlParameter( "@FactsheetType", SqlDbType.Int),
                              new SqlParameter( "@FactsheetDetailValue", SqlDbType.VarChar),   
                              new SqlParameter( "@ifaids", SqlDbType.VarChar),                                                       
                              new SqlParameter( "@MonId", SqlDbType.VarChar)                              
                           });

                // Parameter order matters only for matching these indexes. SqlParameter binds to a
                // stored procedure by name.
                mParam[0].Value = type;
                mParam[1].Value = category;
                mParam[2].Value = ifaids;
                mParam[3].Value = MonId;
                
                mSQL = "WMSupport." + DBSettings.DBObjectOwner + ".GetIFAMISDetails";
                mDSData = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);
                return mDSData;
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
        }

        public DataSet GetIFAAutoUtilityDetails(int type, string category, string ifaids, int MonId)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            DataSet mDSData = null;
            IDbDataParameter[] mParam = null;
            string mDBKey = "";
            try
            {
                string ifaid = "0";
                // For category "X~42" this gives ifaid "42". A category with no '~' throws here,
                // before any connection is opened.
                ifaid = category.Split('~')[1];
                // GetDBKey takes the ID as text and converts it itself, so a non-numeric ID fails
                // inside that lookup.
                mDBKey = GetDBKey(ifaid);

                // GetDBKey returns an empty string, never null, when it finds no key, so checking
                // against "" is enough to choose between the two sources.
                if (mDBKey != "")
                {
                    mDb = new DataLib(mDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }

                mParam = (new IDbDataParameter[4] {
                              new SqlParameter( "@FactsheetType", SqlDbType.Int),
                              new SqlParameter( "@FactsheetDetailValue", SqlDbType.VarChar),   
                              new SqlParameter( "@ifaids", SqlDbType.VarChar),                                                       
                              new SqlParameter( "@MonId", SqlDbType.VarChar)                              
                           });

                mParam[0].Value = type;
                // Splits category a second time to get the part before the first '~'; "X~42" sends
                // "X".
                mParam[1].Value = category.Split('~')[0];
                mParam[2].Value = ifaids;
                mParam[3].Value = MonId;

                mSQL = "WMSupport." + DBSettings.DBObjectOwner + ".GetIFAMISDetails";
                mDSData = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);
                return mDSData;
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
        }

        /// <summary>
        /// Public form of the key lookup. It takes the ID as a string and reads the first column of
        /// the first row, where GetIFADBKey reads the DBKEY column. It returns "" instead of null
        /// when nothing is found.
        /// </summary>
        public string GetDBKey(string IFAID)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            IDbDataParameter[] mParam = null;
            DataSet mDsFactsheet = null;
            string mDBKeyReturn = "";

            try
            {

                mParam = (new IDbDataParameter[1] {
                              new SqlParameter( "@IFAID", SqlDbType.Int)                             
                           });

                // Convert.ToInt32 turns a null string into 0 and throws a FormatException for
                // non-numeric text, before any connection exists.
                mParam[0].Value = Convert.ToInt32(IFAID);

                // The lookup always runs on the default source, because the adviser-specific key
                // is not yet known.
                mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                mSQL = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetIFADBKey";

                mDsFactsheet = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);

                // An empty first table leaves the result as "". A DBNull value in the found row
                // also becomes "" through ToString.
                if (mDsFactsheet != null && mDsFactsheet.Tables[0] != null && mDsFactsheet.Tables[0].Rows.Count > 0)
                {
                    mDBKeyReturn = mDsFactsheet.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;
                    mParam = null;
                }
            }
            return mDBKeyReturn;
        }

        /// <summary>
        /// Saves the relationship and account manager contact details from one DataRow through
        /// spUpdateSupportDetails. It returns whatever DataSet the procedure produces.
        /// </summary>
        public DataSet UpdateSupportDetails(DataRow mRow)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            DataSet mDsFactsheet = null;
            IDbDataParameter[] mParam = null;
            try
            {
                mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                // All ten column names below must exist in the row's table; a missing column makes
                // the row indexer throw an ArgumentException.
                mParam = (new IDbDataParameter[10] {
                              new SqlParameter( "@IFAID", SqlDbType.Int), 
                               new SqlParameter( "@RMName", SqlDbType.VarChar),
                              new SqlParameter( "@RMMobileNo", SqlDbType.VarChar), 
                              new SqlParameter( "@RMDirectMobileNo", SqlDbType.VarChar), 
                              new SqlParameter( "@RMBoardMobileNo", SqlDbType.VarChar), 
                              new SqlParameter( "@RMEmailID", SqlDbType.VarChar), 
                              new SqlParameter( "@AMCompanyName", SqlDbType.VarChar), 
                              new SqlParameter( "@AMName", SqlDbType.VarChar),
                              new SqlParameter( "@AMMobileNo", SqlDbType.VarChar), 
                              new SqlParameter( "@AMEmailID", SqlDbType.VarChar)
                              });

                // IFAID is required: DBNull in that column makes Convert.ToInt32 throw an
                // InvalidCastException.
                mParam[0].Value = Convert.ToInt32(mRow["IFAID"]);
                // Convert.ToString turns DBNull into an empty string, so empty contact fields
                // reach the procedure as "" rather than SQL NULL.
                mParam[1].Value = Convert.ToString(mRow["RMName"]);
                mParam[2].Value = Convert.ToString(mRow["RMMobileNo"]);
                mParam[3].Value = Convert.ToString(mRow["RMDirectMobileNo"]);
                mParam[4].Value = Convert.ToString(mRow["RMBoardMobileNo"]);
                mParam[5].Value = Convert.ToString(mRow["RMEmailID"]);
                mParam[6].Value = Convert.ToString(mRow["AMCompanyName"]);
                mParam[7].Value = Convert.ToString(mRow["AMName"]);
                mParam[8].Value = Convert.ToString(mRow["AMMobileNo"]);
                mParam[9].Value = Convert.ToString(mRow["AMEmailID"]);

                mSQL = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateSupportDetails";

                mDsFactsheet = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
            return mDsFactsheet;
        }


        /// <summary>
        /// Reads the file import log for one adviser over the last seven days. It routes by
        /// GetIFADBKey, as the fact sheet does, and calls spGetImpoFileLogData in that adviser's WM
        /// database.
        /// </summary>
        public DataSet GetIFAImportLog(int IFAID)
        {
            DataLib mDb = null;
            string mSQL = string.Empty;
            string mDBKey = null;
            DataSet mDSData = null;
            IDbDataParameter[] mParam = null;
            try
            {

                mDBKey = GetIFADBKey(IFAID);
                if (mDBKey == null || mDBKey == "")
                {
                    mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    mDb = new DataLib(mDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }

                string ifaidPad = IFAID.ToString().PadLeft(5, '0');


                mParam = (new IDbDataParameter[4] {
                              new SqlParameter( "@FromDate", SqlDbType.DateTime),
                              new SqlParameter( "@ToDate", SqlDbType.DateTime),
                              new SqlParameter( "@IFAID", SqlDbType.VarChar),
                              new SqlParameter( "@pageSize", SqlDbType.Int)                           
                           });

                // The window runs from seven days before now up to now, both taken from the
                // server's local clock.
                mParam[0].Value = DateTime.Now.AddDays(-7);
                mParam[1].Value = DateTime.Now;
                mParam[2].Value = IFAID;
                // @pageSize is always sent as 0; its meaning is left to the procedure.
                mParam[3].Value = 0;

                // For IFAID 7 this targets "WM00007.<owner>.spGetImpoFileLogData".
                mSQL = "WM" + ifaidPad + "." + DBSettings.DBObjectOwner + ".spGetImpoFileLogData";
                mDSData = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);
                // Only the second result set is named, so the procedure must return at least two
                // tables; the first keeps its default name.
                mDSData.Tables[1].TableName = "IFAImportLogDetails";
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
            return mDSData;
        }
        /// <summary>
        /// Runs SPSMISIFAAUMRECONCILED for one adviser and distributor in that adviser's WM
        /// database, using the same key routing as the fact sheet. The tables are returned without
        /// renaming.
        /// </summary>
        public DataSet GETDISTRIBUTOR(int IFAID, int DISTID)
        {
            DataLib mDb = null;
            StringBuilder mSQLBuilder = new StringBuilder();
            string mSQL = string.Empty;
            string mDBKey = null;
            DataSet mDSData = null;

            IDbDataParameter[] mParam = null;

            try
            {
                mDBKey = GetIFADBKey(IFAID);
                if (mDBKey == null || mDBKey == "")
                {
                    mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    mDb = new DataLib(mDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }


                string ifaidPad = IFAID.ToString().PadLeft(5, '0');
                mParam = (new IDbDataParameter[2] {
                              new SqlParameter( "@IFAID", SqlDbType.Int),
                              new SqlParameter( "@DISTID", SqlDbType.Int)                              
                           });
                mParam[0].Value = IFAID;
                mParam[1].Value = DISTID;
                // The procedure name is built from the padded ID, so it must agree with the
                // database that the DB key connection can reach.
                mSQL = "WM" + ifaidPad + "." + DBSettings.DBObjectOwner + ".SPSMISIFAAUMRECONCILED";
                mDSData = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam);

                return mDSData;
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
        }

        /// <summary>
        /// Runs GetAssetClassWiseDataCount in the adviser's WM database with no parameters. The
        /// adviser is therefore identified only by the database name built from IFAID.
        /// </summary>
        public DataSet GetAssetClassWiseDataCount(int IFAID)
        {
            DataLib mDb = null;
            StringBuilder mSQLBuilder = new StringBuilder();
            string mSQL = string.Empty;
            string mDBKey = null;
            DataSet mDSData = null;
            try
            {
                mDBKey = GetIFADBKey(IFAID);
                if (mDBKey == null || mDBKey == "")
                    mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    mDb = new DataLib(mDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                string ifaidPad = IFAID.ToString().PadLeft(5, '0');
                mSQL = "WM" + ifaidPad + "." + DBSettings.DBObjectOwner + ".GetAssetClassWiseDataCount";
                // Uses the ExecuteDataset overload without parameters, because the procedure is
                // chosen per adviser through its database name.
                mDSData = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL);
                return mDSData;
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;

                }
            }
        }

        /// <summary>
        /// Looks up the connection key for one adviser on the default source and returns the DBKEY
        /// value from the first row. It returns null when no row comes back, and "" when that
        /// column holds DBNull; the callers treat both as a signal to use the default source.
        /// </summary>
        private string GetIFADBKey(int ifaid)
        {

            string mDBKey = null;
            DataLib mDb = null;
            DataTable mDBKeyTable = null;
            string mSQL = string.Empty;
            IDbDataParameter[] mParam = null;

            try
            {
                mDb = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                mParam = (new IDbDataParameter[1] {
                              new SqlParameter( "@IFAID", SqlDbType.Int)                            
                           });

                mParam[0].Value = ifaid;

                mSQL = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetIFADBKey";

                // Takes Tables[0] directly, so the procedure must return at least one result set
                // or this line throws.
                mDBKeyTable = mDb.ExecuteDataset(CommandType.StoredProcedure, mSQL, mParam).Tables[0];

                // Only the first row is read, and any further rows are ignored.
                if (mDBKeyTable.Rows.Count > 0)
                    mDBKey = Convert.ToString(mDBKeyTable.Rows[0]["DBKEY"]);
            }
            catch (SqlException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (mDb != null)
                {
                    mDb.Close();
                    mDb = null;
                }
            }
            return mDBKey;
        }
     }
}
