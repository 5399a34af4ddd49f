/*
 * Reads and writes distributor invoice, AMC and tax data through stored procedures, using a
 * DataLib connection that each method opens for itself and closes in its finally block. Lookups
 * that need no per-IFA data run against the WMAdmin database on the default source key. Methods
 * that take a DBName first turn it into an IFA ID, ask GetDBKey for that IFA's source key, and
 * fall back to the default key when none comes back. They then call the procedure by a three-part
 * name inside DBName. Each method catches errors only to rethrow them, so callers see the original
 * exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using System.Configuration;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using System.Data.SqlTypes;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    /// <summary>
    /// Holds no fields, so every call opens and closes its own DataLib and instances share no
    /// state.
    /// </summary>
    public class DistributorDAL : Bralerio.AppServices.DataAccess.IDAL.VMGold.MF.IDistributorDAL
    {
        #region IDistributorDAL Members

        /// <summary>
        /// Distributor Name &amp; Distributor ID value Binding For AMC Master
        /// Creation Date:  25/12/2014
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetAMCMastList()
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            DataTable DtMasterList = null;
            try
            {
                // The connection uses the default source key because the procedure is called in
                // WMAdmin, not in a per-IFA database.
                LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strFunction = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAMCMastList";
                // The command is sent as plain "Execute <name>" text with no arguments, and the
                // table comes back as DataLib builds it.
                DtMasterList = LibObj.GetDataTable("Execute " + strFunction);
                return DtMasterList;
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
                // Close runs on success and on failure; the null check covers a DataLib
                // constructor that throws before LibObj is assigned.
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                }
            }
           
        }

        /// <summary>
        /// Follows the same steps as GetAMCMastList but calls spGetAMCList in WMAdmin.
        /// </summary>
        public DataTable GetAMCList()
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            DataTable DtMasterList = null;
            try
            {
                LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strFunction = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAMCList";
                DtMasterList = LibObj.GetDataTable("Execute " + strFunction);
                return DtMasterList;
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                }
            }

        }
        #region "get AMC Master table"
        /// <summary>
        /// Reads AMC data from the IFA database named by DBName rather than from WMAdmin, so it
        /// needs a DBName of the form "WM" followed by digits.
        /// </summary>
        public DataTable GetAMCMastListForGST(string DBName)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            DataTable DtMasterList = null;
            string strDBKey = ""; 
            try
            {
                // Removes every "WM" and parses what is left, e.g. "WM1234" becomes 1234 and
                // "WM0042" becomes 42. A null DBName throws NullReferenceException, and a
                // remainder that is not an integer throws FormatException.
                int IFAID = Convert.ToInt32((DBName.Replace("WM", "")));
                // The parsed number is turned back into text, so leading zeros are dropped before
                // the lookup ("WM0042" is looked up as "42").
                strDBKey = GetDBKey(Convert.ToString(IFAID));
                // An empty or missing key means the IFA has no source key of its own, so the
                // default source key is used instead.
                if (strDBKey == null || strDBKey == "")
                {
                    LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    LibObj = new DataLib(strDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                // DBName is the first part of the three-part name, so the procedure runs in that
                // database on whichever connection was chosen above.
                strFunction = DBName + "." + DBSettings.DBObjectOwner + ".spGetAMCData";
                DtMasterList = LibObj.GetDataTable("Execute " + strFunction);
                return DtMasterList;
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                }
            }

        }
        #endregion

        /// <summary>
        /// Returns the rows from spGetServTax in WMAdmin for the given date text.
        /// </summary>
        public DataTable GetServTax(string mDate)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            DataTable DtMasterList = null;

            try
            {
                LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                // Single quotes are doubled and the value is wrapped in quotes, so mDate "O'1" is
                // sent as 'O''1'. A null mDate is sent as an empty string.
                strFunction = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetServTax '" + (mDate ?? "").Replace("'", "''") + "'";
                DtMasterList = LibObj.GetDataTable("Execute " + strFunction);
                return DtMasterList;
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                }
            }

        }


        /// <summary>
        /// Lists invoices from the per-IFA database; the key lookup and fallback match
        /// GetAMCMastListForGST.
        /// </summary>
        public DataTable GetDistributorInvoices(string DBName)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            DataTable DtMasterList = null;
            string strDBKey = ""; 

            try
            {
                int IFAID = Convert.ToInt32((DBName.Replace("WM", "")));
                strDBKey = GetDBKey(Convert.ToString(IFAID));
                if (strDBKey == null || strDBKey == "")
                {
                    LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    LibObj = new DataLib(strDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                strFunction = DBName + "." + DBSettings.DBObjectOwner + ".spGetDistributorInvoices";
                DtMasterList = LibObj.GetDataTable("Execute " + strFunction);
                return DtMasterList;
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                }
            }
        }


        /// <summary>
        /// Fetches one invoice log from the per-IFA database, passing invoLogID as a quoted text
        /// argument.
        /// </summary>
        public DataTable GetDistributorInvoByInvoLogID(string invoLogID, string DBName)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            DataTable DtMasterList = null;
            string strDBKey = ""; 
            try
            {
                int IFAID = Convert.ToInt32((DBName.Replace("WM", "")));
                strDBKey = GetDBKey(Convert.ToString(IFAID));
                if (strDBKey == null || strDBKey == "")
                {
                    LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    LibObj = new DataLib(strDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                // The quote doubling and null-to-empty handling are the same as in GetServTax,
                // e.g. an ID of 5 is sent as '5'.
                strFunction = DBName + "." + DBSettings.DBObjectOwner + ".spGetDistributorInvoByInvoLogID '" + (invoLogID ?? "").Replace("'", "''") + "'";
                DtMasterList = LibObj.GetDataTable("Execute " + strFunction);
                return DtMasterList;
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                }
            }
        }


        /// <summary>
        /// Writes one invoice log row into WMAdmin and returns nothing, unlike
        /// SaveMFServiceTaxInvoiceLog, which writes into a per-IFA database and returns a DataSet.
        /// </summary>
        public void SaveIFAServiceTaxInvoiceLog(DataTable dtInfo)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet dsResult = null;
            try
            {
                // The array has exactly 20 slots, and each one below is filled. A new parameter
                // needs a larger array and a matching parameter in the procedure.
                parameters = new IDbDataParameter[20];
                parameters[0] = new SqlParameter("@InvoNumb", SqlDbType.VarChar);
                // Only row 0 of dtInfo is read. An empty table throws IndexOutOfRangeException,
                // and a missing column throws ArgumentException. Convert.ToString turns a DBNull
                // cell into an empty string, so every value reaches the procedure as varchar text.
                parameters[0].Value = Convert.ToString(dtInfo.Rows[0]["InvoNumb"]);
                parameters[1] = new SqlParameter("@InvoDate", SqlDbType.VarChar);
                parameters[1].Value = Convert.ToString(dtInfo.Rows[0]["InvoDate"]);
                parameters[2] = new SqlParameter("@ARNCode", SqlDbType.VarChar);
                parameters[2].Value = Convert.ToString(dtInfo.Rows[0]["ARNCode"]);
                parameters[3] = new SqlParameter("@MFAdd", SqlDbType.VarChar);
                parameters[3].Value = Convert.ToString(dtInfo.Rows[0]["MFAdd"]);
                parameters[4] = new SqlParameter("@MFEmaiID", SqlDbType.VarChar);
                parameters[4].Value = Convert.ToString(dtInfo.Rows[0]["MFEmaiID"]);
                parameters[5] = new SqlParameter("@RegiNumb", SqlDbType.VarChar);
                parameters[5].Value = Convert.ToString(dtInfo.Rows[0]["RegiNumb"]);
                parameters[6] = new SqlParameter("@AMCName", SqlDbType.VarChar);
                parameters[6].Value = Convert.ToString(dtInfo.Rows[0]["AMCName"]);
                parameters[7] = new SqlParameter("@AMCAdd", SqlDbType.VarChar);
                parameters[7].Value = Convert.ToString(dtInfo.Rows[0]["AMCAdd"]);
                parameters[8] = new SqlParameter("@InvoMonthYear", SqlDbType.VarChar);
                parameters[8].Value = Convert.ToString(dtInfo.Rows[0]["InvoMonthYear"]);
                parameters[9] = new SqlParameter("@IsBrokarage", SqlDbType.VarChar);
                parameters[9].Value = Convert.ToString(dtInfo.Rows[0]["IsBrokarage"]);
                parameters[10] = new SqlParameter("@DistComm", SqlDbType.VarChar);
                parameters[10].Value = Convert.ToString(dtInfo.Rows[0]["DistComm"]);
                parameters[11] = new SqlParameter("@NetBrokAmt", SqlDbType.VarChar);
                parameters[11].Value = Convert.ToString(dtInfo.Rows[0]["NetBrokAmt"]);
                parameters[12] = new SqlParameter("@ServiceTax", SqlDbType.VarChar);
                parameters[12].Value = Convert.ToString(dtInfo.Rows[0]["ServiceTax"]);
                parameters[13] = new SqlParameter("@Total", SqlDbType.VarChar);
                parameters[13].Value = Convert.ToString(dtInfo.Rows[0]["Total"]);
                parameters[14] = new SqlParameter("@MFName", SqlDbType.VarChar);
                parameters[14].Value = Convert.ToString(dtInfo.Rows[0]["MFName"]);
                parameters[15] = new SqlParameter("@MFMobile", SqlDbType.VarChar);
                parameters[15].Value = Convert.ToString(dtInfo.Rows[0]["MFMobile"]);
                parameters[16] = new SqlParameter("@PanNo", SqlDbType.VarChar);
                parameters[16].Value = Convert.ToString(dtInfo.Rows[0]["PanNo"]);

                parameters[17] = new SqlParameter("@CGST", SqlDbType.VarChar);
                parameters[17].Value = Convert.ToString(dtInfo.Rows[0]["CGST"]);
                parameters[18] = new SqlParameter("@SGST", SqlDbType.VarChar);
                parameters[18].Value = Convert.ToString(dtInfo.Rows[0]["SGST"]);
                parameters[19] = new SqlParameter("@IGST", SqlDbType.VarChar);
                parameters[19].Value = Convert.ToString(dtInfo.Rows[0]["IGST"]);

                LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                // The procedure name is resolved in WMAdmin with the configured owner.
                strFunction = "WMAdmin." + DBSettings.DBObjectOwner + ".spSaveIFAServiceTaxInvoiceLog";
                LibObj.ExecuteNonQuery(CommandType.StoredProcedure, strFunction, parameters);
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                    parameters = null;
                }
            }
        }

        /// <summary>
        /// Builds 29 varchar parameters from row 0 of dtInfo and runs spSaveIFAServiceTaxInvoiceLog
        /// inside the IFA database named by DBName. It returns the DataSet that the procedure
        /// produces.
        /// </summary>
        public DataSet SaveMFServiceTaxInvoiceLog(DataTable dtInfo, string DBName)
        {
            DataSet dsResult = null;
            DataLib LibObj = null;
            string strFunction = string.Empty;
            IDbDataParameter[] parameters = null;
            string strDBKey = ""; 
            try
            {
                dsResult = new DataSet();
                // Holds 29 slots: the 20 fields that SaveIFAServiceTaxInvoiceLog sends, shifted up
                // one to make room for @InvoLogID at index 0, plus nine AMC and GST fields from
                // index 21 on.
                parameters = new IDbDataParameter[29];
                parameters[0] = new SqlParameter("@InvoLogID", SqlDbType.VarChar);
                // Row 0 must hold every column named below. Null cells go through as empty
                // strings, as in SaveIFAServiceTaxInvoiceLog.
                parameters[0].Value = Convert.ToString(dtInfo.Rows[0]["InvoLogID"]);
                parameters[1] = new SqlParameter("@InvoNumb", SqlDbType.VarChar);
                parameters[1].Value = Convert.ToString(dtInfo.Rows[0]["InvoNumb"]);
                parameters[2] = new SqlParameter("@InvoDate", SqlDbType.VarChar);
                parameters[2].Value = Convert.ToString(dtInfo.Rows[0]["InvoDate"]);
                parameters[3] = new SqlParameter("@ARNCode", SqlDbType.VarChar);
                parameters[3].Value = Convert.ToString(dtInfo.Rows[0]["ARNCode"]);
                parameters[4] = new SqlParameter("@MFAdd", SqlDbType.VarChar);
                parameters[4].Value = Convert.ToString(dtInfo.Rows[0]["MFAdd"]);
                parameters[5] = new SqlParameter("@MFEmaiID", SqlDbType.VarChar);
                parameters[5].Value = Convert.ToString(dtInfo.Rows[0]["MFEmaiID"]);
                parameters[6] = new SqlParameter("@RegiNumb", SqlDbType.VarChar);
                parameters[6].Value = Convert.ToString(dtInfo.Rows[0]["RegiNumb"]);
                parameters[7] = new SqlParameter("@AMCName", SqlDbType.VarChar);
                parameters[7].Value = Convert.ToString(dtInfo.Rows[0]["AMCName"]);
                parameters[8] = new SqlParameter("@AMCAdd", SqlDbType.VarChar);
                parameters[8].Value = Convert.ToString(dtInfo.Rows[0]["AMCAdd"]);
                parameters[9] = new SqlParameter("@InvoMonthYear", SqlDbType.VarChar);
                parameters[9].Value = Convert.ToString(dtInfo.Rows[0]["InvoMonthYear"]);
                parameters[10] = new SqlParameter("@IsBrokarage", SqlDbType.VarChar);
                parameters[10].Value = Convert.ToString(dtInfo.Rows[0]["IsBrokarage"]);
                parameters[11] = new SqlParameter("@DistComm", SqlDbType.VarChar);
                parameters[11].Value = Convert.ToString(dtInfo.Rows[0]["DistComm"]);
                parameters[12] = new SqlParameter("@NetBrokAmt", SqlDbType.VarChar);
                parameters[12].Value = Convert.ToString(dtInfo.Rows[0]["NetBrokAmt"]);
                parameters[13] = new SqlParameter("@ServiceTax", SqlDbType.VarChar);
                parameters[13].Value = Convert.ToString(dtInfo.Rows[0]["ServiceTax"]);
                parameters[14] = new SqlParameter("@Total", SqlDbType.VarChar);
                parameters[14].Value = Convert.ToString(dtInfo.Rows[0]["Total"]);
                parameters[15] = new SqlParameter("@MFName", SqlDbType.VarChar);
                parameters[15].Value = Convert.ToString(dtInfo.Rows[0]["MFName"]);
                parameters[16] = new SqlParameter("@MFMobile", SqlDbType.VarChar);
                parameters[16].Value = Convert.ToString(dtInfo.Rows[0]["MFMobile"]);
                parameters[17] = new SqlParameter("@PanNo", SqlDbType.VarChar);
                parameters[17].Value = Convert.ToString(dtInfo.Rows[0]["PanNo"]);
                parameters[18] = new SqlParameter("@CGST", SqlDbType.VarChar);
                parameters[18].Value = Convert.ToString(dtInfo.Rows[0]["CGST"]);
                parameters[19] = new SqlParameter("@SGST", SqlDbType.VarChar);
                parameters[19].Value = Convert.ToString(dtInfo.Rows[0]["SGST"]);
                parameters[20] = new SqlParameter("@IGST", SqlDbType.VarChar);
                parameters[20].Value = Convert.ToString(dtInfo.Rows[0]["IGST"]);
                parameters[21] = new SqlParameter("@AMCState", SqlDbType.VarChar);
                parameters[21].Value = Convert.ToString(dtInfo.Rows[0]["AMCState"]);
                parameters[22] = new SqlParameter("@OthrAMCName", SqlDbType.VarChar);
                parameters[22].Value = Convert.ToString(dtInfo.Rows[0]["OthrAMCName"]);
                parameters[23] = new SqlParameter("@AMCGSTRegiNo", SqlDbType.VarChar);
                parameters[23].Value = Convert.ToString(dtInfo.Rows[0]["AMCGSTRegiNo"]);
                parameters[24] = new SqlParameter("@SACCode", SqlDbType.VarChar);
                parameters[24].Value = Convert.ToString(dtInfo.Rows[0]["SACCode"]);
                parameters[25] = new SqlParameter("@AMCPAN", SqlDbType.VarChar);
                parameters[25].Value = Convert.ToString(dtInfo.Rows[0]["AMCPAN"]);
                parameters[26] = new SqlParameter("@AMCGSTDetaID", SqlDbType.VarChar);
                parameters[26].Value = Convert.ToString(dtInfo.Rows[0]["AMCGSTDetaID"]);
                parameters[27] = new SqlParameter("@GSTApplicable", SqlDbType.VarChar);
                parameters[27].Value = Convert.ToString(dtInfo.Rows[0]["GSTApplicable"]);

                parameters[28] = new SqlParameter("@DistCommText", SqlDbType.VarChar);
                parameters[28].Value = Convert.ToString(dtInfo.Rows[0]["DistCommText"]);

                // The parameters are built before DBName is parsed, so a bad row fails before any
                // database work, and a bad DBName fails before a connection opens.
                int IFAID = Convert.ToInt32((DBName.Replace("WM", "")));
                strDBKey = GetDBKey(Convert.ToString(IFAID));
                if (strDBKey == null || strDBKey == "")
                {
                    LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    LibObj = new DataLib(strDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                // This is the same procedure name that SaveIFAServiceTaxInvoiceLog calls, but here
                // it is resolved in the IFA database, not in WMAdmin.
                strFunction = DBName + "." + DBSettings.DBObjectOwner + ".spSaveIFAServiceTaxInvoiceLog";
                // ExecuteDataset replaces the empty DataSet made at the start, so the caller gets
                // whatever tables the procedure returns.
                dsResult = LibObj.ExecuteDataset(CommandType.StoredProcedure, strFunction, parameters);
                return dsResult;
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                    parameters = null;
                }
            }
        }


        /// <summary>
        /// Deletes invoice log STInvoLogID from the per-IFA database, using the same key lookup and
        /// fallback as the other DBName methods.
        /// </summary>
        public void DeleteDistributorInvoices(int STInvoLogID,string DBName)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            IDbDataParameter[] parameters = null;
            string strDBKey = ""; 

            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@STInvoLogID", SqlDbType.Int);
                // The parameter is declared Int but given the number's decimal text, e.g. 17
                // becomes "17", which SqlParameter converts back to an integer when it sends the
                // value.
                parameters[0].Value = Convert.ToString(STInvoLogID);

                int IFAID = Convert.ToInt32((DBName.Replace("WM", "")));
                strDBKey = GetDBKey(Convert.ToString(IFAID));
                if (strDBKey == null || strDBKey == "")
                {
                    LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    LibObj = new DataLib(strDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                // Runs as a stored procedure call with no result read, so the caller cannot see
                // how many rows were removed.
                strFunction = DBName + "." + DBSettings.DBObjectOwner + ".spDeleteDistributorInvoices";
                LibObj.ExecuteNonQuery(CommandType.StoredProcedure, strFunction, parameters);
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                    parameters = null;
                }
            }

        }

        /// <summary>
        /// Creation Date:  06/07/2019
        /// </summary>
        /// <param name="IFAID"></param>
        /// <returns></returns>
        public string GetDBKey(string IFAID)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet dsResult = null;
            string strDBKey = "";

            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                // The text IFA ID is parsed back to an int for the Int parameter. A value that is
                // not numeric throws FormatException before any connection opens.
                parameters[0].Value = Convert.ToInt32(IFAID);

                // The key itself is always looked up on the default source key in WMAdmin, because
                // it selects the connection for every per-IFA call.
                LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strFunction = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetIFADBKey";
                dsResult = LibObj.ExecuteDataset(CommandType.StoredProcedure, strFunction, parameters);
                // The check reads Tables[0], so the procedure must return at least one result set.
                // An empty first table leaves the key as "".
                if (dsResult != null && dsResult.Tables[0] != null && dsResult.Tables[0].Rows.Count > 0)
                {
                    // Only the first column of the first row is used. A DBNull cell becomes "",
                    // which callers treat the same as no key.
                    strDBKey = dsResult.Tables[0].Rows[0][0].ToString();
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
                if (LibObj != null)
                {
                    LibObj.Close();
                    LibObj = null;
                    parameters = null;
                }
            }
            // Returns "" when no row matched, and callers then fall back to
            // DBSettings.DBSourceKey.
            return strDBKey;
        }

        #endregion



    }
}
