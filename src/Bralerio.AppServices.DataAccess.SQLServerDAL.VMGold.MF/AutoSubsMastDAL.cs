/*
 * Runs SQL Server stored procedures for automatic subscription, AUM reconciliation, SIP and
 * registrar-request workflows, and returns raw DataSets or runs non-query updates. Apart from
 * SaveMissMatchFoliList, which only calls other methods, each method opens its own DataLib from a
 * connection key and the ConfigFilePath app setting, runs its command, and closes the DataLib in
 * finally, so no DataLib outlives a call. Methods that take an IFA ID first call GetDBKey, which
 * asks the WMAdmin database for that IFA's connection key; when the answer is an empty string they
 * use DBSettings.DBSourceKey instead. Procedure names are either fixed to WMAdmin or built as "WM"
 * plus the IFA ID left-padded to five digits, followed in both cases by DBSettings.DBObjectOwner
 * and the procedure. SaveMissMatchFoliList chains two mismatch queries into one log insert per
 * folio row and swallows failures along the way.
 */
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    /// <summary>
    /// Implements IAutoSubsMastDAL and declares no fields. An instance holds no state, so calls on
    /// the same object cannot affect each other through it, and each call manages its own
    /// connection from start to finish.
    /// </summary>
    public class AutoSubsMastDAL : IAutoSubsMastDAL
    {
        /// <summary>
        /// Runs spGetAutoSubsIFAList in WMAdmin with no parameters on the default connection key
        /// and returns whatever DataSet ExecuteDataset produces. No IFA lookup is done, because the
        /// procedure name and the connection key are both fixed.
        /// </summary>
        public DataSet GetAutoSubsIFAListDeta()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                // DBSettings.DBSourceKey selects the connection, and the ConfigFilePath app
                // setting tells DataLib where its configuration lives. The same pair is used as
                // the fallback in every per-IFA method below.
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAutoSubsIFAList";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
                // Returning from inside try still runs the finally block, so the DataLib is closed
                // before the caller receives the DataSet. A DataSet is disconnected, so it stays
                // readable after the close.
                return ds;
            }
            catch (SqlException )
            {
                // Both catch clauses rethrow with a bare throw, which keeps the original stack
                // trace. The exception reaches the caller unchanged, after finally has closed the
                // DataLib. This pattern repeats in nearly every method below.
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                // The null check matters because the DataLib constructor or an earlier step can
                // throw before objDataLib is assigned. Without the check, finally would raise a
                // NullReferenceException that hides the real error.
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public DataSet GetAutoSubsRegiLoginDeta(string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                // GetDBKey opens and closes its own DataLib on the default source before this
                // method creates one, so each call here opens two connections in sequence. If the
                // lookup throws, for example because IFAID is not numeric, objDataLib is still
                // null and finally does nothing.
                MYDBKey = GetDBKey(IFAID);
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                // The string IFAID is the value of an Int parameter, so it must hold a whole
                // number such as "42". The conversion happens when the command runs, not when the
                // value is assigned.
                paramDb[0].Value = IFAID;
                // With CommandType.Text, the command text itself names @IFAID after the procedure.
                // The supplied SqlParameter of that name is bound to it, which is how the
                // procedure receives the ID.
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAutoSubsIFAList @IFAID";
                ds = objDataLib.ExecuteDataset(CommandType.Text, strsql, paramDb);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void SaveLog(string LogID, string Msg, string FileName, string ErrorMsg)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            try
            {
                // All four parameters are built before the DataLib exists, so a failure while
                // filling them leaves nothing to close.
                paramDb = new IDbDataParameter[4];
                paramDb[0] = new SqlParameter("@AutoSubsID", SqlDbType.VarChar);
                paramDb[0].Value = LogID;
                paramDb[1] = new SqlParameter("@Msg", SqlDbType.VarChar);
                paramDb[1].Value = Msg;
                paramDb[2] = new SqlParameter("@FileName", SqlDbType.VarChar);
                paramDb[2].Value = FileName;
                paramDb[3] = new SqlParameter("@ErrorMsg", SqlDbType.VarChar);
                paramDb[3].Value = ErrorMsg;
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spSaveAutoSubsLog ";

                // ExecuteNonQuery runs the procedure for its side effect only. Any affected-row
                // count it yields is not kept.
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);
                
            }
            catch (SqlException )
            {
                throw;
            }
            catch 
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateProcessStatus(string LogID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            try
            {
                paramDb = new IDbDataParameter[1];

                paramDb[0] = new SqlParameter("@AutoSubsID", SqlDbType.VarChar);
                paramDb[0].Value = LogID;
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateAutoImportSubsLog ";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);
                
                
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateMailProcessStatus(string LogID, string Msg)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            try
            {
                paramDb = new IDbDataParameter[2];

                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.VarChar);
                paramDb[0].Value = LogID;
                paramDb[1] = new SqlParameter("@Msg", SqlDbType.VarChar);
                paramDb[1].Value = Msg;
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateAutoAUMMailStatus ";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);


            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public bool CheckInUMUploadFileLog(string LogID, string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            bool flag = false;
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                paramDb = new IDbDataParameter[1];

                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.VarChar);
                paramDb[0].Value = LogID;
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spCheckInUMUploadFileLog ";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                // The ds null check covers a missing DataSet, but Tables[0] is read directly, so
                // the procedure must return at least one result set for the row count to be
                // checked.
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    flag = true;
                }
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
            // The flag is returned after finally has closed the DataLib. It keeps its initial
            // false unless the row check above set it.
            return flag;
        }
        /// <summary>
        /// Collects mismatched folios for one IFA and distributor and writes one log row per folio
        /// through SaveAutoMisMatcFoliRequtLog, first from GetMismatchedFolio and then from
        /// GetMismatchedWMFolioOnly. Every exception is swallowed at some level, so the method
        /// never throws. A caller cannot tell from it whether zero or all rows were logged.
        /// </summary>
        public void SaveMissMatchFoliList(int AutoAUMID, string IFAID, int registrarID, int distributorID)
        {
            try
            {
                // Round-trips the ID through int to normalise it. For example "00042" becomes
                // "42", so the later GetDBKey calls and the five-digit padding ("00042") both
                // start from the same value. A non-numeric ID throws here and is swallowed by the
                // outer catch, so nothing is logged.
                IFAID = Convert.ToInt32(IFAID).ToString();
                string filtCondition = "";
                // Maps registrarID to a RegiShorName equality filter string that is sent to the
                // paging procedure. IDs 1, 2, 3 and 6 each pick one short name. Any other ID, such
                // as 4 or 5, leaves filtCondition empty, and the empty string is still passed on.
                if (registrarID == 1)
                {
                    filtCondition = "RegiShorName=\'CAMS\'";
                }
                else if (registrarID == 2)
                {
                    filtCondition = "RegiShorName=\'KARVY\'";
                }
                else if (registrarID == 3)
                {
                    filtCondition = "RegiShorName=\'Franklin\'";
                }
                else if (registrarID == 6)
                {
                    filtCondition = "RegiShorName=\'Sundaram\'";
                }
                // The first pass uses GetMismatchedFolio, which sends @showWMFolisOnly = 0. The
                // second pass below differs only in that flag.
                DataSet ds = GetMismatchedFolio(IFAID, distributorID, filtCondition);
                DataTable dtmismatch = null;
                
                // Tables.Count > 0 does not guarantee the third table read next. If fewer than
                // three result sets come back, Tables[2] throws, the outer catch swallows it, and
                // the second pass is skipped as well, because it sits inside the same outer try.
                if (ds.Tables.Count > 0)
                {
                    dtmismatch = ds.Tables[2];
                    if (dtmismatch.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtmismatch.Rows)
                        {
                            // The per-row try means one bad row does not stop the loop. For
                            // example, a DBNull FoliID makes Convert.ToInt32 throw
                            // InvalidCastException, that row is skipped, and logging continues
                            // with the next row.
                            try
                            {
                                int foliID = Convert.ToInt32(dr["FoliID"]);
                                int FundID = Convert.ToInt32(dr["FundID"]);
                                // Convert.ToString turns a DBNull folio number or AMC short name
                                // into an empty string rather than throwing, so only the two
                                // integer columns can cause a row to be skipped.
                                string FoliNumb = Convert.ToString(dr["FoliNumb"]);
                                string AMCShorName = Convert.ToString(dr["AMCShorName"]);

                                // Each row costs a GetDBKey lookup plus an insert inside
                                // SaveAutoMisMatcFoliRequtLog, each with its own DataLib. For
                                // example, 3 rows mean 6 connections opened and closed. A
                                // distributorID of 0 makes every call a no-op after its lookup.
                                SaveAutoMisMatcFoliRequtLog(AutoAUMID, registrarID, Convert.ToInt32(IFAID), distributorID, foliID, FundID, FoliNumb, AMCShorName);
                            }
                            catch { }
                        }
                    }
                }
                // The second pass has its own try, so a failure in GetMismatchedWMFolioOnly or in
                // reading its Tables[2] cannot undo rows already logged by the first pass. The
                // outermost catch then swallows anything that escapes this level.
                try
                {
                    // This is the same call as the first pass but with @showWMFolisOnly = 1. Its
                    // rows go through the identical column reads and logging, so a folio present
                    // in both result sets is logged twice.
                    DataSet dsWMOnly = GetMismatchedWMFolioOnly(IFAID, distributorID, filtCondition);
                    DataTable dtmismatch1 = null;
                    if (dsWMOnly.Tables.Count > 0)
                    {
                        dtmismatch1 = dsWMOnly.Tables[2];
                        if (dtmismatch1.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtmismatch1.Rows)
                            {
                                try
                                {
                                    int foliID = Convert.ToInt32(dr["FoliID"]);
                                    int FundID = Convert.ToInt32(dr["FundID"]);
                                    string FoliNumb = Convert.ToString(dr["FoliNumb"]);
                                    string AMCShorName = Convert.ToString(dr["AMCShorName"]);
                                    SaveAutoMisMatcFoliRequtLog(AutoAUMID, registrarID, Convert.ToInt32(IFAID), distributorID, foliID, FundID, FoliNumb, AMCShorName);
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }
            }
            catch { }
        }
        /// <summary>
        /// Inserts one mismatched-folio row through spSaveAutoMisMatcFoliRequtLog in WMADMIN,
        /// sending all eight arguments as typed parameters. Nothing is written when distributorID
        /// is 0. The connection uses the IFA's key from GetDBKey, falling back to the default key.
        /// </summary>
        public void SaveAutoMisMatcFoliRequtLog(int AutoAUMID, int registrarID, int IFAID, int distributorID, int FoliID, int FundID, string FoliNumb, string AMCShorName)
        {
            DataLib objDataLib = null;
            string strsql = "";
            string strsql1 = string.Empty;
            IDbDataParameter[] paramDb = null;
            // The lookup runs in the variable initialiser, outside the try. A failure there
            // propagates straight to the caller, before any DataLib exists. The lookup also runs
            // even when distributorID turns out to be 0.
            string MYDBKey = GetDBKey(IFAID.ToString());
            string DBOwn = IFAID.ToString().PadLeft(5, '0');
          
            try
            {
                // A zero distributor ID skips the parameter build, the DataLib and the insert
                // entirely. The method then returns normally and leaves no trace of the skip.
                if (distributorID != 0)
                {
                    strsql = "WMADMIN." + DBSettings.DBObjectOwner + ".spSaveAutoMisMatcFoliRequtLog";
                    paramDb = new IDbDataParameter[8];
                    paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.Int);
                    paramDb[0].Value = AutoAUMID;
                    paramDb[1] = new SqlParameter("@registrarID", SqlDbType.Int);
                    paramDb[1].Value = registrarID;
                    paramDb[2] = new SqlParameter("@IFAID", SqlDbType.Int);
                    paramDb[2].Value = IFAID;
                    paramDb[3] = new SqlParameter("@distributorID", SqlDbType.Int);
                    paramDb[3].Value = distributorID;
                    paramDb[4] = new SqlParameter("@FoliID", SqlDbType.Int);
                    paramDb[4].Value = FoliID;
                    paramDb[5] = new SqlParameter("@FundID", SqlDbType.Int);
                    paramDb[5].Value = FundID;
                    paramDb[6] = new SqlParameter("@FoliNumb", SqlDbType.VarChar);
                    paramDb[6].Value = FoliNumb;
                    paramDb[7] = new SqlParameter("@AMCShorName", SqlDbType.VarChar);
                    paramDb[7].Value = AMCShorName;

                   
                    // The DataLib is created only inside the distributor check and after the
                    // parameters are ready, so the skipped case never opens a connection. When it
                    // is created, finally closes it.
                    if (MYDBKey != "")
                        objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                    else
                        objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                    objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);


                }
                
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                }
            }
        }
        public void UpdateAUMProcessStatus(string LogID, string Msg)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            try
            {
                paramDb = new IDbDataParameter[2];

                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.VarChar);
                paramDb[0].Value = LogID;
                paramDb[1] = new SqlParameter("@Msg", SqlDbType.VarChar);
                paramDb[1].Value = Msg;
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateAUMAutoImportSubsLog ";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);


            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateAUMReceFlag(string LogID, string Msg)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            try
            {
                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.Int);
                paramDb[0].Value = LogID;
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateAUMReceFlagUtili ";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);
                
               
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateWBR2ACount(string LogID, string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                paramDb = new IDbDataParameter[1];

                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.VarChar);
                paramDb[0].Value = LogID;
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                // The database name is "WM" plus the padded ID. For example, IFAID "7" gives
                // "WM00007.<owner>.spUpdateWBR2ACount". PadLeft never truncates, so "123456"
                // yields "WM123456", and an ID already padded, such as "00007", is left as it is.
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spUpdateWBR2ACount";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);
                

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateAUMAfterMismatchCount(string LogID, int Count)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            try
            {
                paramDb = new IDbDataParameter[2];
                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.Int);
                paramDb[0].Value = LogID;
                paramDb[1] = new SqlParameter("@AfterMisCoun", SqlDbType.Int);
                paramDb[1].Value = Count;
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spSaveAutoAUMAfterMisCount ";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);
                
                

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateSIPProcessStatus(string LogID, string Msg, int MissingSIPCount)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            try
            {
                paramDb = new IDbDataParameter[3];

                paramDb[0] = new SqlParameter("@AutoSIPID", SqlDbType.VarChar);
                paramDb[0].Value = LogID;
                paramDb[1] = new SqlParameter("@Msg", SqlDbType.VarChar);
                paramDb[1].Value = Msg;
                paramDb[2] = new SqlParameter("@MissingSIPCount", SqlDbType.Int);
                paramDb[2].Value = MissingSIPCount;
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateSIPAutoImportSubsLog ";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

             
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public DataSet GetRTASummaryDeta(DateTime DateOfRequest)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                paramDb = new IDbDataParameter[1];
                // SqlDbType.DateTime carries the full date and time of DateOfRequest. Any
                // filtering by day is left to the procedure.
                paramDb[0] = new SqlParameter("@DateOfRequest", SqlDbType.DateTime);
                paramDb[0].Value = DateOfRequest;
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetRTASummary @DateOfRequest";
                ds = objDataLib.ExecuteDataset(CommandType.Text, strsql, paramDb);
                return ds;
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
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Returns spGetRTADetail in WMAdmin for a request date, an RTA string and a flag, all as
        /// stored-procedure parameters on the default key.
        /// </summary>
        public DataSet GetRTASummaryDetailDeta(DateTime RequDate, string RTA, string Flag)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                paramDb = new IDbDataParameter[3];
                // SqlDbType.Date keeps only the calendar date, so any time-of-day part of RequDate
                // is dropped before it reaches the procedure.
                paramDb[0] = new SqlParameter("@RequDate", SqlDbType.Date);
                paramDb[0].Value = RequDate;
                paramDb[1] = new SqlParameter("@RTA", SqlDbType.VarChar);
                paramDb[1].Value = RTA;
                paramDb[2] = new SqlParameter("@Flag", SqlDbType.VarChar);
                paramDb[2].Value = Flag;
                
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetRTADetail";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs the parameterless spGetRMCmbDeta in WMAdmin on the default key and returns its
        /// DataSet unchanged.
        /// </summary>
        public DataSet GetRMCmbDeta()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetRMCmbDeta";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Returns spRMWiseIFADetails in WMAdmin for one RMName, passed as a VarChar on the default
        /// key. A null RMName is passed through to the parameter as it is.
        /// </summary>
        public DataSet GetRMWiseIFADetails(string RMName)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@RMName", SqlDbType.VarChar);
                paramDb[0].Value = RMName;
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spRMWiseIFADetails";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Returns spGetAutoAumTranFoliList from WMAdmin for one AUM log ID. The connection is
        /// picked through the IFA's key, while the procedure name stays fixed to WMAdmin.
        /// </summary>
        public DataSet GetAUMMismatchedFolio(string AutoAUMID, string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.Int);
                // AutoAUMID arrives as a string but is bound to an Int parameter, so it must parse
                // as a whole number when the command runs.
                paramDb[0].Value = AutoAUMID;
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAutoAumTranFoliList";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs the paging procedure spREAUMCompPaging in the IFA's own database with thirteen
        /// parameters, of which only filtCondition and DistID come from the caller.
        /// SaveMissMatchFoliList reads the third table of the returned DataSet.
        /// </summary>
        public DataSet GetMismatchedFolio(string IFAID, int DistID, string filtCondition)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                paramDb = new IDbDataParameter[13];
                paramDb[0] = new SqlParameter("@isFolioMisMatch", SqlDbType.Bit);
                paramDb[0].Value = true;

                // The paging and behaviour flags are hard-coded: page size 20, page 1, tolerance
                // 1, sort by AMCShorName with an empty sort order, @GetDataForDelete 0,
                // @ComparisonDateType 0, @reprocessData 1 and @isExport true. Changing any of them
                // changes what both mismatch passes of SaveMissMatchFoliList receive.
                paramDb[1] = new SqlParameter("@pageSize", SqlDbType.Int);
                paramDb[1].Value = 20;
                paramDb[2] = new SqlParameter("@currentPage", SqlDbType.Int);
                paramDb[2].Value = 1;
                paramDb[3] = new SqlParameter("@tolerance", SqlDbType.Int);
                paramDb[3].Value = 1;
                paramDb[4] = new SqlParameter("@filtCondition", SqlDbType.VarChar);
                paramDb[4].Value = filtCondition;
                paramDb[5] = new SqlParameter("@DistID", SqlDbType.Int);
                paramDb[5].Value = DistID;
                paramDb[6] = new SqlParameter("@sortColumn", SqlDbType.VarChar);
                paramDb[6].Value = "AMCShorName";
                paramDb[7] = new SqlParameter("@SortOrder", SqlDbType.VarChar);
                paramDb[7].Value = "";
                paramDb[8] = new SqlParameter("@GetDataForDelete", SqlDbType.SmallInt);
                paramDb[8].Value = 0;

                // @showWMFolisOnly = 0 is the single value that distinguishes this call from
                // GetMismatchedWMFolioOnly; the other twelve parameters are set identically in
                // both.
                paramDb[9] = new SqlParameter("@showWMFolisOnly", SqlDbType.Bit);
                paramDb[9].Value = 0;

                paramDb[10] = new SqlParameter("@ComparisonDateType", SqlDbType.SmallInt);
                paramDb[10].Value = 0;


                paramDb[11] = new SqlParameter("@reprocessData", SqlDbType.Bit);
                paramDb[11].Value = 1;
                paramDb[12] = new SqlParameter("@isExport", SqlDbType.Bit);
                paramDb[12].Value = true;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                // For IFAID "42" this builds "WM00042.<owner>.spREAUMCompPaging". The connection
                // key, meanwhile, comes from GetDBKey("42"), so the named database must be
                // reachable through that connection.
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spREAUMCompPaging";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public DataSet GetMismatchedWMFolioOnly(string IFAID, int DistID, string filtCondition)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                paramDb = new IDbDataParameter[13];
                paramDb[0] = new SqlParameter("@isFolioMisMatch", SqlDbType.Bit);
                paramDb[0].Value = true;

                paramDb[1] = new SqlParameter("@pageSize", SqlDbType.Int);
                paramDb[1].Value = 20;
                paramDb[2] = new SqlParameter("@currentPage", SqlDbType.Int);
                paramDb[2].Value = 1;
                paramDb[3] = new SqlParameter("@tolerance", SqlDbType.Int);
                paramDb[3].Value = 1;
                paramDb[4] = new SqlParameter("@filtCondition", SqlDbType.VarChar);
                paramDb[4].Value = filtCondition;
                paramDb[5] = new SqlParameter("@DistID", SqlDbType.Int);
                paramDb[5].Value = DistID;
                paramDb[6] = new SqlParameter("@sortColumn", SqlDbType.VarChar);
                paramDb[6].Value = "AMCShorName";
                paramDb[7] = new SqlParameter("@SortOrder", SqlDbType.VarChar);
                paramDb[7].Value = "";
                paramDb[8] = new SqlParameter("@GetDataForDelete", SqlDbType.SmallInt);
                paramDb[8].Value = 0;

                paramDb[9] = new SqlParameter("@showWMFolisOnly", SqlDbType.Bit);
                // Setting @showWMFolisOnly to 1 is what makes this the second pass in
                // SaveMissMatchFoliList. Any change to the shared parameters has to be made here
                // and in GetMismatchedFolio to keep the two passes aligned.
                paramDb[9].Value = 1;

                paramDb[10] = new SqlParameter("@ComparisonDateType", SqlDbType.SmallInt);
                paramDb[10].Value = 0;


                paramDb[11] = new SqlParameter("@reprocessData", SqlDbType.Bit);
                paramDb[11].Value = 1;
                paramDb[12] = new SqlParameter("@isExport", SqlDbType.Bit);
                paramDb[12].Value = true;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spREAUMCompPaging";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public DataSet GetLiveRTAMismatchCount(string IFAID, int DistID, string filtCondition)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');

                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@Distid", SqlDbType.Int);
                paramDb[0].Value = DistID;
                
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spGetLiveRTAMismatchCount";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }

        public DataSet GetIFADistLoginData(string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');

                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                paramDb[0].Value = IFAID;

                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spGetIFADistLoginData";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Like GetIFADistLoginData, but it calls spGetIFADistAUMLoginData and also sends DistID.
        /// Both string IDs are bound to Int parameters, so both must be numeric.
        /// </summary>
        public DataSet GetIFADistLoginDataAUM(string IFAID, string DistID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');

                paramDb = new IDbDataParameter[2];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                paramDb[0].Value = IFAID;
                paramDb[1] = new SqlParameter("@DistID", SqlDbType.Int);
                paramDb[1].Value = DistID;

                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spGetIFADistAUMLoginData";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Triggers ReProcessMissData for the IFA, then returns spGetLastAUMDate from the IFA's own
        /// database with no parameters. The two steps run on separate connections, each with its
        /// own GetDBKey lookup, so one call looks up the key twice.
        /// </summary>
        public DataSet GetLastAUMDate(string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                // ReProcessMissData swallows every exception, so the date query below runs whether
                // or not reprocessing succeeded. The caller cannot tell whether the returned date
                // reflects reprocessed data.
                ReProcessMissData(IFAID);
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spGetLastAUMDate";

                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);

                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs spSMISAUMMISMATCHUsage in the IFA's own database as a text command. The IFA ID
        /// string is appended directly after the procedure name as its argument. Every exception,
        /// whether SQL or otherwise, is caught and discarded, and finally still closes the DataLib,
        /// so the method never throws.
        /// </summary>
        public void ReProcessMissData(string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
               
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                // For IFAID "42" the command text becomes "WM00042.<owner>.spSMISAUMMISMATCHUsage
                // 42". The unpadded ID is the procedure argument, and the padded form appears only
                // in the database name.
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spSMISAUMMISMATCHUsage " + IFAID;
                objDataLib.ExecuteNonQuery(CommandType.Text, strsql);
               
                
             
            }
            catch (SqlException )
            {
            }
            catch
            {
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs the parameterless spGetAutoAUMList in WMAdmin on the default key and returns its
        /// DataSet.
        /// </summary>
        public DataSet GetAutoAUMDataList()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAutoAUMList";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs the parameterless spGetAUMMissMatcMailList in WMAdmin on the default key and
        /// returns its DataSet.
        /// </summary>
        public DataSet GetAutoAUMMailList()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            try
            {
              
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAUMMissMatcMailList";
               
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
               
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public DataSet GetAUMMailListAfter(string AutoID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
      
                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.Int);
                paramDb[0].Value = AutoID;

                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAUMMailListAfter";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs the parameterless spGetAutoAumTranList in WMAdmin on the default key and returns
        /// its DataSet.
        /// </summary>
        public DataSet GetAUMTranDataList()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {

                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAutoAumTranList";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs the parameterless spGetPendingAUMFileReceFlag in WMAdmin on the default key and
        /// returns its DataSet.
        /// </summary>
        public DataSet GetAUMPendingAUMFileReceFlag()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {

                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetPendingAUMFileReceFlag";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs the parameterless spGetAutoSIPist in WMAdmin on the default key. No parameter array
        /// is declared, so finally only closes the DataLib.
        /// </summary>
        public DataSet GetSIPDataList()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            
            DataSet ds = null;
            try
            {
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAutoSIPist";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    
                }
            }
        }
        /// <summary>
        /// Runs the parameterless spGetSMRMMailID in WMAdmin on the default key and returns its
        /// DataSet.
        /// </summary>
        public DataSet GetSMRMMailID()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            
            DataSet ds = null;
            try
            {
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetSMRMMailID";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;

                }
            }
        }
        /// <summary>
        /// Writes one reconciliation log row through spSaveAutoReconLog in the IFA's own database.
        /// FoliID and FundID arrive as strings but are bound to Int parameters, so both must be
        /// numeric; the folio number, registrar code and reference stay VarChar.
        /// </summary>
        public void SaveAutoReconLog(string IFAID, string FoliNumb,  string FoliID,  string FundID, string FundRegiCode, string RefeNumb)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                paramDb = new IDbDataParameter[5];
                paramDb[0] = new SqlParameter("@FoliNumb", SqlDbType.VarChar);
                paramDb[0].Value = FoliNumb;
                paramDb[1] = new SqlParameter("@FoliID", SqlDbType.Int);
                paramDb[1].Value = FoliID;
                paramDb[2] = new SqlParameter("@FundID", SqlDbType.Int);
                paramDb[2].Value = FundID;
                paramDb[3] = new SqlParameter("@FundRegiCode", SqlDbType.VarChar);
                paramDb[3].Value = FundRegiCode;
                paramDb[4] = new SqlParameter("@RefeNumb", SqlDbType.VarChar);

                paramDb[4].Value = RefeNumb;

                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spSaveAutoReconLog ";

                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void SaveAutoAUMReconLog(string AutoAUMID, string IFAID, string FoliNumb, string FoliID, string FundID, string FundRegiCode, string RefeNumb)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                paramDb = new IDbDataParameter[6];
                paramDb[0] = new SqlParameter("@FoliNumb", SqlDbType.VarChar);
                paramDb[0].Value = FoliNumb;
                paramDb[1] = new SqlParameter("@FoliID", SqlDbType.Int);
                paramDb[1].Value = FoliID;
                paramDb[2] = new SqlParameter("@FundID", SqlDbType.Int);
                paramDb[2].Value = FundID;
                paramDb[3] = new SqlParameter("@FundRegiCode", SqlDbType.VarChar);
                paramDb[3].Value = FundRegiCode;
                paramDb[4] = new SqlParameter("@RefeNumb", SqlDbType.VarChar);

                paramDb[4].Value = RefeNumb;
                paramDb[5] = new SqlParameter("@AutoAUMID", SqlDbType.Int);

                paramDb[5].Value = AutoAUMID;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spSaveAutoAUMReconLog ";

                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateWBR2ARef(string AutoAUMID, string IFAID, string FoliNumb, string RefeNumb)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');

                paramDb = new IDbDataParameter[3];
                paramDb[0] = new SqlParameter("@FoliNumb", SqlDbType.VarChar);
                paramDb[0].Value = FoliNumb;
                paramDb[1] = new SqlParameter("@RefeNumb", SqlDbType.VarChar);

                paramDb[1].Value = RefeNumb;
                paramDb[2] = new SqlParameter("@AutoAUMID", SqlDbType.Int);

                paramDb[2].Value = AutoAUMID;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spUpdateWBR2ARef";

                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void SaveAutoSIPLog(string AutoRefID, string IFAID, string FoliNumb, string FoliID, string FundID, string FundRegiCode, string RefeNumb)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                paramDb = new IDbDataParameter[6];
                paramDb[0] = new SqlParameter("@FoliNumb", SqlDbType.VarChar);
                paramDb[0].Value = FoliNumb;
                paramDb[1] = new SqlParameter("@FoliID", SqlDbType.Int);
                paramDb[1].Value = FoliID;
                paramDb[2] = new SqlParameter("@FundID", SqlDbType.Int);
                paramDb[2].Value = FundID;
                paramDb[3] = new SqlParameter("@FundRegiCode", SqlDbType.VarChar);
                paramDb[3].Value = FundRegiCode;
                paramDb[4] = new SqlParameter("@RefeNumb", SqlDbType.VarChar);

                paramDb[4].Value = RefeNumb;
                paramDb[5] = new SqlParameter("@AutoRefID", SqlDbType.Int);

                paramDb[5].Value = AutoRefID;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spSaveAutoSIPLog ";

                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs spAUMFreezeFolioDataGet in the IFA's own database through ExecuteNonQuery, so any
        /// rows it selects are discarded and only its side effects remain. DistID is a string bound
        /// to an Int parameter.
        /// </summary>
        public void FreezeAUM(string IFAID, string DistID, string filtCondition)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {

                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                
                paramDb = new IDbDataParameter[5];
                paramDb[0] = new SqlParameter("@DistID", SqlDbType.Int);
                paramDb[0].Value = DistID;
                paramDb[1] = new SqlParameter("@filtCondition", SqlDbType.VarChar);
                paramDb[1].Value = filtCondition;

                // The other three values are fixed: @ComparisonDateType 0, @UserID 0 and
                // @UnfreezeFolio false. Only DistID and filtCondition vary between calls.
                paramDb[2] = new SqlParameter("@ComparisonDateType", SqlDbType.Int);
                paramDb[2].Value = 0;
                paramDb[3] = new SqlParameter("@UserID", SqlDbType.Int);
                paramDb[3].Value = 0;
                paramDb[4] = new SqlParameter("@UnfreezeFolio", SqlDbType.Bit);
                paramDb[4].Value = false;


                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spAUMFreezeFolioDataGet ";
                
                 objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Resolves the connection key used by every per-IFA method. It runs spGetIFADBKey in
        /// WMAdmin on the default key and returns the first column of the first row as a string.
        /// When the result has no rows it returns "", which callers treat as a signal to use
        /// DBSettings.DBSourceKey.
        /// </summary>
        public string GetDBKey(string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                // Convert.ToInt32 normalises the ID before it is sent. "00042" becomes 42, a null
                // string becomes 0, and a non-numeric value such as "abc" throws FormatException,
                // which the catch rethrows to the caller.
                paramDb[0].Value = Convert.ToInt32(IFAID);
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetIFADBKey";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                // The ds and Tables[0] checks only guard the read. An empty first table leaves
                // MYDBKey as "" and falls through to the default-key path in the caller.
                if(ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    // ToString on a DBNull cell yields "", so a row holding a NULL key behaves
                    // exactly like no row: callers fall back to the default source.
                    MYDBKey = ds.Tables[0].Rows[0][0].ToString();
                }
                
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
            // The key is returned after finally has closed the lookup DataLib. Callers then open a
            // second DataLib with it.
            return MYDBKey;
        }

        public bool GetAllowWMAccess(string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                paramDb[0].Value = IFAID;
                
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spGetAllowWMAccess";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                
                // Only the presence of a row is tested. The row's contents are never read, so a
                // row holding a deny value would still produce true.
                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
            
        }
        /// <summary>
        /// Calls SpCreatAutoAUMImportSubscriptionLogDataManual with the IFA ID and a flag string.
        /// The connection is opened through the IFA's key, while the procedure is named in WMAdmin.
        /// </summary>
        public void SetAutoAUMRequest(string IFAID, string Flag)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
 IDbDataParameter[] paramDb = null;
           
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');

                paramDb = new IDbDataParameter[2];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                paramDb[0].Value = IFAID;
                paramDb[1] = new SqlParameter("@Flag", SqlDbType.VarChar);
                paramDb[1].Value = Flag;
                 
                 if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                 // The padded DBOwn does not appear in this name. The target is always WMAdmin,
                 // whichever IFA is passed.
                 strsql = "WMAdmin" + "." + DBSettings.DBObjectOwner + ".SpCreatAutoAUMImportSubscriptionLogDataManual";
                 objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }

        }
        public void SetAutoAUMRequest(string IFAID, string Flag, string DistID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;

            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');

                paramDb = new IDbDataParameter[3];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                paramDb[0].Value = IFAID;
                paramDb[1] = new SqlParameter("@Flag", SqlDbType.VarChar);
                paramDb[1].Value = Flag;
                paramDb[2] = new SqlParameter("@DistID", SqlDbType.VarChar);
                paramDb[2].Value = DistID;

                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strsql = "WMAdmin" + "." + DBSettings.DBObjectOwner + ".SpCreatAutoAUMImportSubscriptionLogDataManual";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }

        }
        /// <summary>
        /// Returns spGetSIPFolioList from the IFA's own database for an IFA, a distributor and a
        /// flag. IFAID and DistID are bound as Int and Flag as VarChar.
        /// </summary>
        public DataSet GetSIPFolioList(string IFAID, string DistID, string Flag)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');

                paramDb = new IDbDataParameter[3];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                paramDb[0].Value = IFAID;
                paramDb[1] = new SqlParameter("@DistID", SqlDbType.Int);
                paramDb[1].Value = DistID;
                paramDb[2] = new SqlParameter("@Flag", SqlDbType.VarChar);
                paramDb[2].Value = Flag;
                
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spGetSIPFolioList";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }

        /// <summary>
        /// Looks up an IFA's login details in WMAdmin by email and mobile number, both sent as
        /// VarChar on the default key. The result set is returned unfiltered, so the caller decides
        /// what zero rows or several rows mean.
        /// </summary>
        public DataSet GetIFALogiDetail(string EmailID, string MobiNumb)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
          
            try
            {

                paramDb = new IDbDataParameter[2];
                paramDb[0] = new SqlParameter("@EmailID", SqlDbType.VarChar);
                paramDb[0].Value = EmailID;
                paramDb[1] = new SqlParameter("@MobiNumb", SqlDbType.VarChar);
                paramDb[1].Value = MobiNumb;
                
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin" + "." + DBSettings.DBObjectOwner + ".spGetIFALogiDetail";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }

        public void ResetAutoAUMReconLogStatus(string IFAID, string AutoAUMID, string Remarks)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            string MYDBKey = "";
            try
            {
                 MYDBKey = GetDBKey(IFAID);
                
                paramDb = new IDbDataParameter[2];
                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.Int);
                paramDb[0].Value = AutoAUMID;
                paramDb[1] = new SqlParameter("@Remarks", SqlDbType.VarChar);
                paramDb[1].Value = Remarks;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spResetAutoAUMReconLogStatus ";

                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs a parameterless request-list procedure in WMAdmin on the default key and returns
        /// its DataSet. UpdateCAMSRequestData below writes back to the same family of procedures by
        /// log ID.
        /// </summary>
        public DataSet GetCAMSRequestData()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".sp_CAMSRequestGet";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
               
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Sends a log ID bound as Int, a reference number and remarks to the matching
        /// request-update procedure in WMAdmin. The IFA ID only selects the connection key.
        /// </summary>
        public void UpdateCAMSRequestData(string IFAID, string LogID, string referenceNo,string remarks)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
             string MYDBKey = "";
            try
            {
               
           
                MYDBKey = GetDBKey(IFAID);
  
                paramDb = new IDbDataParameter[3];
                paramDb[0] = new SqlParameter("@logid", SqlDbType.Int);
                paramDb[0].Value = LogID;
                paramDb[1] = new SqlParameter("@referenceNo", SqlDbType.VarChar);
                paramDb[1].Value = referenceNo;
                paramDb[2] = new SqlParameter("@Remarks", SqlDbType.VarChar);
                paramDb[2].Value = remarks;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".sp_CAMSRequestUpdate";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);
               
                // The explicit return inside try still passes through finally, so the DataLib is
                // closed before control leaves.
                return;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Has the same shape as GetCAMSRequestData, with a different parameterless request-list
        /// procedure in WMAdmin on the default key.
        /// </summary>
        public DataSet GetKARVYRequestData()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".sp_KARVYRequestGet";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);

                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateKARVYRequestData(string IFAID, string LogID, string referenceNo, string remarks)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);

                paramDb = new IDbDataParameter[3];
                paramDb[0] = new SqlParameter("@logid", SqlDbType.Int);
                paramDb[0].Value = LogID;
                paramDb[1] = new SqlParameter("@referenceNo", SqlDbType.VarChar);
                paramDb[1].Value = referenceNo;
                paramDb[2] = new SqlParameter("@Remarks", SqlDbType.VarChar);
                paramDb[2].Value = remarks;

                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".sp_KARVYRequestUpdate";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

                return;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }

        /// <summary>
        /// Logs a reconciliation error through spLogAutoAUMReconError in WMAdmin, choosing the
        /// connection by the IFA's key. It returns true once the procedure has run. Every failure
        /// is rethrown, so the method never returns false.
        /// </summary>
        public bool LogError(string IFAID, string AutoAUMID, string Remarks)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);

                paramDb = new IDbDataParameter[2];
                paramDb[0] = new SqlParameter("@AutoAUMID", SqlDbType.Int);
                paramDb[0].Value = AutoAUMID;
                paramDb[1] = new SqlParameter("@Remarks", SqlDbType.VarChar);
                paramDb[1].Value = Remarks;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spLogAutoAUMReconError ";

                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

                return true;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Runs the parameterless spWBR2AforImmediateRequestGet in WMAdmin on the default key and
        /// returns its DataSet.
        /// </summary>
        public DataSet GetWMBR2AforImmediateRequest()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            try
            {
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spWBR2AforImmediateRequestGet";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);

                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        public void UpdateWMBR2AforImmediateRequest(string IFAID, string WBR2ALogID, string RefeNumb, string Remarks)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);

                paramDb = new IDbDataParameter[3];
                paramDb[0] = new SqlParameter("@logid", SqlDbType.Int);
                paramDb[0].Value = WBR2ALogID;
                paramDb[1] = new SqlParameter("@referenceNo", SqlDbType.VarChar);
                paramDb[1].Value = RefeNumb;
                paramDb[2] = new SqlParameter("@Remarks", SqlDbType.VarChar);
                paramDb[2].Value = Remarks;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spWBR2AforImmediateRequestUpdate";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

                return;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Returns spGetTranFoliListforWBR2A from WMAdmin for one log ID bound as Int. The
        /// connection is chosen through the IFA's key, as in GetAUMMismatchedFolio.
        /// </summary>
        public DataSet GetTranFoliListforWBR2A(string WBR2AlogID, string IFAID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                
                paramDb = new IDbDataParameter[1];
                paramDb[0] = new SqlParameter("@WBR2AlogID", SqlDbType.Int);
                paramDb[0].Value = WBR2AlogID;
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetTranFoliListforWBR2A";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
            
        }
        /// <summary>
        /// Runs the parameterless spGetAutoSIPInceptionList in WMAdmin on the default key. As in
        /// GetSIPDataList, no parameter array is declared.
        /// </summary>
        public DataSet GetSIPInceptionDataList()
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;

            DataSet ds = null;
            try
            {
                objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetAutoSIPInceptionList";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;

                }
            }
        }
        public void UpdateAutoSIPInceptionList(string IFAID, string AutoSIPInceID, string Remarks)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);

                paramDb = new IDbDataParameter[2];
                paramDb[0] = new SqlParameter("@AutoSIPID", SqlDbType.Int);
                paramDb[0].Value = AutoSIPInceID;
                paramDb[1] = new SqlParameter("@Msg", SqlDbType.VarChar);
                paramDb[1].Value = Remarks;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateAutoSIPInceptionList";
                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

                return;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Has the same parameters and connection handling as GetSIPFolioList, but calls
        /// spGetSIPAMCListForInceptionRequest in the IFA's own database.
        /// </summary>
        public DataSet GetSIPAMCListForInceptionRequest(string IFAID, string DistID, string Flag)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');

                paramDb = new IDbDataParameter[3];
                paramDb[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                paramDb[0].Value = IFAID;
                paramDb[1] = new SqlParameter("@DistID", SqlDbType.Int);
                paramDb[1].Value = DistID;
                paramDb[2] = new SqlParameter("@Flag", SqlDbType.VarChar);
                paramDb[2].Value = Flag;

                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spGetSIPAMCListForInceptionRequest";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Writes an inception log row through spSaveAutoSIPInceptionLog in the IFA's own database.
        /// It sends the AMC short name as VarChar and RefeNumb bound as Int, so the reference must
        /// be numeric even though it arrives as a string.
        /// </summary>
        public void SaveAutoSIPInceptionLog(string IFAID, string AMC, string RefeNumb)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string DBOwn = "";
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID);
                DBOwn = IFAID.PadLeft(5, '0');
                paramDb = new IDbDataParameter[2];
                paramDb[0] = new SqlParameter("@AMCShorName", SqlDbType.VarChar);
                paramDb[0].Value = AMC;
                paramDb[1] = new SqlParameter("@RefeNumb", SqlDbType.Int);
                paramDb[1].Value = RefeNumb;
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                strsql = "WM" + DBOwn + "." + DBSettings.DBObjectOwner + ".spSaveAutoSIPInceptionLog ";

                objDataLib.ExecuteNonQuery(CommandType.StoredProcedure, strsql, paramDb);

            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
        /// <summary>
        /// Returns spGetWMFileImportStatus from WMAdmin for a reference number, an IFA and a
        /// registrar ID. The IFA ID is an int here, so it is turned into a string for GetDBKey,
        /// which converts it straight back. It is then sent as a typed Int parameter as well.
        /// </summary>
        public DataSet GetWMImportStatus(string ReferenceNo, int IFAID, int RegiID)
        {
            DataLib objDataLib = null;
            string strsql = string.Empty;
            IDbDataParameter[] paramDb = null;
            DataSet ds = null;
            string MYDBKey = "";
            try
            {
                MYDBKey = GetDBKey(IFAID.ToString());
                if (MYDBKey != "")
                    objDataLib = new DataLib(MYDBKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                else
                    objDataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);



                paramDb = new IDbDataParameter[3];
                paramDb[0] = new SqlParameter("@RefeNo", SqlDbType.VarChar);
                paramDb[0].Value = ReferenceNo;
                paramDb[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                paramDb[1].Value = IFAID;
                paramDb[2] = new SqlParameter("@RegiID", SqlDbType.Int);
                paramDb[2].Value = RegiID;
              
                strsql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetWMFileImportStatus";
                ds = objDataLib.ExecuteDataset(CommandType.StoredProcedure, strsql, paramDb);
                return ds;
            }
            catch (SqlException )
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objDataLib != null)
                {
                    objDataLib.Close();
                    objDataLib = null;
                    paramDb = null;
                }
            }
        }
    }
}
