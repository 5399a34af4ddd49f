/*
 * Reads lookup data for the MF data layer. Each public method opens its own DataLib from
 * DBSettings.DBSourceKey and the ConfigFilePath app setting, runs one stored procedure or text
 * query, and closes the DataLib in a finally block. Procedure names are three-part strings built
 * from a database prefix, DBSettings.DBObjectOwner and the procedure name, so each call names its
 * database explicitly. No state is kept between calls, so the methods can be called in any order.
 * Each method returns the first table of the result, and several of them return null instead of an
 * empty table when there are no rows.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    /// <summary>
    /// Class having all LookUp related methods.
    /// Methods returns datatables with the correspondig lookup values
    /// </summary>
    public class LookUpDAL : ILookUpDAL
    {
        /// <summary>
        /// List all Companies for LookUp
        /// </summary>
        /// <returns>Life or non-life Companies </returns>
        public DataTable GetCompanyList(bool isLife)
        {
            // dbLib is declared outside the try so the finally block can reach it; if the
            // constructor throws, dbLib stays null and the null check below skips Close.
            DataLib dbLib = null;
            string strQuery = string.Empty;
            try
            {
                DataTable companyDataTable = null;
                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                // isLife picks the procedure; for example, with an owner of "dbo", true gives
                // "WMAdmin.dbo.[spLifeCompaniesGet]" and false gives
                // "WMAdmin.dbo.[spNonLifeCompaniesGet]".
                if (isLife)
                {
                    strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".[spLifeCompaniesGet]";
                }
                else
                {
                    strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".[spNonLifeCompaniesGet]";
                }
                DataSet companyDataSet = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery);
                // Only the first result set is read; when it has no rows companyDataTable stays
                // null, so callers must test for null rather than for an empty table.
                if (companyDataSet.Tables[0].Rows.Count > 0)
                {
                    companyDataTable = companyDataSet.Tables[0];
                }
                return companyDataTable;
            }
            catch (SqlException)
            {
                // A plain throw keeps the original stack trace; neither catch changes the
                // exception, so SqlException and every other error reach the caller unchanged once
                // finally has run.
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on success and on error, so each call releases the DataLib it created; no
                // DataLib is shared between methods.
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

        /// <summary>
        /// List desired States
        /// </summary>
        /// <returns>the States from the state view ordered by Description </returns>

        public DataTable GetState()
        {
            DataLib dbLib = null;
            StringBuilder strQuery = new StringBuilder();
            try
            {
                DataTable dtState = null;
                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                // The alias renames StatID to StateID, so callers read the StateID column, not
                // StatID.
                strQuery.Append("SELECT StatID as StateID, Description as Description FROM ");
                // The database comes from DBSettings.SysDBName rather than a fixed prefix; the
                // text query takes no parameters and sorts rows by Description.
                strQuery.Append(DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".vwState ORDER BY Description");
                // Unlike the stored-procedure lookups, the table from GetDataTable is returned as
                // it is, with no conversion of an empty result to null.
                dtState = dbLib.GetDataTable(strQuery.ToString());
                return dtState;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

        /// <summary>
        /// Returns salutation rows from spSalutationGet, or null when the first result set is
        /// empty; it opens and closes its DataLib the same way GetCompanyList does.
        /// </summary>
        public DataTable GetSalutation()
        {
            DataLib dbLib = null;
            string strQuery = string.Empty;
            try
            {
                DataTable dtSalutation = null;
                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".[spSalutationGet]";
                DataSet dsSalutation = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery);
                if (dsSalutation.Tables[0].Rows.Count > 0)
                {
                    dtSalutation = dsSalutation.Tables[0];
                }
                return dtSalutation;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

        /// <summary>
        /// Same pattern for spForgPassQuestionGet: it returns the first result set, or null when
        /// that set has no rows.
        /// </summary>
        public DataTable GetSecuQuestions()
        {
            DataLib dbLib = null;
            string strQuery = string.Empty;
            try
            {
                DataTable dtSecuQues = null;
                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".[spForgPassQuestionGet]";
                DataSet dsSecuQues = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery);
                if (dsSecuQues.Tables[0].Rows.Count > 0)
                {
                    dtSecuQues = dsSecuQues.Tables[0];
                }
                return dtSecuQues;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }
        /// <summary>
        /// Same null-on-empty pattern, calling the procedure ServTaxRateGet under the WMAdmin
        /// prefix.
        /// </summary>
        public DataTable GetServTaxRate()
        {
            DataLib dbLib = null;
            string strQuery = string.Empty;
            try
            {
                DataTable dtServTaxRate = null;
                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".[ServTaxRateGet]";
                DataSet dsServTaxRate = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery);
                if (dsServTaxRate.Tables[0].Rows.Count > 0)
                {
                    dtServTaxRate = dsServTaxRate.Tables[0];
                }
                return dtServTaxRate;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

        /// <summary>
        /// Same null-on-empty pattern, calling spEmiBankMastGet under the WMAdmin prefix.
        /// </summary>
        public DataTable GetEmiBankMast()
        {
            DataLib dbLib = null;
            string strQuery = string.Empty;
            try
            {
                DataTable dtEmiBankMast = null;
                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".spEmiBankMastGet";
                DataSet dsEmiBankMast = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery);
                if (dsEmiBankMast.Tables[0].Rows.Count > 0)
                {
                    dtEmiBankMast = dsEmiBankMast.Tables[0];
                }
                return dtEmiBankMast;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

        public DataTable GetMailText(int id)
        {
            DataLib dbLib = null;
            string strQuery = string.Empty;
            IDbDataParameter[] workParam = null;
            DataTable dtMailText = null;
            try
            {
                workParam = new IDbDataParameter[1];
                //add Params
                workParam[0] = new SqlParameter("@reportID", SqlDbType.Int);
                workParam[0].Value = id;

                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                // This procedure is resolved under the VMGSYS database prefix, not WMAdmin like
                // the other lookups.
                strQuery = "VMGSYS."+ DBSettings.DBObjectOwner + ".spMailTextGet";
                dtMailText = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery, workParam).Tables[0];
                return dtMailText;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

        public DataTable GetLastLogiDeta(string DbName)
        {
            DataLib dbLib = null;
            string strQuery = string.Empty;
            IDbDataParameter[] workParam = null;
            DataTable dtLogiDeta = null;
            try
            {
                workParam = new IDbDataParameter[1];
                //add Params
                workParam[0] = new SqlParameter("@DbName", SqlDbType.VarChar);
                workParam[0].Value = DbName;

                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".spUserLastLogiGet";
                dtLogiDeta = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery, workParam).Tables[0];
                return dtLogiDeta;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

        /// <summary>
        /// Sends the three arguments as named parameters of spGETWCFAuthMast and returns the first
        /// result table as it is, with no null-on-empty check.
        /// </summary>
        public DataTable GETWCFAuthMast(int AppID, string AppUSERID, string AppPASSWORD)
        {
            DataLib dbLib = null;
            string strQuery = string.Empty;
            IDbDataParameter[] workParam = null;
            DataTable dtWCFAPI = null;
            try
            {
                // The array length must equal the number of parameters filled in below, because
                // any unfilled slot would be passed to ExecuteDataset as a null entry.
                workParam = new IDbDataParameter[3];
                //add Params
                workParam[0] = new SqlParameter("@AppID", SqlDbType.VarChar);
                workParam[0].Value = AppID;
                workParam[1] = new SqlParameter("@AppUSERID", SqlDbType.VarChar);
                workParam[1].Value = AppUSERID;
                workParam[2] = new SqlParameter("@AppPASSWORD", SqlDbType.VarChar);
                workParam[2].Value = AppPASSWORD;

                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".spGETWCFAuthMast";
                dtWCFAPI = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery, workParam).Tables[0];
                return dtWCFAPI;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

        public DataTable GetIFASupportDetails(int ifaid)
        {
            DataLib dbLib = null;
            string strQuery = string.Empty;
            IDbDataParameter[] workParam = null;
            DataTable dtSupDet = null;
            try
            {
                workParam = new IDbDataParameter[1];
                //add Params
                workParam[0] = new SqlParameter("@ifaid", SqlDbType.Int);
                workParam[0].Value = ifaid;

                dbLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strQuery = "WMAdmin." + DBSettings.DBObjectOwner + ".spGETSupportDetail";
                dtSupDet = dbLib.ExecuteDataset(CommandType.StoredProcedure, strQuery, workParam).Tables[0];
                return dtSupDet;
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
                if (dbLib != null)
                {
                    dbLib.Close();
                    dbLib = null;
                }
            }
        }

    }
}
