/*
 * Reads and writes customer master, subscription, order, invoice, promotion, OTP and GST records
 * by calling stored procedures through DataLib. Each database method builds its own DataLib from
 * DBSettings.DBSourceKey and the ConfigFilePath app setting and closes it in its finally block, so
 * no connection is shared between methods. The multi-step saves run several procedure calls under
 * one transaction: the id returned by the header call becomes the key of every detail call that
 * follows. Some of these saves also fill a session temp table before calling a procedure on the
 * same connection. DataSet inputs are read by fixed table indexes. The instance keeps only the log
 * path fields, written by WMcreateLog, and the dbkey field, written by UpadUserMast.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.DataAccess;
using System.Configuration;
using Bralerio.Shared;
using Bralerio.Shared.VMGold;
using System.IO;
using System.Globalization;

#endregion
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
	/// <summary>
	/// The methods are internal, so only code in the same assembly calls them. The only
	/// per-instance state is the log path fields and dbkey. Each call to WMcreateLog or
	/// UpadUserMast overwrites these fields on the instance it runs on.
	/// </summary>
	public class IFAMastMaster
	{
        /// <summary>
        /// This method saves the OrderMast and OrderDeta
        /// </summary>
        /// <returns></returns>
       
        internal int OrderDetailSave(DataSet detailData)
        {
            #region VARIABLE DECLARATIONS

            // OrderDetailSave writes one order header from detailData.Tables[6] row 0 and then one
            // order detail per row of detailData.Tables[5], all under a single transaction. The
            // DataSet must therefore contain at least seven tables. The method returns the value
            // of the last ExecuteNonQuery it ran.
            DataLib dataLib = null;
            string sql = string.Empty;
            int recordsAffected = 0;
            int result = 0;
            bool isBusinessException = false;
            IDbDataParameter[] parameters = null;
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            int orderMastID = 0;
            int primaryKey = 0;
            DataTable OrderMast;
            Security security = new Security();
                     #endregion


            try
            {
                // The source key and the config path are read again on every call. A change to the
                // ConfigFilePath setting takes effect on the next call without rebuilding this
                // object.
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                //begin the transaction
                connection = dataLib.GetConnection();
                // The transaction is begun on the connection that GetConnection returns, and it is
                // passed to every ExecuteNonQuery below. The header and all detail rows therefore
                // commit together, or they roll back together in the catch blocks.
                transaction = connection.BeginTransaction();
                // The header and details are written only when table 6 has at least one row. With
                // zero rows nothing is executed and result stays 0, but the empty transaction is
                // still committed and 0 is returned.
                if (detailData.Tables[6].Rows.Count > 0 && detailData.Tables[6] != null)
                {                   
                    //Save OrderMast
                    //create parameters
                    parameters = null;
                    // The twelve parameters are positional in the array, but they bind by name.
                    // Each name must match a parameter of spOrdeMastSave.
                    parameters = new IDbDataParameter[12];
                    parameters[0] = new SqlParameter("@ID", SqlDbType.Int);
                    // @ID is sent as 0 and marked InputOutput, so the procedure can hand back the
                    // key of the header row it wrote. That key is read from parameters[0] right
                    // after the call.
                    parameters[0].Direction = ParameterDirection.InputOutput;
                    parameters[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                    parameters[2] = new SqlParameter("@PlanID", SqlDbType.Int);
                    parameters[3] = new SqlParameter("@PlanRateID", SqlDbType.Int);
                    parameters[4] = new SqlParameter("@SalesID", SqlDbType.Int);               
                    parameters[5] = new SqlParameter("@OrdeNo", SqlDbType.Int);
                    parameters[6] = new SqlParameter("@OrdeAmount", SqlDbType.Int);
                    parameters[7] = new SqlParameter("@TotaDiscount", SqlDbType.Int);
                    parameters[8] = new SqlParameter("@ServTax", SqlDbType.Int);
                    parameters[9] = new SqlParameter("@Status", SqlDbType.Int);
                    parameters[10] = new SqlParameter("@TrackID", SqlDbType.VarChar);
                    parameters[11] = new SqlParameter("@IFAPromID", SqlDbType.Int);
                    //insert parameter values
                    parameters[0].Value = 0;
                    // Every header value goes through Convert.ToInt32, except TrackID, which goes
                    // through Convert.ToString. A DBNull or non-numeric cell throws here, which
                    // lands in the catch and rolls the transaction back before anything is
                    // committed.
                    parameters[1].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["IFAID"]);
                    parameters[2].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["PlanID"]);
                    parameters[3].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["PlanRateID"]);
                    parameters[4].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["SalesID"]);
                    parameters[5].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["OrdeNo"]);
                    parameters[6].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["OrdeAmount"]);
                    parameters[7].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["TotaDiscount"]);
                    parameters[8].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["ServTax"]);
                    parameters[9].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["Status"]);
                    parameters[10].Value = Convert.ToString(detailData.Tables[6].Rows[0]["TrackID"]);
                    parameters[11].Value = Convert.ToInt32(detailData.Tables[6].Rows[0]["IFAPromID"]);
                    // The name has three parts: the WMAdmin database, the owner from
                    // DBSettings.DBObjectOwner, and the procedure. A different owner setting
                    // changes the schema the call resolves to.
                    sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spOrdeMastSave";
                    //execute the update script
                    result = dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);
                    // orderMastID is taken from the output value of @ID. Every detail row sends it
                    // as @OrdeMastID, so the header call must run before the loop.
                    orderMastID = Convert.ToInt32(parameters[0].Value);
                    // The loop runs once per row of table 5. With no rows only the header is saved
                    // and result keeps the header call's value.
                    for (int i = 0; i < detailData.Tables[5].Rows.Count; i++)
                    {
                        //Save OrderDeta
                        //create parameters
                        parameters = null;
                        // A fresh array of nine parameters is built for each row. A SqlParameter
                        // should not be reused across commands once attached, so the array is not
                        // kept between iterations.
                        parameters = new IDbDataParameter[9];
                        parameters[0] = new SqlParameter("@OrdeMastID", SqlDbType.Int);
                        parameters[1] = new SqlParameter("@addonid", SqlDbType.Int);
                        parameters[2] = new SqlParameter("@Amount", SqlDbType.Int);
                        parameters[3] = new SqlParameter("@PromCode", SqlDbType.VarChar);
                        parameters[4] = new SqlParameter("@Discount", SqlDbType.Int);
                        parameters[5] = new SqlParameter("@LoginCount", SqlDbType.Int);
                        parameters[6] = new SqlParameter("@OthrAdju", SqlDbType.Int);
                        parameters[7] = new SqlParameter("@NetAmount", SqlDbType.Int);
                        parameters[8] = new SqlParameter("@AdjufromIvoID", SqlDbType.Int);
                        //insert parameter values
                        parameters[0].Value = orderMastID;
                        // Columns 2, 3 and 4 of table 5 are read by ordinal, while the later
                        // columns are read by name. Reordering the columns of the source table
                        // would shift addonid, Amount and PromCode without any error.
                        parameters[1].Value = Convert.ToInt32(detailData.Tables[5].Rows[i][2]);
                        parameters[2].Value = Convert.ToInt32(detailData.Tables[5].Rows[i][3]);
                        parameters[3].Value = Convert.ToString(detailData.Tables[5].Rows[i][4]);
                        // Convert.ToString turns DBNull into an empty string, so a DBNull cell and
                        // an empty-string cell both become DBNull.Value for @Discount. Any other
                        // text must parse as Int32, or the call throws and rolls back.
                        if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[5].Rows[i][5])))
                        { parameters[4].Value = DBNull.Value; }
                        else
                            parameters[4].Value = Convert.ToInt32(detailData.Tables[5].Rows[i][5]);
                        // The same null rule applies to column 5, @LoginCount. For example, a cell
                        // holding "3" is sent as 3, while an empty cell is sent as SQL NULL.
                        if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[5].Rows[i][6])))
                        { parameters[5].Value = DBNull.Value; }
                        else
                            parameters[5].Value = Convert.ToInt32(detailData.Tables[5].Rows[i][6]);
                       
                        // OthrAdju, NetAmount and AdjufromIvoID are optional by the same rule, so
                        // a detail row may omit any of them.
                        if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[5].Rows[i]["OthrAdju"])))
                        { parameters[6].Value = DBNull.Value; }
                        else
                            parameters[6].Value = Convert.ToInt32(detailData.Tables[5].Rows[i]["OthrAdju"]);
                        if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[5].Rows[i]["NetAmount"])))
                        { parameters[7].Value = DBNull.Value; }
                        else
                            parameters[7].Value = Convert.ToInt32(detailData.Tables[5].Rows[i]["NetAmount"]);
                        if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[5].Rows[i]["AdjufromIvoID"])))
                        { parameters[8].Value = DBNull.Value; }
                        else
                            parameters[8].Value = Convert.ToInt32(detailData.Tables[5].Rows[i]["AdjufromIvoID"]);
                                              
                        // The detail procedure name is bracketed, while the header name is not.
                        // Both resolve through the same database and owner prefix.
                        sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spOrdeDetaSave]";
                        //execute the update script
                        result = dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);

                    }
                }
                
                    
                //commit the transaction and return result
                transaction.Commit();
                // The returned value is that of the last detail call. It is the header call's
                // value if table 5 was empty, or 0 when table 6 had no rows.
                return result;
            }
            catch (SqlException ex)
            {
                //rollback
                transaction.Rollback();               
                // The bare throw keeps the original stack trace after the rollback has run.
                throw;
            }
            catch
            {
                // Non-SQL exceptions, such as a failed Convert or a missing table index, also roll
                // back before being rethrown.
                transaction.Rollback();
                throw;
              
            }
            finally
            {
                // The finally block closes DataLib on both the success and the failure path, after
                // the return value has been fixed. The local is then set to null.
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }

        }
            
        internal string MasterDetailSave(DataRow masterRow, DataSet detailData)
        {
            #region VARIABLE DECLARATIONS

            // MasterDetailSave registers a customer in one transaction. It saves the master row,
            // then the repository header from Tables[0], then the subscription detail from
            // Tables[3], then the module rows staged from Tables[5]. It returns the new master id
            // and the subscription detail id joined by a tilde.
            DataLib dataLib = null;
            string sql = string.Empty;
            int recordsAffected = 0;
            bool isBusinessException = false;
            IDbDataParameter[] parameters = null;
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            int ifaMastID = 0;
            int subsDetaID = 0;
            int primaryKey = 0;
            Security security = new Security();

            #endregion


            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                //begin the transaction
                connection = dataLib.GetConnection();
                // Everything from the master save to the module save shares this transaction, so a
                // failure in any step leaves none of them committed.
                transaction = connection.BeginTransaction();


                //Update IFAMast
                //create parameters              
                parameters = new IDbDataParameter[66];
                // @ID carries masterRow[0] in and receives the saved master key back. The key is
                // read from the parameter only when the save reports exactly one record.
                parameters[0] = new SqlParameter("@ID", SqlDbType.Int);
                parameters[0].Direction = ParameterDirection.InputOutput;
                // Parameters 1 and 2 are created out of order. The array index is what fixes each
                // one's position, and the procedure binds them by name.
                parameters[2] = new SqlParameter("@ARN", SqlDbType.VarChar);
                parameters[1] = new SqlParameter("@Type", SqlDbType.TinyInt);
                parameters[3] = new SqlParameter("@SaluCode", SqlDbType.VarChar);
                parameters[4] = new SqlParameter("@FirsName", SqlDbType.VarChar);
                parameters[5] = new SqlParameter("@MiddName", SqlDbType.VarChar);
                parameters[6] = new SqlParameter("@LastName", SqlDbType.VarChar);
                parameters[7] = new SqlParameter("@FullName", SqlDbType.VarChar);               
                parameters[8] = new SqlParameter("@CompName", SqlDbType.VarChar);
                parameters[9] = new SqlParameter("@DOB", SqlDbType.DateTime);
                parameters[10] = new SqlParameter("@PAN", SqlDbType.VarChar);
                parameters[11] = new SqlParameter("@StatID", SqlDbType.TinyInt);
                parameters[12] = new SqlParameter("@SubsExpiDate", SqlDbType.SmallDateTime);
                parameters[13] = new SqlParameter("@WebURL", SqlDbType.VarChar);
                parameters[14] = new SqlParameter("@UserName", SqlDbType.VarChar);
                parameters[15] = new SqlParameter("@Password", SqlDbType.VarChar);
                parameters[16] = new SqlParameter("@Addr1", SqlDbType.VarChar);
                parameters[17] = new SqlParameter("@Addr2", SqlDbType.VarChar);
                parameters[18] = new SqlParameter("@Addr3", SqlDbType.VarChar);
                parameters[19] = new SqlParameter("@Addr4", SqlDbType.VarChar);
                parameters[20] = new SqlParameter("@City", SqlDbType.VarChar);
                parameters[21] = new SqlParameter("@State", SqlDbType.VarChar);
                parameters[22] = new SqlParameter("@PinCode", SqlDbType.VarChar);
                parameters[23] = new SqlParameter("@TeleNo", SqlDbType.VarChar);
                parameters[24] = new SqlParameter("@MobiNumb", SqlDbType.VarChar);
                parameters[25] = new SqlParameter("@MobiNumb2", SqlDbType.VarChar);
                parameters[26] = new SqlParameter("@LandNumb", SqlDbType.VarChar);
                parameters[27] = new SqlParameter("@EmaiID", SqlDbType.VarChar);
                parameters[28] = new SqlParameter("@EmaiID2", SqlDbType.VarChar);
                parameters[29] = new SqlParameter("@IFADBName", SqlDbType.VarChar);
                parameters[30] = new SqlParameter("@IFADBCreaDate", SqlDbType.SmallDateTime);
                parameters[31] = new SqlParameter("@StateID", SqlDbType.TinyInt);
                parameters[32] = new SqlParameter("@DomaNameFull", SqlDbType.VarChar);
                parameters[33] = new SqlParameter("@SubDomaName", SqlDbType.VarChar);
                parameters[34] = new SqlParameter("@WEDomaNameFull", SqlDbType.VarChar);
                parameters[35] = new SqlParameter("@WESubDomaName", SqlDbType.VarChar);
                parameters[36] = new SqlParameter("@BACode", SqlDbType.VarChar);
                parameters[37] = new SqlParameter("@AutoImpEmailID", SqlDbType.VarChar);
                parameters[38] = new SqlParameter("@BusiEnag", SqlDbType.VarChar);
                parameters[39] = new SqlParameter("@LifeComp", SqlDbType.VarChar);
                parameters[40] = new SqlParameter("@NonLifeComp", SqlDbType.VarChar);
                parameters[41] = new SqlParameter("@ForgPassQueID", SqlDbType.Int);
                parameters[42] = new SqlParameter("@ForgPassQueAnswer", SqlDbType.VarChar);                
                parameters[43] = new SqlParameter("@Remarks", SqlDbType.Text);
                parameters[44] = new SqlParameter("@CreaBy", SqlDbType.Int);
                parameters[45] = new SqlParameter("@CreaOn", SqlDbType.SmallDateTime);
                parameters[46] = new SqlParameter("@ModiOn", SqlDbType.SmallDateTime);
                parameters[47] = new SqlParameter("@ModiBy", SqlDbType.Int);
                parameters[48] = new SqlParameter("@Mode", SqlDbType.Int);
                parameters[49] = new SqlParameter("@PlanID", SqlDbType.Int);
                parameters[50] = new SqlParameter("@PaymModeID", SqlDbType.VarChar);
                parameters[51] = new SqlParameter("@EcrMagiURL", SqlDbType.VarChar);
                parameters[52] = new SqlParameter("@HomeTempID", SqlDbType.Int);
                parameters[53] = new SqlParameter("@ModuID", SqlDbType.VarChar);
                parameters[54] = new SqlParameter("@OnlinTransID", SqlDbType.Int);
                parameters[55] = new SqlParameter("@ModuLogiCount", SqlDbType.Int);
                parameters[56] = new SqlParameter("@IsSampData", SqlDbType.Int);
                parameters[57] = new SqlParameter("@DealName", SqlDbType.VarChar);
                parameters[58] = new SqlParameter("@LICBranName", SqlDbType.VarChar);
                parameters[59] = new SqlParameter("@OptionID", SqlDbType.Int);
                parameters[60] = new SqlParameter("@Custid", SqlDbType.Int);
                parameters[61] = new SqlParameter("@ForgPassQue", SqlDbType.VarChar);
                parameters[62] = new SqlParameter("@IsDemo", SqlDbType.Int);
                parameters[63] = new SqlParameter("@GSTNumb", SqlDbType.VarChar);
                parameters[64] = new SqlParameter("@BillingName", SqlDbType.VarChar);
                parameters[65] = new SqlParameter("@TradeName", SqlDbType.VarChar);


                // masterRow is read by column ordinal. The row's column order must match this
                // mapping for columns 0 to 62, and the row must also carry columns 65, 68 and 69.
                parameters[0].Value = masterRow[0];
                parameters[1].Value = masterRow[1];
                parameters[2].Value = masterRow[2];
                parameters[3].Value = masterRow[3];
                parameters[4].Value = masterRow[4];
                parameters[5].Value = masterRow[5];
                parameters[6].Value = masterRow[6];
                parameters[7].Value = masterRow[7];
                parameters[8].Value = masterRow[8];
                parameters[9].Value = masterRow[9];
                parameters[10].Value = masterRow[10];
                parameters[11].Value = masterRow[11];
                parameters[12].Value = masterRow[12];
                parameters[13].Value = masterRow[13];
                parameters[14].Value = masterRow[14];
                // @Password is not sent as masterRow[15]. It is the result of security.Encrypt256,
                // called with the email column masterRow[27] as the first argument and
                // masterRow[15] as the second. CustDetailUpdate forms the value the same way, so
                // both paths write the same form.
                parameters[15].Value =security.Encrypt256(Convert.ToString(masterRow[27]), Convert.ToString(masterRow[15]));
                parameters[16].Value = masterRow[16];
                parameters[17].Value = masterRow[17];
                parameters[18].Value = masterRow[18];
                parameters[19].Value = masterRow[19];
                parameters[20].Value = masterRow[20];
                parameters[21].Value = masterRow[21];
                parameters[22].Value = masterRow[22];
                parameters[23].Value = masterRow[23];
                parameters[24].Value = masterRow[24];
                parameters[25].Value = masterRow[25];
                parameters[26].Value = masterRow[26];
                parameters[27].Value = masterRow[27];
                parameters[28].Value = masterRow[28];
                parameters[29].Value = masterRow[29];
                parameters[30].Value = masterRow[30];
                parameters[31].Value = masterRow[31];
                parameters[32].Value = masterRow[32];
                parameters[33].Value = masterRow[33];
                parameters[34].Value = masterRow[34];
                parameters[35].Value = masterRow[35];
                parameters[36].Value = masterRow[36];
                parameters[37].Value = masterRow[37];
                parameters[38].Value = masterRow[38];
                parameters[39].Value = masterRow[39];
                parameters[40].Value = masterRow[40];
                // @ForgPassQueID is always 0 here, whatever the row holds in column 41.
                parameters[41].Value = 0;
                // The forgot-password answer gets the same Encrypt256 treatment as the password,
                // again keyed on masterRow[27].
                parameters[42].Value = security.Encrypt256(Convert.ToString(masterRow[27]), Convert.ToString(masterRow[42]));
                parameters[43].Value = masterRow[43];
                parameters[44].Value = masterRow[44];
                // CreaOn and ModiOn are both set to the server process's local time at the moment
                // of the call.
                parameters[45].Value = DateTime.Now;
                parameters[46].Value = DateTime.Now;
                // @ModiBy reuses masterRow[44], the CreaBy value. Column 47 of the row is never
                // read.
                parameters[47].Value = masterRow[44];
                parameters[48].Value = masterRow[48];
                parameters[49].Value = masterRow[49];
                parameters[50].Value = masterRow[50];
                parameters[51].Value = masterRow[51];
                parameters[52].Value = masterRow[52];
                parameters[53].Value = masterRow[53];
                parameters[54].Value = masterRow[54];
                parameters[55].Value = masterRow[55];
                parameters[56].Value = masterRow[56];
                parameters[57].Value = masterRow[57];
                parameters[58].Value = masterRow[58];
                parameters[59].Value = masterRow[59];
                parameters[60].Value = masterRow[60];
                parameters[61].Value = masterRow[61];
                parameters[62].Value = masterRow[62];
                // The last three parameters skip columns 63, 64, 66 and 67. GSTNumb comes from
                // column 65, BillingName from column 68 and TradeName from column 69, so the row
                // needs at least 70 columns.
                parameters[63].Value = masterRow[65];
                parameters[64].Value = masterRow[68];
                parameters[65].Value = masterRow[69];
                
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spIFAMastDetailsSave]";
               
                //execute the update script
                recordsAffected = dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);


                //Save IFA Repositiory Header Values
                if (recordsAffected == 1)
                {
                    isBusinessException = true;
                    // The rest of the registration runs only when the master save returned exactly
                    // 1. Any other value skips straight to the commit, and the method then returns
                    // "0~0".
                    ifaMastID = Convert.ToInt32(parameters[0].Value);
                    parameters = null;
                    // The ten repository header parameters replace the master array. ifaMastID has
                    // already been copied out, so the master parameters are no longer needed.
                    parameters = new IDbDataParameter[10];
                    parameters[0] = new SqlParameter("@ID", SqlDbType.Int);
                    parameters[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                    parameters[2] = new SqlParameter("@Title", SqlDbType.VarChar);
                    parameters[3] = new SqlParameter("@LHSubHead", SqlDbType.VarChar);
                    parameters[4] = new SqlParameter("@LHLine1", SqlDbType.VarChar);
                    parameters[5] = new SqlParameter("@LHLine2", SqlDbType.VarChar);
                    parameters[6] = new SqlParameter("@TeleMobiNumb", SqlDbType.VarChar);
                    parameters[7] = new SqlParameter("@EmaiWebSiteURL", SqlDbType.VarChar);
                    parameters[8] = new SqlParameter("@WebSiteURL", SqlDbType.VarChar);
                    parameters[9] = new SqlParameter("@Logo", SqlDbType.Image);

                    //insert parameter values
                    parameters[0].Value = masterRow[0];
                    parameters[1].Value = ifaMastID;
                    // detailData.Tables[0] must have a row 0. Each text field that is DBNull or
                    // empty is sent as SQL NULL rather than as an empty string.
                    if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[0].Rows[0]["Title"])))
                    { parameters[2].Value = DBNull.Value; }
                    else
                        parameters[2].Value = Convert.ToString(detailData.Tables[0].Rows[0]["Title"]);
                    if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[0].Rows[0]["LHSubHead"])))
                    { parameters[3].Value = DBNull.Value; }
                    else
                        parameters[3].Value = Convert.ToString(detailData.Tables[0].Rows[0]["LHSubHead"]);
                    if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[0].Rows[0]["LHLine1"])))
                    { parameters[4].Value = DBNull.Value; }
                    else
                        parameters[4].Value = Convert.ToString(detailData.Tables[0].Rows[0]["LHLine1"]);
                    if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[0].Rows[0]["LHLine2"])))
                    { parameters[5].Value = DBNull.Value; }
                    else
                        parameters[5].Value = Convert.ToString(detailData.Tables[0].Rows[0]["LHLine2"]);
                    if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[0].Rows[0]["TeleMobiNumb"])))
                    { parameters[6].Value = DBNull.Value; }
                    else
                        parameters[6].Value = Convert.ToString(detailData.Tables[0].Rows[0]["TeleMobiNumb"]);
                    if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[0].Rows[0]["EmaiWebSiteURL"])))
                    { parameters[7].Value = DBNull.Value; }
                    else
                        parameters[7].Value = Convert.ToString(detailData.Tables[0].Rows[0]["EmaiWebSiteURL"]);
                    if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[0].Rows[0]["WebSiteURL"])))
                    { parameters[8].Value = DBNull.Value; }
                    else
                    {
                        parameters[8].Value = Convert.ToString(detailData.Tables[0].Rows[0]["WebSiteURL"]);
                    }
                    // The logo cell is passed through unchanged as an Image parameter. A DBNull
                    // cell is sent as SQL NULL without any check.
                    parameters[9].Value = detailData.Tables[0].Rows[0]["Logo"];
                
                    sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spIFARepoHeadSave";
               
                    //execute the update script
                    recordsAffected = dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);                
                            
                
                    
                    //Subscription Details
                    parameters = null;
                    // The subscription detail is saved with fixed values for a new registration:
                    // @isUpdate 0, Status 1, a fixed remark and isactive 0. The remaining values
                    // come from detailData.Tables[3] row 0.
                    parameters = new IDbDataParameter[12];
                    parameters[0] = new SqlParameter("@isUpdate", SqlDbType.Int);
                    parameters[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                    parameters[2] = new SqlParameter("@PlanID", SqlDbType.Int);
                    parameters[3] = new SqlParameter("@PlanRateID", SqlDbType.Int);
                    parameters[4] = new SqlParameter("@SubsType", SqlDbType.VarChar);
                    parameters[5] = new SqlParameter("@OptiID", SqlDbType.Int);
                    parameters[6] = new SqlParameter("@StarDate", SqlDbType.DateTime);
                    parameters[7] = new SqlParameter("@ExpiDate", SqlDbType.DateTime);
                    parameters[8] = new SqlParameter("@Status", SqlDbType.Int);    
                    parameters[9] = new SqlParameter("@Remark", SqlDbType.VarChar);
                    parameters[10] = new SqlParameter("@isactive", SqlDbType.VarChar);
                    parameters[11] = new SqlParameter("@CoolDate", SqlDbType.VarChar);

                    //insert parameter values
                    parameters[0].Value = 0;
                    parameters[1].Value = ifaMastID;
                    // PlanID, PlanRateID and OptiID must be numeric, and StarDate, ExpiDate and
                    // CoolDate must convert to DateTime. Otherwise the registration rolls back.
                    parameters[2].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["PlanID"]);
                    parameters[3].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["PlanRateID"]);
                    parameters[4].Value = Convert.ToString(detailData.Tables[3].Rows[0]["SubsType"]);
                    parameters[5].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["OptiID"]);
                    parameters[6].Value = Convert.ToDateTime(detailData.Tables[3].Rows[0]["StarDate"]);
                    parameters[7].Value = Convert.ToDateTime(detailData.Tables[3].Rows[0]["ExpiDate"]);
                    parameters[8].Value = 1;
                    parameters[9].Value = "New customer registration";
                    parameters[10].Value = 0;                    
                    // CoolDate is sent as text in the form "dd-MMM-yyyy", using the current
                    // culture's month abbreviation. For example, day 5 of March becomes "05-Mar-"
                    // followed by the four-digit year.
                    parameters[11].Value =Convert.ToDateTime(detailData.Tables[3].Rows[0]["CoolDate"]).ToString("dd-MMM-yyyy");  
                    string delTable, createTable;
                    sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spifaSubsDetaSave";                   
                    // The subscription detail id is the scalar returned by spifaSubsDetaSave. If
                    // that scalar is null, Convert.ToInt32 gives 0. The id is needed both for the
                    // staged module rows and for the final module save.
                    subsDetaID = Convert.ToInt32(dataLib.ExecuteScalar(transaction, CommandType.StoredProcedure, sql, parameters));                  
                    // The temp table is dropped through spDropTempTable and then created fresh. A
                    // table left on the same session by an earlier call therefore cannot make the
                    // CREATE fail.
                    delTable = "EXECUTE WMAdmin." + DBSettings.DBObjectOwner + ".[spDropTempTable] '#TempIFASubsModuDeta'";
                    createTable = "CREATE TABLE #TempIFASubsModuDeta(SubsModuDetaID INT,SubsDetaID INT, LoginCount INT, AddOnModuelID INT, IsCanc INT, CancDate DATETIME, creaDate DATETIME)";
                    dataLib.ExecuteNonQuery(transaction, CommandType.Text, delTable);
                    dataLib.ExecuteNonQuery(transaction, CommandType.Text, createTable);
                        // One staging row is inserted for each row of detailData.Tables[5], with
                        // SubsModuDetaID 0, IsCanc and CancDate NULL, and creaDate set to the
                        // server time.
                        for (int i = 0; i < detailData.Tables[5].Rows.Count; i++)
                        { 
                         // LoginCount and addonid pass through Convert.ToInt32 before they are
                         // placed in the statement text. Only integer text reaches the SQL, and a
                         // non-numeric cell throws first.
                         createTable = "INSERT INTO  #TempIFASubsModuDeta(SubsModuDetaID,SubsDetaID, LoginCount, AddOnModuelID, IsCanc, CancDate, creaDate) VALUES (0," + subsDetaID + "," + Convert.ToInt32(detailData.Tables[5].Rows[i]["LoginCount"]) + "," + Convert.ToInt32(detailData.Tables[5].Rows[i]["addonid"]) + ", null, null, GETDATE())"; 
                         dataLib.ExecuteNonQuery(transaction, CommandType.Text, createTable);

                        }
                    parameters = null;
                    parameters = new IDbDataParameter[1];
                    parameters[0] = new SqlParameter("@SubsDetaID", SqlDbType.Int);
                    parameters[0].Value = subsDetaID;                    
                    // spifaSubsModuDetaSave runs after the staging rows exist, on the same
                    // transaction. A # temp table belongs to the session that created it, so the
                    // drop, create, inserts and this call must stay on one connection and in this
                    // order.
                    sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spifaSubsModuDetaSave";
                    recordsAffected=  Convert.ToInt32(dataLib.ExecuteScalar(transaction, CommandType.StoredProcedure, sql, parameters));
                   
               }
                //commit the transaction and return result
                transaction.Commit();

                // The result is a composite string. For example, master id 120 and subscription
                // detail id 45 give "120~45", which the caller has to split on the tilde.
                return ifaMastID+"~"+subsDetaID;
            }
            catch (SqlException ex)
            {
                //rollback
                transaction.Rollback();
                
                throw;
            }
            catch
            {
                transaction.Rollback();
               throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }

        }

        internal List<int> SaveSubsDeta(DataSet detailData)
         {
        #region VARIABLE DECLARATIONS

            // SaveSubsDeta adds or reuses a subscription detail, stages its module rows and
            // optional wallet rows in temp tables, then calls the module save. It returns a list
            // of two integers: the subscription detail id, then the module save's scalar.
            DataLib dataLib = null;
            string sql = string.Empty;
            int recordsAffected = 0;
            int subsModuDetaID=0;
            bool isBusinessException = false;
            IDbDataParameter[] parameters = null;
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            int result = 0;
            int subsDetaID = 0;
            List<int>SubsModuDetaID = new List<int>();
            string CancDate = string.Empty;

            #endregion
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                //begin the transaction
                connection = dataLib.GetConnection();
                transaction = connection.BeginTransaction(); 		
                // A row in detailData.Tables[3] means a new subscription detail is saved.
                // Otherwise the existing id is read from detailData.Tables[4] row 0, which must
                // then exist.
                if (detailData.Tables[3].Rows.Count > 0 && detailData.Tables[3] != null)
                {  
                //Subscription Details
                parameters = null;
                parameters = new IDbDataParameter[12];
                parameters[0] = new SqlParameter("@isUpdate", SqlDbType.Int);
                parameters[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[2] = new SqlParameter("@PlanID", SqlDbType.Int);
                parameters[3] = new SqlParameter("@PlanRateID", SqlDbType.Int);
                parameters[4] = new SqlParameter("@SubsType", SqlDbType.VarChar);
                parameters[5] = new SqlParameter("@OptiID", SqlDbType.Int);
                parameters[6] = new SqlParameter("@stardate", SqlDbType.DateTime);
                parameters[7] = new SqlParameter("@ExpiDate", SqlDbType.DateTime);
                parameters[8] = new SqlParameter("@Status", SqlDbType.Int);    
                parameters[9] = new SqlParameter("@remark", SqlDbType.VarChar);
                parameters[10] = new SqlParameter("@invoid", SqlDbType.VarChar);
                parameters[11] = new SqlParameter("@CoolDate", SqlDbType.VarChar);

                //insert parameter values
                parameters[0].Value = 0;
                // Here the customer id comes from the table's ifaid column, not from an earlier
                // output parameter as in MasterDetailSave.
                parameters[1].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["ifaid"]);
                parameters[2].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["PlanID"]);
                parameters[3].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["PlanRateID"]);
                parameters[4].Value = Convert.ToString(detailData.Tables[3].Rows[0]["SubsType"]);
                parameters[5].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["OptiID"]);
                parameters[6].Value = Convert.ToDateTime(detailData.Tables[3].Rows[0]["stardate"]);
                parameters[7].Value = Convert.ToDateTime(detailData.Tables[3].Rows[0]["ExpiDate"]);
                // Status and remark come from the data here, whereas MasterDetailSave fixes them
                // to 1 and a registration remark.
                parameters[8].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["status"]);
                parameters[9].Value = Convert.ToString(detailData.Tables[3].Rows[0]["remark"]);
                // @invoid is declared VarChar but receives an Int32 or DBNull. An empty or DBNull
                // InvoMastID cell is sent as SQL NULL.
                if (!string.IsNullOrEmpty(Convert.ToString(detailData.Tables[3].Rows[0]["InvoMastID"])))
             
                    parameters[10].Value = Convert.ToInt32(detailData.Tables[3].Rows[0]["InvoMastID"]);
                else
                    parameters[10].Value = DBNull.Value;
               
                // CoolDate is formatted "dd-MMM-yyyy" with the current culture, the same way as in
                // MasterDetailSave.
                parameters[11].Value = Convert.ToDateTime(detailData.Tables[3].Rows[0]["CoolDate"]).ToString("dd-MMM-yyyy");

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spifaSubsDetaSave";
                // The scalar returned by spifaSubsDetaSave becomes the subscription detail id for
                // everything that follows.
                subsDetaID = Convert.ToInt32(dataLib.ExecuteScalar(transaction, CommandType.StoredProcedure, sql, parameters));
                }
                else
                {
                    // When no new detail is written, every staging row and the final save use the
                    // subsdetaid of the first row in table 4.
                    subsDetaID = Convert.ToInt32(detailData.Tables[4].Rows[0]["subsdetaid"]);
                }
                // The subscription detail id is always the first element of the returned list,
                // whichever branch produced it.
                SubsModuDetaID.Add(subsDetaID);
                string delTable, createTable;
                // iscreate starts false and is set to true only after the wallet block. The wallet
                // staging therefore runs at most once per call.
                bool iscreate = false;
                delTable = "EXECUTE WMAdmin." + DBSettings.DBObjectOwner + ".[spDropTempTable] '#TempIFASubsModuDeta'";
                createTable = "CREATE TABLE #TempIFASubsModuDeta(SubsModuDetaID INT,SubsDetaID INT, LoginCount INT, AddOnModuelID INT, IsCanc INT, CancDate DATETIME, creaDate DATETIME)";
                // The drop and create of #TempIFASubsModuDeta mirror the registration path, so
                // both paths hand spifaSubsModuDetaSave a table with the same columns.
                dataLib.ExecuteNonQuery(transaction, CommandType.Text, delTable);
                dataLib.ExecuteNonQuery(transaction, CommandType.Text,createTable);
                // One staging row is written per row of table 4. This covers both existing
                // modules, which carry their SubsModuDetaID, and new ones, which are sent with 0.
                for (int i = 0; i < detailData.Tables[4].Rows.Count; i++)
                {
                      // An empty or DBNull SubsModuDetaID becomes 0, and so does text that
                      // int.TryParse rejects. For example, "17" stays 17 while "abc" becomes 0.
                      if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[4].Rows[i]["SubsModuDetaID"])))
                      {
                          subsModuDetaID = 0;
                      }
                      else
                      {
                          bool parsed = int.TryParse(Convert.ToString(detailData.Tables[4].Rows[i]["SubsModuDetaID"]), out subsModuDetaID);
                          if (!parsed)
                          {
                              subsModuDetaID = 0;
                          }
                      }

                      // CancDate is declared outside the loop and is overwritten only when a row
                      // has a cancDate. A row without a date therefore keeps the value from an
                      // earlier row. The value is formatted as "dd/MMM/yyyy".
                      if (!string.IsNullOrEmpty(Convert.ToString(detailData.Tables[4].Rows[i]["cancDate"])))
                          CancDate = Convert.ToDateTime(detailData.Tables[4].Rows[i]["cancDate"]).ToString("dd/MMM/yyyy");                  
                      
                      // A row counts as cancelled only when iscanc converts to exactly the string
                      // "1". Such rows send IsCanc and CancDate as quoted literals, while all
                      // other rows send NULL for both.
                      if (Convert.ToString(detailData.Tables[4].Rows[i]["iscanc"]) == "1")
                      {

                          createTable = "INSERT INTO  #TempIFASubsModuDeta(SubsModuDetaID,SubsDetaID, LoginCount, AddOnModuelID, IsCanc, CancDate, creaDate) VALUES (" + subsModuDetaID + " ," + subsDetaID + "," + Convert.ToInt32(detailData.Tables[4].Rows[i]["LoginCount"]) + "," + Convert.ToInt32(detailData.Tables[4].Rows[i]["AddOnModuelID"]) + ",'" + Convert.ToString(detailData.Tables[4].Rows[i]["iscanc"]) + "','" + Convert.ToString(CancDate) + "', GETDATE())"; ;
                      }
                      else
                      {
                          createTable = "INSERT INTO  #TempIFASubsModuDeta(SubsModuDetaID,SubsDetaID, LoginCount, AddOnModuelID, IsCanc, CancDate, creaDate) VALUES (" + subsModuDetaID + " ," + subsDetaID + "," + Convert.ToInt32(detailData.Tables[4].Rows[i]["LoginCount"]) + "," + Convert.ToInt32(detailData.Tables[4].Rows[i]["AddOnModuelID"]) + ",null, null, GETDATE())";
                      }
                      dataLib.ExecuteNonQuery(transaction, CommandType.Text, createTable);
                  
                    }

                // Table 7 holds wallet rows, so this check needs a DataSet with at least eight
                // tables. When it has no rows, no wallet staging is done.
                if (detailData.Tables[7] != null && detailData.Tables[7].Rows.Count > 0)
                {
                    if (!iscreate)
                    {
                               delTable = "EXECUTE WMAdmin." + DBSettings.DBObjectOwner + ".[spDropTempTable] '#TempCustWallDeta'";
                               // #TempCustWallDeta is dropped and recreated like the module table,
                               // on the same transaction. Its rows are then visible to the
                               // procedure called next.
                               createTable = "CREATE TABLE #TempCustWallDeta(IFAID INT, InvoMastID INT, AddonID VARCHAR(100), Amount INT, ServiceTax INT, CreaOn DATETIME, IsDone INT)";
                               dataLib.ExecuteNonQuery(transaction, CommandType.Text, delTable);
                               dataLib.ExecuteNonQuery(transaction, CommandType.Text, createTable);

                                for (int i = 0; i < detailData.Tables[7].Rows.Count; i++)
                                {
                                    // These parameters use the SqlParameter(name, value)
                                    // constructor. The SQL type is inferred from each cell's
                                    // runtime type instead of being declared.
                                    IDbDataParameter[] walletParameters = new IDbDataParameter[6];
                                    walletParameters[0] = new SqlParameter("@IFAID", detailData.Tables[7].Rows[i]["IFAID"]);
                                    walletParameters[1] = new SqlParameter("@InvoMastID", detailData.Tables[7].Rows[i]["InvoMastID"]);
                                    walletParameters[2] = new SqlParameter("@AddonID", Convert.ToString(detailData.Tables[7].Rows[i]["AddonID"]));
                                    walletParameters[3] = new SqlParameter("@Amount", detailData.Tables[7].Rows[i]["Amount"]);
                                    walletParameters[4] = new SqlParameter("@ServiceTax", detailData.Tables[7].Rows[i]["ServiceTax"]);
                                    walletParameters[5] = new SqlParameter("@IsDone", detailData.Tables[7].Rows[i]["IsDone"]);

                                    // CreaOn is filled by the server's GETDATE(), while the other
                                    // six columns are bound from the row.
                                    createTable = "INSERT INTO  #TempCustWallDeta(IFAID , InvoMastID , AddonID , Amount , ServiceTax , CreaOn , IsDone) VALUES(@IFAID, @InvoMastID, @AddonID, @Amount, @ServiceTax, GETDATE(), @IsDone)";

                                    dataLib.ExecuteNonQuery(transaction, CommandType.Text, createTable, walletParameters);               
                                }
                    }
                    iscreate = true;
                }


                // The final call passes only the subscription detail id. It runs after both temp
                // tables are filled in this session.
                parameters = null;
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@SubsDetaID", SqlDbType.Int);
                    parameters[0].Value = subsDetaID;
                    sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spifaSubsModuDetaSave";

                    // The scalar from spifaSubsModuDetaSave becomes the second list element. For
                    // example, subscription detail 45 and result 3 return [45, 3]. A null scalar
                    // gives 0.
                    result = Convert.ToInt32(dataLib.ExecuteScalar(transaction, CommandType.StoredProcedure, sql, parameters));
                    SubsModuDetaID.Add(result);                   
                
               //commit the transaction and return result
                transaction.Commit();

                return SubsModuDetaID;
            }
            catch (SqlException ex)
            {
                //rollback
                transaction.Rollback();

                throw;
            }
            catch
            {
                transaction.Rollback();
                throw;
              
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }

        }

        internal string GetInvoNo(int InvoMastID)
        {
            #region VARIABLE DECLARATIONS

            // GetInvoNo looks up an invoice through spInvoiMastGet and returns the InvoNo of the
            // first row, or an empty string when there are no rows.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataSet results = null;          
            IDbDataParameter[] parameters = null;
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            string InvoNo="";

            #endregion

            try
            {
                results = new DataSet();
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                //begin the transaction
                connection = dataLib.GetConnection();
                transaction = connection.BeginTransaction();


                parameters = null;
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@invomastID", SqlDbType.Int);
                parameters[0].Value = InvoMastID;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spInvoiMastGet ";             


                //execute the update script
                results = dataLib.ExecuteDataset(transaction, CommandType.StoredProcedure, sql, parameters);
                // Only the first row of the first result set is read. Any further rows are
                // ignored.
                if (results.Tables[0].Rows.Count > 0)
                {
                    InvoNo = Convert.ToString(results.Tables[0].Rows[0]["InvoNo"]);
                }
                return InvoNo;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }  

        /// FUNCTION TO CREATE LOG FILE /// 
        #region CREATE LOG FILE
        #region Variables

        private  string dbkey = null; 
        /// <summary>
        /// The log root comes from the ServicesLog app setting when the instance is constructed. If
        /// the setting is missing, the value is null and the path built later starts with a
        /// backslash.
        /// </summary>
        private string appPath = ConfigurationManager.AppSettings["ServicesLog"];
        /// <summary>
        /// DirName concatenates the year, month and day numbers with no zero padding. It is fixed
        /// when the instance is constructed and keeps that value for the life of the object.
        /// </summary>
        private string DirName = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
        /// <summary>
        /// fileName, ErrfileName, DirErrPath and DirPath are empty until WMcreateLog sets them.
        /// Callers of WriteLog must run WMcreateLog first.
        /// </summary>
        private string fileName = "";
        private string ErrfileName = "";
        private string DirErrPath = "";
        private string DirPath = "";
        #endregion

    	

        /// <summary>
        /// WMcreateLog builds a dated folder path and a timestamped file name, creates the folder
        /// if needed, and writes a start line. It leaves DirPath set for the later WriteLog calls
        /// in UpdateInvoDetaDisc and GSTPrint.
        /// </summary>
        private void WMcreateLog()
        {
            // The folder path is appPath, then DirName, then a fixed subfolder. The result is
            // stored back into appPath itself.
            appPath = appPath + "\\" + DirName + "\\WealthMagic";
            // "hh" is the 12-hour clock and "FF" gives hundredths of a second with trailing zeros
            // dropped. For example, 03:07:09.50 formats as "03:07:09:5", which becomes "0307095"
            // once the colons are removed.
            string strtTime = DateTime.Now.ToString("hh:mm:ss:FF");
            strtTime = strtTime.Replace(":", "");

            // The log file and the error file share the same time stamp. The error name is used
            // only to fill DirErrPath.
            fileName = "WMLog_" + strtTime.ToString() + ".txt";
            ErrfileName = "PGErr_" + strtTime.ToString() + ".txt";

            // DirErrPath is computed for every run, but only DirPath is written to in this class.
            DirErrPath = appPath + "\\" + ErrfileName;

            // Both branches set DirPath the same way and write the same start line. They differ
            // only in whether the folder has to be created first.
            if (FileOrDirectoryExists(appPath) == true)
            {
                //create log file                

                DirPath = appPath + "\\" + fileName;

                WriteLog(DirPath, "Process Started at " + DateTime.Now.ToString());

            }
            else
            {
                //create log directory and file

                // If directory does not exist, create it.
                Directory.CreateDirectory(appPath);
                

                // Directory.CreateDirectory also creates any missing parent folders, so a
                // ServicesLog root that does not exist yet is created as well.
                DirPath = appPath + "\\" + fileName;

                WriteLog(DirPath, "Process Started at " + DateTime.Now.ToString());

            }
        }

        /// <summary>
        /// FileOrDirectoryExists returns true when either a directory or a file exists at the path.
        /// A plain file with the folder's name therefore also counts as present.
        /// </summary>
        internal static bool FileOrDirectoryExists(string name)
        {
            return (Directory.Exists(name) || File.Exists(name));
        }

        private void WriteLog(string logFileName, string logMessage)
        {
            // The StreamWriter is opened in append mode, which creates the file when it is
            // missing. It is disposed after each message, so every line is flushed at once.
            using (StreamWriter w = new StreamWriter(logFileName, true))
            {
                w.WriteLine(logMessage);
            }
        }
        #endregion
        ///END ///
        
        ///FUNCTION TO update InvoMast flag and invodeta disc///

        internal void UpdateInvoDetaDisc(int InvoMastID)
        {
            // UpdateInvoDetaDisc first sets up the log, which sets DirPath, then runs
            // spUpdateInvoDetaDisc for one invoice in its own DataLib and transaction.
            WMcreateLog();
            WriteLog(DirPath, "Process Started - UpdateInvoDetaDisc");
            #region VARIABLE DECLARATIONS

            DataLib dataLib = null;
            string sql = string.Empty;
            DataSet results = null;
            IDbDataParameter[] parameters = null;
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            string InvoNo = "";

            #endregion

            try
            {
                results = new DataSet();
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                //begin the transaction
                connection = dataLib.GetConnection();
                transaction = connection.BeginTransaction();


                parameters = null;
                parameters = new IDbDataParameter[1];
                // The id is sent as BigInt although the argument is an Int32. Every Int32 fits, so
                // no value is lost.
                parameters[0] = new SqlParameter("@InvoMastID", SqlDbType.BigInt);
                parameters[0].Value = InvoMastID;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateInvoDetaDisc ";


                //execute the update script
                dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);
                // The success line is written only after the procedure returns without an
                // exception.
                WriteLog(DirPath, "Process Started - Sucessful");
                
            }
            catch
            {
                throw;
            }
            finally
            {
                // The commit sits in the finally block. It runs after the try completes and also
                // after the catch rethrows, before DataLib is closed.
                transaction.Commit();
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        ///for invo proccesing master detail save///

        internal int SaveInvoDeta(DataSet detailData)
        {
            #region VARIABLE DECLARATIONS

            // SaveInvoDeta saves an invoice header from detailData.Tables[2] row 0 and one detail
            // per row of detailData.Tables[1] in one transaction. After committing, it calls
            // UpdateInvoDetaDisc and returns the new invoice master id.
            DataLib dataLib = null;
            string sql = string.Empty;
            int recordsAffected = 0;
            int result = 0;
            bool isBusinessException = false;
            IDbDataParameter[] parameters = null;
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            int ivoMastID = 0;
            int primaryKey = 0;
            
            #endregion


            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                //begin the transaction
                connection = dataLib.GetConnection();
                transaction = connection.BeginTransaction();

                //Save InvoMast
                //create parameters
                parameters = null;
                // The thirteen header parameters follow the order-save layout and add
                // @TotalPlanAmount and @InvoProcType.
                parameters = new IDbDataParameter[13];
                parameters[0] = new SqlParameter("@ID", SqlDbType.Int);
                // @ID is sent as 0 and marked InputOutput, so spInvoiMastSave can return the new
                // invoice key.
                parameters[0].Direction = ParameterDirection.InputOutput;
                parameters[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[2] = new SqlParameter("@PlanID", SqlDbType.Int);
                parameters[3] = new SqlParameter("@PlanRateID", SqlDbType.Int);
                parameters[4] = new SqlParameter("@SalesID", SqlDbType.Int);               
                parameters[5] = new SqlParameter("@InvoNo", SqlDbType.Int);
                parameters[6] = new SqlParameter("@InvoAmount", SqlDbType.Int);
                parameters[7] = new SqlParameter("@TotaDiscount", SqlDbType.Int);
                parameters[8] = new SqlParameter("@ServTax", SqlDbType.Int);
                parameters[9] = new SqlParameter("@TotalPlanAmount", SqlDbType.Int);
                parameters[10] = new SqlParameter("@TrackId", SqlDbType.VarChar);
                parameters[11] = new SqlParameter("@IFAPromID", SqlDbType.Int);
                parameters[12] = new SqlParameter("@InvoProcType", SqlDbType.Int);

                //insert parameter values
                parameters[0].Value = 0;
                parameters[1].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["Ifaid"]);
                parameters[2].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["PlanID"]);
                parameters[3].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["PlanRateID"]);
                parameters[4].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["SalesID"]);
                parameters[5].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["InvoNo"]);
                parameters[6].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["InvoAmount"]);
                parameters[7].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["TotaDiscount"]);
                parameters[8].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["ServTax"]);
                // TotalPlanAmount is the only optional header value. An empty or DBNull cell is
                // sent as SQL NULL, while the other header values must convert.
                if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[2].Rows[0]["TotalPlanAmount"])))
                { parameters[9].Value = DBNull.Value; }
                else
                {
                    parameters[9].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["TotalPlanAmount"]);
                }
                parameters[10].Value = Convert.ToString(detailData.Tables[2].Rows[0]["TrackId"]);
                parameters[11].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["IFAPromID"]);
                parameters[12].Value = Convert.ToInt32(detailData.Tables[2].Rows[0]["InvoProcType"]);
                
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spInvoiMastSave";
               
                //execute the update script
                result = dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);
                // ivoMastID links every detail row to the header, so it must be read before the
                // loop starts.
                ivoMastID = Convert.ToInt32(parameters[0].Value);
                for (int i = 0; i < detailData.Tables[1].Rows.Count; i++)
                 {
                
                parameters = null;
                parameters = new IDbDataParameter[9];
                parameters[0] = new SqlParameter("@InvoMastID", SqlDbType.Int);
                parameters[1] = new SqlParameter("@addonid", SqlDbType.Int);
                parameters[2] = new SqlParameter("@Amount", SqlDbType.Int);
                parameters[3] = new SqlParameter("@PromCode", SqlDbType.VarChar);
                parameters[4] = new SqlParameter("@Discount", SqlDbType.Int);
                parameters[5] = new SqlParameter("@LoginCount", SqlDbType.Int);
                parameters[6] = new SqlParameter("@OthrAdju", SqlDbType.Int);
                parameters[7] = new SqlParameter("@NetAmount", SqlDbType.Int);
                parameters[8] = new SqlParameter("@AdjufromIvoID", SqlDbType.Int);
                

                //insert parameter values
                parameters[0].Value = ivoMastID;
                // As in OrderDetailSave, columns 2 to 6 of the detail table are read by ordinal
                // and the rest by name. The detail table's column order must stay fixed.
                parameters[1].Value = Convert.ToInt32(detailData.Tables[1].Rows[i][2]);
                parameters[2].Value = Convert.ToInt32(detailData.Tables[1].Rows[i][3]);
                parameters[3].Value = Convert.ToString(detailData.Tables[1].Rows[i][4]);
                // Discount and LoginCount, and below them OthrAdju, NetAmount and AdjufromIvoID,
                // become SQL NULL when the cell is empty or DBNull.
                if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[1].Rows[i][5])))
                { parameters[4].Value = DBNull.Value; }
                else                
                    parameters[4].Value = Convert.ToInt32(detailData.Tables[1].Rows[i][5]);
                if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[1].Rows[i][6])))
                { parameters[5].Value = DBNull.Value; }
                else                
                    parameters[5].Value = Convert.ToInt32(detailData.Tables[1].Rows[i][6]);
               
                if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[1].Rows[i]["OthrAdju"])))
                { parameters[6].Value = DBNull.Value; }
                else                
                    parameters[6].Value = Convert.ToInt32(detailData.Tables[1].Rows[i]["OthrAdju"]);
                if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[1].Rows[i]["NetAmount"])))
                 { parameters[7].Value = DBNull.Value; }
                else                
                    parameters[7].Value = Convert.ToInt32(detailData.Tables[1].Rows[i]["NetAmount"]);
                if (string.IsNullOrEmpty(Convert.ToString(detailData.Tables[1].Rows[i]["AdjufromIvoID"])))
                { parameters[8].Value = DBNull.Value; }
                else                
                    parameters[8].Value = Convert.ToInt32(detailData.Tables[1].Rows[i]["AdjufromIvoID"]);
                             
                       
                // Each detail goes through spInvoiDetaSave on the shared transaction. result keeps
                // the last call's value but is not returned.
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spInvoiDetaSave]";
                //execute the update script
                result = dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);
                
                }
                
                    
                //commit the transaction and return result
                transaction.Commit();
                // The discount update runs only after the invoice rows are committed, on a
                // separate DataLib and transaction. It therefore works on rows that are already
                // stored.
                UpdateInvoDetaDisc(ivoMastID);
                // The caller gets the invoice master id. For example, if spInvoiMastSave wrote row
                // 310, the method returns 310.
                return ivoMastID;
            }
            catch (SqlException ex)
            {
                //rollback
                transaction.Rollback();               
                throw;
            }
            catch
            {
                transaction.Rollback();
                throw;             
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }

        }


    /// FUNCTION TO update gstprinted flag InvoMast table ///
        
        internal void GSTPrint(int InvoMastID)
        {
            // GSTPrint logs its start, calls spInsertPrintInvoMast for one invoice in its own
            // transaction, and logs completion.
            WMcreateLog();
            WriteLog(DirPath, "Process Started - GSTPrintInvoSave");
           #region VARIABLE DECLARATIONS

            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            IDbTransaction transaction = null;
            IDbConnection connection = null;
            
            #endregion

            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                //begin the transaction
                connection = dataLib.GetConnection();
                transaction = connection.BeginTransaction();


                parameters = null;
                parameters = new IDbDataParameter[1];
                // The argument is named InvoMastID, but the procedure parameter is @InvoID, typed
                // BigInt.
                parameters[0] = new SqlParameter("@InvoID", SqlDbType.BigInt);
                parameters[0].Value = InvoMastID;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spInsertPrintInvoMast";
                

                //execute the update script
                dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);
                // The completion line is written only when the procedure call did not throw.
                WriteLog(DirPath, "Process Completed - Sucessful");
                
                }
            catch
            {
                throw;
            }
            finally
            {
                // As in UpdateInvoDetaDisc, the commit is in the finally block, so it runs on both
                // the normal and the rethrow path.
                transaction.Commit();
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        


        #region IFAMast Master

        /// <summary>
        /// Fetch the record from the database into a DataRow
        /// </summary>
        /// <returns></returns>
        internal DataRow GetMasterRow(object primaryKey)
        {
            // GetMasterRow reads a customer's master record with spIFAMastDetailsGet and returns a
            // single DataRow. It never returns null on success.
            DataLib dataLib = null;
            DataRow masterRow = null;
            string sql = string.Empty;

            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                // The trailing spaces separate the procedure name from the id appended in the
                // EXECUTE text.
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spIFAMastDetailsGet]  ";

                //Execute the statement
                DataTable masterTable = dataLib.GetDataTable("EXECUTE " + sql + Convert.ToInt32(primaryKey));

                //return the master row
                if (masterTable.Rows.Count > 0 && masterTable != null)
                {
                    // When a record exists, its first row is returned. Otherwise NewRow gives a
                    // detached row with the result's columns and default values, which has the
                    // same column layout that MasterDetailSave reads by ordinal.
                    masterRow = masterTable.Rows[0];
                }
                else
                {
                    //no record found, hence return a new DataRow based on the detail structure found
                    masterRow = masterTable.NewRow();
                   
                }

                // A row built by NewRow is not added to masterTable. Its RowState is Detached
                // until a caller adds it to a table.
                return masterRow;
            }
            catch (SqlException ex)
            {
               throw;
              
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }
		#endregion

        internal DataSet GetDetailData(object primaryKey)
        {
            // GetDetailData returns every result set of spIFARepoInvoSubsGet for one id, without a
            // transaction.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@ID", SqlDbType.Int);
                // Convert.ToInt32 on the object key accepts boxed integers and numeric strings,
                // and throws on anything else before the database is called.
                parameters[0].Value = Convert.ToInt32(primaryKey);
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spIFARepoInvoSubsGet";
           
                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal string GetSubDomainNameAvail(string domainName, int ID)
        {
            // GetSubDomainNameAvail asks spSubDomainNameAvailGet whether a sub-domain name is free
            // for a customer. It returns the scalar as a string, or an empty string when the
            // scalar is null.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            string IsAvail = "";
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@DomainName", SqlDbType.VarChar);
                parameters[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[0].Value = domainName;
                parameters[1].Value = ID;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spSubDomainNameAvailGet]";

                //Execute the query
                IsAvail = Convert.ToString(dataLib.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));

                return IsAvail;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }


        internal string GetUniqEmailIDMobi(string val, int IFAID, string type)
        {
            // GetUniqEmailIDMobi checks a value, either an email or a mobile number as chosen by
            // type, through spUniqEmailIDMobiGet. The scalar is returned as a string.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            string IsAvail = "";
            try
            {
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@VALUE", SqlDbType.VarChar);
                parameters[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[2] = new SqlParameter("@TYPE", SqlDbType.VarChar);
                parameters[0].Value = val;
                parameters[1].Value = IFAID;
                parameters[2].Value = type;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUniqEmailIDMobiGet";

                //Execute the query
                IsAvail = Convert.ToString(dataLib.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));

                return IsAvail;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal string SaveOtpDetails(string mobiOTP, string emailOtp)
        {
            // SaveOtpDetails saves the two OTP values through spOtpVerifySave and returns the
            // scalar as a string.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            string IsAvail = "";
            Security security = new Security();
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@MobiOTP", SqlDbType.VarChar);
                parameters[1] = new SqlParameter("@EmaiOTP", SqlDbType.VarChar);
                parameters[0].Value = mobiOTP;
                parameters[1].Value = emailOtp;
                // The procedure name is set before DataLib is created. The order makes no
                // difference, because nothing runs until ExecuteScalar.
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spOtpVerifySave]";
               dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
               
                //Execute the query
                IsAvail = Convert.ToString(dataLib.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));
            }
            catch
            {
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
           return IsAvail;
        }

        internal string GetOtpDetails(int id, int type, string otp)
        {
            // GetOtpDetails sends the id and type to spOtpVerifyGet and returns its scalar as a
            // string. The otp argument is not sent to the procedure.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            string IsAvail = "";
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@ID", SqlDbType.Int);
                parameters[1] = new SqlParameter("@type", SqlDbType.VarChar);
                parameters[0].Value = id;
                // type is an int, but the parameter is VarChar, so the provider sends its text
                // form. For example, 2 is sent as "2".
                parameters[1].Value = type;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spOtpVerifyGet";

                //Execute the query
                IsAvail = Convert.ToString(dataLib.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));

                return IsAvail;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataTable GetPlanMaster(string typeID)
        {
            // GetPlanMaster runs spPlanDetailsGet with no argument when typeID is null or empty.
            // Otherwise it passes typeID as a bound VarChar and returns the first result table.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataTable result = null;
            IDbDataParameter[] parameters = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spPlanDetailsGet ";

           
                //Execute the query
                if (string.IsNullOrEmpty(typeID))
                {
                    // This path executes the procedure with no arguments through GetDataTable.
                    result = dataLib.GetDataTable("Execute " + sql);
                }
                else
                {
                    parameters = new IDbDataParameter[1];
                    parameters[0] = new SqlParameter("@typeID", SqlDbType.VarChar);
                    parameters[0].Value = typeID;
                    // The command is text of the form "Execute WMAdmin.<owner>.spPlanDetailsGet
                    // @typeID". The trailing space in sql separates the name from the placeholder,
                    // and the value is bound rather than concatenated.
                    result = dataLib.ExecuteDataset(CommandType.Text, "Execute " + sql + "@typeID", parameters).Tables[0];
                }
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        internal DataTable GetModuDetails(int id)
        {
            // GetModuDetails places the integer id directly into the EXECUTE text. An Int32
            // formats only as digits and an optional minus sign.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataTable result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spModuDetaGet  ";

                //Execute the query
                result = dataLib.GetDataTable("Execute " + sql + id);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        internal DataSet GetAddonDetails(int id, string type, int optionType)
        {
            // GetAddonDetails returns every result set of spAddonDetaGet for a plan rate, plan
            // type and option type.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataSet result = null;
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@PlanRateid", SqlDbType.Int);
                parameters[1] = new SqlParameter("@planType", SqlDbType.VarChar);
                parameters[2] = new SqlParameter("@optionType", SqlDbType.Int);


                parameters[0].Value = id;
                parameters[1].Value = type;
                parameters[2].Value = optionType;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spAddonDetaGet";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        // Fetch addon and module details

        internal DataSet AddonModuleGet(int IFAID)
        {
            // AddonModuleGet returns every result set of spAddonModuleGet for one customer.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataSet result = null;
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);

                parameters[0].Value = IFAID;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spAddonModuleGet";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }


        internal DataSet AddonModuleServiceGet(int IFAID)
        {
            // AddonModuleServiceGet has the same shape as AddonModuleGet but calls
            // spAddonModuleServiceGet.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataSet result = null;
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);

                parameters[0].Value = IFAID;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spAddonModuleServiceGet";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        internal DataTable GetSubsAmountMast(int ifaid, int status)
        {
            // GetSubsAmountMast returns only the first table of spSubsAmoMastGet for a customer
            // and status. If the procedure returns no result set, indexing Tables[0] throws.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataTable result = null;
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@ifaid", SqlDbType.Int);
                parameters[1] = new SqlParameter("@Status", SqlDbType.Int);
                parameters[0].Value =ifaid;
                parameters[1].Value = status;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spSubsAmoMastGet";
           
                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        internal DataTable GetPromoDetails(string ifaid)
        {
            // GetPromoDetails follows the same two-path pattern as GetPlanMaster. An empty ifaid
            // calls IFApromoDetailsGet with no argument, and any other value is bound as @ifaid.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataTable result = null;
            IDbDataParameter[] parameters = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".IFApromoDetailsGet "; 
                
                //Execute the query
                if (string.IsNullOrEmpty(ifaid))
                {
                    result = dataLib.GetDataTable("Execute " + sql);
                }
                else
                {
                    parameters = new IDbDataParameter[1];
                    parameters[0] = new SqlParameter("@ifaid", SqlDbType.VarChar);
                    parameters[0].Value = ifaid;
                    result = dataLib.ExecuteDataset(CommandType.Text, "Execute " + sql + "@ifaid", parameters).Tables[0];
                }
                
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        internal string UpdatePromeDetail(DataTable dt)
        {
            // UpdatePromeDetail stages the rows of dt in #TempIFApromoDtls, calls
            // IFApromoDetailsSave, then drops the temp table. No transaction is used; every step
            // goes through the same dataLib instance in sequence.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            string result = "";
            string delTable, createTable;

            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                // The drop statement is kept in delTable so the same text can run again after the
                // save.
                delTable = "EXECUTE WMAdmin." + DBSettings.DBObjectOwner + ".[spDropTempTable] '#TempIFApromoDtls'";
                createTable = "CREATE TABLE #TempIFApromoDtls(IfaID INT, PromoCode VARCHAR(100), amount INT, Type INT, reason VARCHAR(100))";
                dataLib.ExecuteNonQuery(CommandType.Text, delTable);
                dataLib.ExecuteNonQuery(CommandType.Text, createTable);
                // One insert is made per row of dt. IfaID, amount and Type must convert to Int32,
                // while PromoCode and Reason are sent as strings.
                foreach (DataRow dr in dt.Rows)
                {
                    IDbDataParameter[] insertParameters = new IDbDataParameter[5];
                    insertParameters[0] = new SqlParameter("@IfaID", SqlDbType.Int);
                    insertParameters[0].Value = Convert.ToInt32(dr["IfaID"]);
                    insertParameters[1] = new SqlParameter("@PromoCode", SqlDbType.VarChar);
                    insertParameters[1].Value = Convert.ToString(dr["PromoCode"]);
                    insertParameters[2] = new SqlParameter("@amount", SqlDbType.Int);
                    insertParameters[2].Value = Convert.ToInt32(dr["amount"]);
                    insertParameters[3] = new SqlParameter("@Type", SqlDbType.Int);
                    insertParameters[3].Value = Convert.ToInt32(dr["Type"]);
                    insertParameters[4] = new SqlParameter("@Reason", SqlDbType.VarChar);
                    insertParameters[4].Value = Convert.ToString(dr["Reason"]);
                    // Type is bracketed in the column list. All values are bound parameters rather
                    // than being concatenated into the statement.
                    createTable = "INSERT INTO  #TempIFApromoDtls(IfaID, PromoCode, amount, [Type], Reason) VALUES (@IfaID, @PromoCode, @amount, @Type, @Reason)";
                       
                    dataLib.ExecuteNonQuery(CommandType.Text, createTable, insertParameters);
                }
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".IFApromoDetailsSave";
                // parameters is still null at this point, so the procedure is called with no
                // arguments and runs after all staging inserts.
                result = Convert.ToString(dataLib.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));
                // Delete Table
                dataLib.ExecuteNonQuery(CommandType.Text, delTable);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataTable getDateDetails()
        {
            // getDateDetails runs spIFADaysDetailsGet with no arguments and returns its first
            // table.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataTable result = null;
  
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spIFADaysDetailsGet ";
          

                //Execute the query
                result = dataLib.GetDataTable("Execute " + sql);
                
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        internal DataSet GetPricingDetails(string type)
        {
            // GetPricingDetails returns every result set of spIfaPriceDetailsGet for one type
            // string.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@TYPE", SqlDbType.VarChar);
                parameters[0].Value = type;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spIfaPriceDetailsGet";
   
                               
                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet AccountDetaGet(int id, string type, int optionType, int IfaID, int ProcType)
        {
            // AccountDetaGet sends its first three values as VarChar, although id and optionType
            // are integers, and sends the customer and process type as Int.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[5];
                parameters[0] = new SqlParameter("@PlanRateid", SqlDbType.VarChar);
                parameters[1] = new SqlParameter("@planType", SqlDbType.VarChar);
                parameters[2] = new SqlParameter("@optionType", SqlDbType.VarChar);
                parameters[3] = new SqlParameter("@ifaid", SqlDbType.Int);
                parameters[4] = new SqlParameter("@ProcType", SqlDbType.Int);
                parameters[0].Value = id;
                parameters[1].Value = type;
                parameters[2].Value = optionType;
                parameters[3].Value = IfaID;
                parameters[4].Value = ProcType;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spIFAAccoDetaGet";
   
                               
                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataTable GetPlanRateID(int planid, string type)
        {
            // GetPlanRateID keeps the argument placeholders inside sql and runs "Execute " plus
            // that text as a command. Both placeholders are bound below.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataTable result = null;
            IDbDataParameter[] parameters = null;

            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spPlanRateIdGet @planid, @type";
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@planid", SqlDbType.Int);
                parameters[0].Value = planid;
                parameters[1] = new SqlParameter("@type", SqlDbType.VarChar);
                // A null type is sent as an empty string, so the procedure never receives NULL for
                // @type.
                parameters[1].Value = type ?? string.Empty;
              

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.Text, "Execute " + sql, parameters).Tables[0];
                
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        internal DataSet GetValidateCustDeta(string MobiNo)
        {
            // GetValidateCustDeta returns every result set of spValidCustDetaGet for a mobile
            // number.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[1];                
                parameters[0] = new SqlParameter("@MobiNumb", SqlDbType.VarChar);
                parameters[0].Value = MobiNo;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spValidCustDetaGet";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal int UpdateCustSubsStatus(int ifaid, int invoid, int SubsDetaID, int SubsModuDetaid, int SubsStatustype)
        {
            // UpdateCustSubsStatus sends five integers to spUpdaCustSubsStatus and returns its
            // scalar as an Int32. A null scalar gives 0.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            int result = 0;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[5];
                parameters[0] = new SqlParameter("@ifaid", SqlDbType.Int);
                parameters[1] = new SqlParameter("@invoid", SqlDbType.Int);
                parameters[2] = new SqlParameter("@SubsDetaID", SqlDbType.Int);
                parameters[3] = new SqlParameter("@SubsModuDetaid", SqlDbType.Int);
                parameters[4] = new SqlParameter("@SubsStatusType", SqlDbType.Int);

                parameters[0].Value = ifaid;
                parameters[1].Value = invoid;
                parameters[2].Value = SubsDetaID;
                parameters[3].Value = SubsModuDetaid;
                parameters[4].Value = SubsStatustype;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdaCustSubsStatus";

                //Execute the query
                result = Convert.ToInt32(dataLib.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));
                return result;

            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal int UpdaCustID(int ifaid, int CustID)
        {
            // UpdaCustID sends a customer id pair to spUpdaCustID and returns the scalar as an
            // Int32.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            int result = 0;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@ifaid", SqlDbType.Int);
                parameters[1] = new SqlParameter("@CustID", SqlDbType.Int);

                parameters[0].Value = ifaid;
                parameters[1].Value = CustID;
                   sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdaCustID";

                //Execute the query
                result = Convert.ToInt32(dataLib.ExecuteScalar( CommandType.StoredProcedure, sql, parameters));
                    return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal string SaveSubsAmountMast(DataTable dt)
        {
            // SaveSubsAmountMast saves row 0 of dt through spSubsAmoMastSave and returns the
            // scalar as a string. An empty table or any failure leaves the result empty, because
            // the catch is empty.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            string IsAvail = "";
            Security security = new Security();
            try
            {
                parameters = new IDbDataParameter[5];
                parameters[0] = new SqlParameter("@SubsAmountID", SqlDbType.Int);
                parameters[1] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[2] = new SqlParameter("@SubsAmount", SqlDbType.Int);
                parameters[3] = new SqlParameter("@Status", SqlDbType.Int);
                parameters[4] = new SqlParameter("@IsActive", SqlDbType.Int);


                // The cell values are passed as objects without conversion, so DBNull cells go to
                // the procedure as SQL NULL.
                parameters[0].Value = dt.Rows[0]["SubsAmountID"];
                parameters[1].Value = dt.Rows[0]["IFAID"];
                parameters[2].Value = dt.Rows[0]["SubsAmount"];
                parameters[3].Value = dt.Rows[0]["Status"];
                parameters[4].Value = dt.Rows[0]["IsActive"];
               
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spSubsAmoMastSave]";

                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                //Execute the query
                IsAvail = Convert.ToString(dataLib.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));
            }
            catch
            {
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
            return IsAvail;
        }

        internal DataTable getSubsStatus(int ifaid)
        {
            // getSubsStatus returns the first table of spSubsStatGet for one customer.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataTable result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@ifaid", SqlDbType.Int);
                parameters[0].Value = ifaid;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spSubsStatGet";              

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];
                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal double getServiceTax()
        {
            // getServiceTax reads TaxRate from the first row of spGetSetviceTax. It returns 0 when
            // the table has no rows.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataTable result = null;
            double TaxRate = 0;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetSetviceTax";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];
                if(result.Rows.Count>0)
                    TaxRate=Convert.ToDouble(result.Rows[0]["TaxRate"].ToString());
                return TaxRate;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }





        //Fetch InvoDeta for Scheduler
        internal DataSet FetchInvoDeta(string startDate)
        {
            // FetchInvoDeta passes a start-date string unchanged as VarChar to spFetchInvoDeta.
            // The procedure parses it, not this code.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@startDate", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(startDate);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spFetchInvoDeta";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }


        internal DataSet GetOrderToInvoice(string TrackID)
        {
            // GetOrderToInvoice returns every result set of sp_GetOrderToInvoice for one tracking
            // id.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@TrackID", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(TrackID);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".sp_GetOrderToInvoice";             

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }


        internal int CheckTrackIDinInvoice( string TrackID)
        {
            // CheckTrackIDinInvoice returns the Status column of the first row from
            // sp_CheckTrackIDinInvoice.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataTable result = null;
            int Status = 0;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@TrackID", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(TrackID);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".sp_CheckTrackIDinInvoice";            

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];;
                // Row 0 must exist. An empty result throws IndexOutOfRangeException, and a DBNull
                // Status throws InvalidCastException.
                Status = Convert.ToInt32(result.Rows[0]["Status"]);
                return Status;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }


        internal DataSet GetCustDeta(string MobiNo, string FromDate, string ToDate) 
        {
            // GetCustDeta passes the mobile number and both date bounds as strings to
            // spCustDetaGetByMobiNumb, leaving the date parsing to the procedure.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@MobiNumb", SqlDbType.VarChar);                
                parameters[0].Value = MobiNo;
                parameters[1] = new SqlParameter("@FromDate", SqlDbType.VarChar);
                parameters[1].Value = FromDate;
                parameters[2] = new SqlParameter("@ToDate", SqlDbType.VarChar);
                parameters[2].Value = ToDate;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spCustDetaGetByMobiNumb"; 

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet GenerateInvoByInvoNumb(string InvoNum)
        {
            // GenerateInvoByInvoNumb returns every result set of sp_GenerateInvoByInvoNumb for one
            // invoice number string.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@InvoNum", SqlDbType.VarChar);
                parameters[0].Value = InvoNum;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".sp_GenerateInvoByInvoNumb";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet UpdateIFAInvoMastByMSInvoID(int InvoMastID, int MSInvoID)
        {
            // UpdateIFAInvoMastByMSInvoID fills @MSInvoID first although it is the second
            // argument. Binding is by name, so the order in the array does not matter.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@MSInvoID", SqlDbType.Int);
                parameters[0].Value = MSInvoID;
                parameters[1] = new SqlParameter("@InvoMastID", SqlDbType.Int);
                parameters[1].Value = InvoMastID;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateIFAInvoMastByMSInvoID";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }


        internal Boolean WMExceHandle(int IFAID)
        {
            // WMExceHandle returns true only when the scalar from spWMExceHandle converts to
            // exactly "1". Null, "0" and "True" all give false.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;           
            string res = string.Empty;
            try
            {
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[0].Value = IFAID;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spWMExceHandle";

                //Execute the query
                res = Convert.ToString(dataLib.ExecuteScalar(CommandType.StoredProcedure, sql, parameters));

                if (res == "1")
                    return true;
                else
                    return false;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet UpgradeSubsGet(int ifaid, int NewPlanID, string Plantype, int DiscAmt)
        {
            // UpgradeSubsGet sends the plan type as a Char parameter. A longer string is sent
            // according to the provider's Char handling, not trimmed by this code.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[4];
                parameters[0] = new SqlParameter("@ifaid", SqlDbType.Int);
                parameters[0].Value = ifaid;
                parameters[1] = new SqlParameter("@NewPlanID", SqlDbType.Int);
                parameters[1].Value = NewPlanID;
                parameters[2] = new SqlParameter("@substype", SqlDbType.Char);
                parameters[2].Value = Plantype;
                parameters[3] = new SqlParameter("@DiscAmount", SqlDbType.Int);
                parameters[3].Value = DiscAmt;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpgradeSubsGet";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet CustSubsDtlsGet(string MobiOrCutId)
        {
            // CustSubsDtlsGet accepts one string that may hold either a mobile number or a
            // customer id, as its parameter name says. The string is passed as is.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@MobiOrCutId", SqlDbType.VarChar);
                parameters[0].Value = MobiOrCutId;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spCustSubsDtlsGet";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet EmailMastGet(int InvoMastID)
        {
            // EmailMastGet sends the integer invoice id through a VarChar parameter, so the value
            // arrives as its text form.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@InvoMastID", SqlDbType.VarChar);
                parameters[0].Value = InvoMastID;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spEmailMastGet";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }


        internal DataSet CustWalletServiceGet(int WallTranID)
        {
            // CustWalletServiceGet returns every result set of spCustWalletServiceGet for one
            // wallet transaction id.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@WallTranID", SqlDbType.Int);
                parameters[0].Value = WallTranID;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spCustWalletServiceGet";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet GetIFABreaDeta()
        {
            // GetIFABreaDeta allocates a one-slot array but calls ExecuteDataset without it, so
            // spGetIFABreaDeta runs with no arguments.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetIFABreaDeta";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet GetRenewSubsDeta(int IFAID, int PlanID, int DiscAmt, string Type, int OLDPlanID, int LICAmount, int IsFrom)
        {
            // GetRenewSubsDeta always sends @DATE as SQL NULL and sends OLDPlanID through a
            // VarChar parameter.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[8];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[0].Value = IFAID;
                parameters[1] = new SqlParameter("@PlanID", SqlDbType.Int);
                parameters[1].Value = PlanID;
                parameters[2] = new SqlParameter("@DiscAmt", SqlDbType.Int);
                parameters[2].Value = DiscAmt;
                parameters[3] = new SqlParameter("@Type", SqlDbType.VarChar);
                parameters[3].Value = Type;
                parameters[4] = new SqlParameter("@DATE", SqlDbType.Date);
                // DBNull.Value is assigned explicitly, so the parameter is sent as SQL NULL rather
                // than left out.
                parameters[4].Value = DBNull.Value;
                parameters[5] = new SqlParameter("@OLDPlanID", SqlDbType.VarChar);
                parameters[5].Value = OLDPlanID;
                parameters[6] = new SqlParameter("@LICAmount", SqlDbType.Int);
                parameters[6].Value = LICAmount;
                parameters[7] = new SqlParameter("@IsFrom", SqlDbType.Int);
                parameters[7].Value = IsFrom;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetRenewSubsDetails";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet GetSOTSEMAILDeta()
        {
            // GetSOTSEMAILDeta runs spGetSOTSEMAILDeta with no arguments and returns all its
            // result sets.
            DataLib dataLib = null;
            string sql = string.Empty;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetSOTSEMAILDeta";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                   
                }
            }
        }

        internal DataSet GetSOTSOrderToInvoice(string TrackID)
        {
            // GetSOTSOrderToInvoice returns every result set of spGetSOTSOrderToInvoice for a
            // tracking id.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@TrackID", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(TrackID);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetSOTSOrderToInvoice";            

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);;
               
                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }



        internal int SaveIFASotsCredledger(int IFAID, int  InvoMastID,int CreditType)
        {
            // SaveIFASotsCredledger runs spSaveIFASotsCredledger and reports the outcome as a
            // number rather than by throwing.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            int isResult = 0;
            Security security = new Security();
            try
            {
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[1] = new SqlParameter("@InvoMastID", SqlDbType.Int);
                parameters[2] = new SqlParameter("@CreditType", SqlDbType.Int);
               
                parameters[0].Value = IFAID;
                parameters[1].Value = InvoMastID;
                parameters[2].Value = CreditType;
              
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spSaveIFASotsCredledger]";

                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                dataLib.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);
                // isResult becomes 1 only after the call returns. Any exception sets it to 0 in
                // the catch, so callers must test the value.
                isResult = 1;
            }
            catch
            {
                isResult = 0;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
            return isResult;
        }


        internal DataSet FetchSotsEmailData(int LastUpdatedOn)
        {
            // FetchSotsEmailData turns the integer LastUpdatedOn into text before binding it as
            // VarChar.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@LastUpdatedOn", SqlDbType.VarChar);
                parameters[0].Value =Convert.ToString(LastUpdatedOn);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spFetchSotsEmailData";            

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);;
               
                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet FetchSotsEmailByMobiOrCustID(int MobiOrCutId)
        {
            // FetchSotsEmailByMobiOrCustID sends its integer argument as text through
            // @MobiOrCutId, the same parameter name CustSubsDtlsGet uses.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@MobiOrCutId", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(MobiOrCutId);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spFetchSotsEmailByMobiOrCustID";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters); ;

                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal void CustDetailUpdate(DataRow masterRow)
        {    

        // CustDetailUpdate updates a customer's master record through spCustDtlsUpdate in one
        // transaction. After committing, it pushes the email, password and names to the customer's
        // own database through UpadUserMast.
        DataLib dataLib = null;
        string sql = string.Empty;
        IDbDataParameter[] parameters = null;
        IDbTransaction transaction = null;
        IDbConnection connection = null;
        Security security = new Security();
            
        try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                //begin the transaction
                connection = dataLib.GetConnection();
                transaction = connection.BeginTransaction();


                //Update IFAMast
                //create parameters              
                parameters = new IDbDataParameter[65];
                // The 65 parameters are created and filled in pairs. The layout matches
                // MasterDetailSave up to @GSTNumb, but the last slot is @GSTRegiDate and there is
                // no BillingName or TradeName.
                parameters[0] = new SqlParameter("@ID", SqlDbType.Int);
                parameters[0].Direction = ParameterDirection.InputOutput;
                 parameters[0].Value = masterRow[0];

                parameters[2] = new SqlParameter("@ARN", SqlDbType.VarChar);
                parameters[2].Value = masterRow[2];
                parameters[1] = new SqlParameter("@Type", SqlDbType.TinyInt);
                parameters[1].Value = masterRow[1];
                parameters[3] = new SqlParameter("@SaluCode", SqlDbType.VarChar);
                parameters[3].Value = masterRow[3];
                parameters[4] = new SqlParameter("@FirsName", SqlDbType.VarChar);
                parameters[4].Value = masterRow[4];
                parameters[5] = new SqlParameter("@MiddName", SqlDbType.VarChar);
                parameters[5].Value = masterRow[5];
                parameters[6] = new SqlParameter("@LastName", SqlDbType.VarChar);
                parameters[6].Value = masterRow[6];
                parameters[7] = new SqlParameter("@FullName", SqlDbType.VarChar);
                parameters[7].Value = masterRow[7];
               
                parameters[8] = new SqlParameter("@CompName", SqlDbType.VarChar);
                parameters[8].Value = masterRow[8];
                parameters[9] = new SqlParameter("@DOB", SqlDbType.DateTime);
                parameters[9].Value = masterRow[9];
                parameters[10] = new SqlParameter("@PAN", SqlDbType.VarChar);
                parameters[10].Value = masterRow[10];
                parameters[11] = new SqlParameter("@StatID", SqlDbType.TinyInt);
                parameters[11].Value = masterRow[11];
                parameters[12] = new SqlParameter("@SubsExpiDate", SqlDbType.SmallDateTime);
                parameters[12].Value =masterRow[12];
                parameters[13] = new SqlParameter("@WebURL", SqlDbType.VarChar);
                parameters[13].Value = masterRow[13];
                parameters[14] = new SqlParameter("@UserName", SqlDbType.VarChar);
                parameters[14].Value = masterRow[14];
                parameters[15] = new SqlParameter("@Password", SqlDbType.VarChar);
                // The password is formed with Encrypt256 keyed on masterRow[27], exactly as in
                // MasterDetailSave. This value is reused later when UpadUserMast is called.
                parameters[15].Value =security.Encrypt256(Convert.ToString(masterRow[27]), Convert.ToString(masterRow[15]));
                parameters[16] = new SqlParameter("@Addr1", SqlDbType.VarChar);
                parameters[16].Value = masterRow[16];
                parameters[17] = new SqlParameter("@Addr2", SqlDbType.VarChar);
                parameters[17].Value = masterRow[17];
                parameters[18] = new SqlParameter("@Addr3", SqlDbType.VarChar);
                parameters[18].Value = masterRow[18];
                parameters[19] = new SqlParameter("@Addr4", SqlDbType.VarChar);
                parameters[19].Value = masterRow[19];
                parameters[20] = new SqlParameter("@City", SqlDbType.VarChar);
                parameters[20].Value = masterRow[20];
                parameters[21] = new SqlParameter("@State", SqlDbType.VarChar);
                parameters[21].Value = masterRow[21];
                parameters[22] = new SqlParameter("@PinCode", SqlDbType.VarChar);
                parameters[22].Value = masterRow[22];
                parameters[23] = new SqlParameter("@TeleNo", SqlDbType.VarChar);
                parameters[23].Value = masterRow[23];
                parameters[24] = new SqlParameter("@MobiNumb", SqlDbType.VarChar);
                parameters[24].Value = masterRow[24];
                parameters[25] = new SqlParameter("@MobiNumb2", SqlDbType.VarChar);
                parameters[25].Value = masterRow[25];
                parameters[26] = new SqlParameter("@LandNumb", SqlDbType.VarChar);
                parameters[26].Value = masterRow[26];
                parameters[27] = new SqlParameter("@EmaiID", SqlDbType.VarChar);
                parameters[27].Value = masterRow[27];
                parameters[28] = new SqlParameter("@EmaiID2", SqlDbType.VarChar);
                parameters[28].Value = masterRow[28];
                parameters[29] = new SqlParameter("@IFADBName", SqlDbType.VarChar);
                // IFADBName also goes through Encrypt256 on this path, whereas MasterDetailSave
                // sends column 29 unchanged.
                parameters[29].Value =security.Encrypt256( Convert.ToString(masterRow[27]), Convert.ToString(masterRow[29]));
                parameters[30] = new SqlParameter("@IFADBCreaDate", SqlDbType.SmallDateTime);
                parameters[30].Value = masterRow[30];
                parameters[31] = new SqlParameter("@StateID", SqlDbType.TinyInt);
                parameters[31].Value = masterRow[31];
                parameters[32] = new SqlParameter("@DomaNameFull", SqlDbType.VarChar);
                parameters[32].Value = masterRow[32];
                parameters[33] = new SqlParameter("@SubDomaName", SqlDbType.VarChar);
                parameters[33].Value = masterRow[33];
                parameters[34] = new SqlParameter("@WEDomaNameFull", SqlDbType.VarChar);
                parameters[34].Value = masterRow[34];
                parameters[35] = new SqlParameter("@WESubDomaName", SqlDbType.VarChar);
                parameters[35].Value = masterRow[35];
                parameters[36] = new SqlParameter("@BACode", SqlDbType.VarChar);
                parameters[36].Value = masterRow[36];
                parameters[37] = new SqlParameter("@AutoImpEmailID", SqlDbType.VarChar);
                parameters[37].Value = masterRow[37];
                parameters[38] = new SqlParameter("@BusiEnag", SqlDbType.VarChar);
                parameters[38].Value = masterRow[38];
                parameters[39] = new SqlParameter("@LifeComp", SqlDbType.VarChar);
                parameters[39].Value = masterRow[39];
                parameters[40] = new SqlParameter("@NonLifeComp", SqlDbType.VarChar);
                parameters[40].Value = masterRow[40];
                parameters[41] = new SqlParameter("@ForgPassQueID", SqlDbType.Int);
                parameters[41].Value = 0;
                parameters[42] = new SqlParameter("@ForgPassQueAnswer", SqlDbType.VarChar);
                // The forgot-password answer is formed the same way as in MasterDetailSave, and
                // @ForgPassQueID is again fixed at 0.
                parameters[42].Value = security.Encrypt256(Convert.ToString(masterRow[27]), Convert.ToString(masterRow[42]));
                parameters[43] = new SqlParameter("@Remarks", SqlDbType.Text);
                parameters[43].Value = masterRow[43];
                parameters[44] = new SqlParameter("@CreaBy", SqlDbType.Int);
                parameters[44].Value = masterRow[44];
                parameters[45] = new SqlParameter("@CreaOn", SqlDbType.SmallDateTime);
                // CreaOn is set to the current time on this update path as well as on the insert
                // path.
                parameters[45].Value =DateTime.Now;
                parameters[46] = new SqlParameter("@ModiOn", SqlDbType.SmallDateTime);
                parameters[46].Value = DateTime.Now;
                parameters[47] = new SqlParameter("@ModiBy", SqlDbType.Int);
                parameters[47].Value = masterRow[44];
                parameters[48] = new SqlParameter("@Mode", SqlDbType.Int);
                parameters[48].Value = masterRow[48];
                parameters[49] = new SqlParameter("@PlanID", SqlDbType.Int);
                parameters[49].Value = masterRow[49];
                parameters[50] = new SqlParameter("@PaymModeID", SqlDbType.VarChar);
                parameters[50].Value = masterRow[50];
                parameters[51] = new SqlParameter("@EcrMagiURL", SqlDbType.VarChar);
                parameters[51].Value = masterRow[51];
                parameters[52] = new SqlParameter("@HomeTempID", SqlDbType.Int);
                parameters[52].Value = masterRow[52];
                parameters[53] = new SqlParameter("@ModuID", SqlDbType.VarChar);
                parameters[53].Value = masterRow[53];
                parameters[54] = new SqlParameter("@OnlinTransID", SqlDbType.Int);
                parameters[54].Value = masterRow[54];
                parameters[55] = new SqlParameter("@ModuLogiCount", SqlDbType.Int);
                parameters[55].Value = masterRow[55];
                parameters[56] = new SqlParameter("@IsSampData", SqlDbType.Int);
                parameters[56].Value = masterRow[56];
                parameters[57] = new SqlParameter("@DealName", SqlDbType.VarChar);
                parameters[57].Value = masterRow[57];
                parameters[58] = new SqlParameter("@LICBranName", SqlDbType.VarChar);
                parameters[58].Value = masterRow[58];
                parameters[59] = new SqlParameter("@OptionID", SqlDbType.Int);
                parameters[59].Value = masterRow[59];
                parameters[60] = new SqlParameter("@Custid", SqlDbType.Int);
                parameters[60].Value = masterRow[60];
                parameters[61] = new SqlParameter("@ForgPassQue", SqlDbType.VarChar);
                parameters[61].Value = masterRow[61];
                parameters[62] = new SqlParameter("@IsDemo", SqlDbType.Int);
                parameters[62].Value = masterRow[62];
                parameters[63] = new SqlParameter("@GSTNumb", SqlDbType.VarChar);
                // GSTNumb comes from column 65, skipping columns 63 and 64, as in
                // MasterDetailSave.
                parameters[63].Value = masterRow[65];
                parameters[64] = new SqlParameter("@GSTRegiDate", SqlDbType.VarChar);


                // The GST registration date is optional. An empty or DBNull masterRow[66] is sent
                // as SQL NULL. Otherwise it is parsed with the current culture and re-emitted with
                // the invariant culture, so day 7 of month 2 becomes "07/Feb/" followed by the
                // year.
                if (string.IsNullOrEmpty(Convert.ToString(masterRow[66])))
                { parameters[64].Value = DBNull.Value; }
                else
                { parameters[64].Value = DateTime.Parse(Convert.ToString(masterRow[66])).ToString("dd/MMM/yyyy", CultureInfo.InvariantCulture); }
                
               
                // The update runs on the transaction, and its row count is kept in a local that is
                // not used afterwards.
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".[spCustDtlsUpdate]";
               
              //execute the update script
                int recordsAffected = dataLib.ExecuteNonQuery(transaction, CommandType.StoredProcedure, sql, parameters);


                //commit the transaction and return result
                transaction.Commit();
                
                // UpadUserMast runs after the commit and outside the transaction. It receives the
                // already-formed password from parameters[15] and the full, first and last names
                // read back from parameters 7, 4 and 6.
                UpadUserMast(Convert.ToString(masterRow[27]), Convert.ToString(parameters[15].Value), Convert.ToString(masterRow[0]), Convert.ToString(parameters[7].Value), Convert.ToString(parameters[4].Value), Convert.ToString(parameters[6].Value));

            }
            catch (SqlException ex)
            {
                //rollback
                if (transaction.Connection != null) transaction.Rollback();
                
                // When a SqlException occurs, the rollback runs only while the transaction still
                // has a connection, and the exception is then rethrown.
                throw;
            }
            catch
            {
                // After a commit, ADO.NET sets the transaction's Connection to null. A failure
                // inside UpadUserMast therefore skips the rollback, and the committed update
                // stays.
                if (transaction.Connection != null) transaction.Rollback();
                throw;              
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

        private string GetIFADBKey(int ifaid)
        {
            // GetIFADBKey returns the DBKEY column of the first row of spGetIFADBKey for a
            // customer. It returns null when there are no rows.
            string DBkey = null;
            DataLib dataLib = null;
            DataTable result = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null; 
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[0].Value = ifaid;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetIFADBKey";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters).Tables[0];
                if (result.Rows.Count > 0)
                    DBkey = Convert.ToString(result.Rows[0]["DBKEY"]);

            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            return DBkey;
        }

        /// <summary>
        /// UpadUserMast writes login details into a per-customer database. It picks the DataLib
        /// source from the customer's stored key and calls spUpadUserMast in a database whose name
        /// is derived from the id.
        /// </summary>
        internal void UpadUserMast(string EmaiID, string Password, string IFAID,string FullName="",string FristName="",string LastName="")
        {

            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            
            try
            {
                // The key is stored in the instance field dbkey, so the last value looked up stays
                // on the object after the call.
                dbkey = GetIFADBKey(Convert.ToInt32(IFAID)); //Retrieve DBKEY and swith DB conn string
                // A null or empty key falls back to the shared source key. Otherwise the
                // customer's own key selects the DataLib connection.
                if (dbkey == null || dbkey == "")
                {
                    dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                else
                {
                    dataLib = new DataLib(dbkey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                }
                // An empty FullName sends only @EmaiID and @Password. Any other value adds
                // @FullName, @FirstName and @LastName, even when those are empty strings.
                if (FullName == "")
                    parameters = new IDbDataParameter[2];
                else
                    parameters = new IDbDataParameter[5];
                //create parameters              

                parameters[0] = new SqlParameter("@EmaiID", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(EmaiID);
                parameters[1] = new SqlParameter("@Password", SqlDbType.VarChar);
                parameters[1].Value = Convert.ToString(Password);
                if (FullName != "")
                {
                    parameters[2] = new SqlParameter("@FullName", SqlDbType.VarChar);
                    parameters[2].Value = Convert.ToString(FullName);
                    parameters[3] = new SqlParameter("@FirstName", SqlDbType.VarChar);
                    parameters[3].Value = Convert.ToString(FristName);
                    parameters[4] = new SqlParameter("@LastName", SqlDbType.VarChar);
                    parameters[4].Value = Convert.ToString(LastName);
                }
                // The id is left-padded with zeros to five characters. For example, "42" gives
                // "00042" and the database name "WM00042", while "123456" already has six
                // characters and gives "WM123456".
                string ifaidPad = IFAID.PadLeft(5, '0');
                // The procedure is resolved inside the per-customer database, not WMAdmin, using
                // the same owner setting.
                sql =  "WM" + ifaidPad + "." + DBSettings.DBObjectOwner + ".spUpadUserMast";


                //execute the update script
                dataLib.ExecuteNonQuery(CommandType.StoredProcedure, sql, parameters);


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

    	internal DataSet GetIFAMastData(long lastUpdatedDT)
        {
            // GetIFAMastData binds a long to a VarChar parameter, so the procedure receives its
            // decimal text form.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@lastUpdatedDT", SqlDbType.VarChar);
                parameters[0].Value = lastUpdatedDT;              
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetIFAMastData";
     

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet ComplimentaryInvoice(string CustID, string Month, string InvoNo, string FreeType, string ProcessType)
        {
            // ComplimentaryInvoice passes all five inputs as strings to spComplimentaryInvoice. It
            // returns the procedure's result sets.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[5];
                parameters[0] = new SqlParameter("@CustID", SqlDbType.VarChar);
                parameters[0].Value = CustID;
                parameters[1] = new SqlParameter("@Month", SqlDbType.VarChar);
                parameters[1].Value = Month;
                parameters[2] = new SqlParameter("@InvoNo", SqlDbType.VarChar);
                parameters[2].Value = InvoNo;
                parameters[3] = new SqlParameter("@FreeType", SqlDbType.VarChar);
                parameters[3].Value = FreeType;
                parameters[4] = new SqlParameter("@ProcessType", SqlDbType.VarChar);
                parameters[4].Value = ProcessType;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spComplimentaryInvoice"; 

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters); ;
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet DeleInvoDeta(int IFAID, int IsDeActive, string InvoMastID)
        {
            // DeleInvoDeta binds the string InvoMastID to a BigInt parameter. Text that is not
            // numeric fails when the command runs, not here.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@IFAID", SqlDbType.Int);
                parameters[0].Value = IFAID;
                parameters[1] = new SqlParameter("@IsDeActive", SqlDbType.TinyInt);
                parameters[1].Value = IsDeActive;
                parameters[2] = new SqlParameter("@InvoMastID", SqlDbType.BigInt);
                parameters[2].Value = InvoMastID;
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spDELEInvoDeta"; 

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);;
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet FetchProfDeta(string LastUpdaDate, string ID)
        {
            // FetchProfDeta sends the last update date and id as strings to spFetchProfDeta.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@LastUpdaDate", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(LastUpdaDate);
                parameters[1] = new SqlParameter("@ID", SqlDbType.VarChar);
                parameters[1].Value = Convert.ToString(ID);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spFetchProfDeta";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet FetchPrintInvoDeta(string InvoDate, int InvoNo)
        {
            // FetchPrintInvoDeta sends the invoice date as text and the invoice number as BigInt.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@InvoDate", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(InvoDate);
                parameters[1] = new SqlParameter("@InvoNo", SqlDbType.BigInt);
                parameters[1].Value = InvoNo;

                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spFetchPrintInvoDeta";          

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);;
               
                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet UpdaPrintInvoDeta(string xmlInvodeta)
        {
            // UpdaPrintInvoDeta passes an XML document as one VarChar string. The procedure is
            // responsible for reading its structure.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@xmlInvodeta", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(xmlInvodeta);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdaPrintInvoDeta"; 

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet ApprGstDeta(string CustID, string GSTNumb, string GSTRegiDate, string Status)
        {
                // ApprGstDeta sends the customer id, GST number, registration date and status as
                // strings to spApprGstDeta. It returns the result sets.
                DataLib dataLib = null;
                string sql = string.Empty;
                IDbDataParameter[] parameters = null;
                DataSet result = null;
                try
                {
                    dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                    parameters = new IDbDataParameter[4];
                    parameters[0] = new SqlParameter("@CustID", SqlDbType.VarChar);
                    parameters[0].Value =Convert.ToString(CustID);
                    parameters[1] = new SqlParameter("@GSTNumb", SqlDbType.VarChar);
                    parameters[1].Value = Convert.ToString(GSTNumb);
                    parameters[2] = new SqlParameter("@GSTRegiDate", SqlDbType.VarChar);
                    parameters[2].Value = Convert.ToString(GSTRegiDate);
                    parameters[3] = new SqlParameter("@Status", SqlDbType.VarChar);
                    parameters[3].Value = Convert.ToString(Status);

                    sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spApprGstDeta"; 

                    //Execute the query
                    result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);;
                    
                    return result;


                }
                catch (SqlException ex)
                {
                    throw;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (dataLib != null)
                    {
                        dataLib.Close();
                        dataLib = null;
                        parameters = null;
                    }
                }
        }

        internal DataSet valsalecode(string Salecode, string Mob, string Name)
        {
            // valsalecode checks a sales code, mobile number and name through spValdServProv.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[3];
                parameters[0] = new SqlParameter("@Salecode", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(Salecode);
                parameters[1] = new SqlParameter("@Mob", SqlDbType.VarChar);
                parameters[1].Value = Convert.ToString(Mob);
                parameters[2] = new SqlParameter("@Name", SqlDbType.VarChar);
                parameters[2].Value = Convert.ToString(Name);


                // This call targets a different database prefix from WMAdmin, with the same owner
                // setting. The DataLib source key is unchanged.
                sql = "MagicSales." + DBSettings.DBObjectOwner + ".spValdServProv";             

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);;
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet WMDirectInvoProc(int CustID, int PlanID, int Discount, int Type, string Value1, string Value2, string Value3, string Value4, string Value5, string IFAID, string TrackID)
        {
            // WMDirectInvoProc passes eleven values to spWMDirectInvoProc. Four are integers, five
            // are the generic Value1 to Value5 strings, and the customer id and tracking id are
            // strings.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[11];
                parameters[0] = new SqlParameter("@CustID", SqlDbType.Int);
                parameters[0].Value = CustID;
                parameters[1] = new SqlParameter("@PlanID", SqlDbType.Int);
                parameters[1].Value = PlanID;
                parameters[2] = new SqlParameter("@Discount", SqlDbType.Int);
                parameters[2].Value = Discount;
                parameters[3] = new SqlParameter("@Type", SqlDbType.Int);
                parameters[3].Value = Type;
                parameters[4] = new SqlParameter("@Value1", SqlDbType.VarChar);
                parameters[4].Value = Value1;
                parameters[5] = new SqlParameter("@Value2", SqlDbType.VarChar);
                parameters[5].Value = Value2;
                parameters[6] = new SqlParameter("@Value3", SqlDbType.VarChar);
                parameters[6].Value = Value3;
                parameters[7] = new SqlParameter("@Value4", SqlDbType.VarChar);
                parameters[7].Value = Value4;
                parameters[8] = new SqlParameter("@Value5", SqlDbType.VarChar);
                parameters[8].Value = Value5;
                parameters[9] = new SqlParameter("@IFAID", SqlDbType.VarChar);
                parameters[9].Value = IFAID;
                parameters[10] = new SqlParameter("@TrackID", SqlDbType.VarChar);
                parameters[10].Value = TrackID;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spWMDirectInvoProc"; 

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters); ;
              
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet CancelInvoice(int CustID, int InvoNo)
        {
            // CancelInvoice sends a customer id and an invoice number, both as Int, to
            // spCancelInvoice.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@CustID", SqlDbType.Int);
                parameters[0].Value = CustID;
                parameters[1] = new SqlParameter("@InvoNo", SqlDbType.Int);
                parameters[1].Value = InvoNo;
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spCancelInvoice"; 

 
                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters); ;
                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet GetGstPrintDeta(string InvoNumb)
        {
            // GetGstPrintDeta calls spGetPrintDeta, a name without GST, for one invoice number
            // string.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[1];
                parameters[0] = new SqlParameter("@InvoNumb", SqlDbType.VarChar);
                parameters[0].Value = Convert.ToString(InvoNumb);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spGetPrintDeta";
                          

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);
              
                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet UpdateWMGSTDetails(string CustID, string CustName, string GSTDate, string GSTID, string InvoNumb)
        {
            // UpdateWMGSTDetails converts CustID with Convert.ToInt64 before any call. Non-numeric
            // text throws FormatException, and the finally block still closes DataLib.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[5];
                parameters[0] = new SqlParameter("@CustID", SqlDbType.BigInt);
                parameters[0].Value = Convert.ToInt64(CustID);
                parameters[1] = new SqlParameter("@CustName", SqlDbType.VarChar);
                parameters[1].Value = Convert.ToString(CustName);
                parameters[2] = new SqlParameter("@GSTDate", SqlDbType.VarChar);
                parameters[2].Value = Convert.ToString(GSTDate);
                parameters[3] = new SqlParameter("@GSTID", SqlDbType.VarChar);
                parameters[3].Value = Convert.ToString(GSTID);
                parameters[4] = new SqlParameter("@InvoNumb", SqlDbType.VarChar);
                parameters[4].Value = Convert.ToString(InvoNumb);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateWMGSTDeta";
  

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters); ;
                return result;


            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }

        internal DataSet UpdateWMVALDDeta(string ProcType, string UDF1, string UDF2, string UDF3, string UDF4, string UDF5, string UDF6, string UDF7, string UDF8, string UDF9, string UDF10)
        {
            // UpdateWMVALDDeta converts ProcType to Int32 and passes the ten UDF strings
            // unchanged. The procedure decides what each slot means for a given ProcType.
            DataLib dataLib = null;
            string sql = string.Empty;
            IDbDataParameter[] parameters = null;
            DataSet result = null;
            try
            {
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameters = new IDbDataParameter[11];
                parameters[0] = new SqlParameter("@ProcType", SqlDbType.Int);
                parameters[0].Value = Convert.ToInt32(ProcType);
                parameters[1] = new SqlParameter("@UDF1", SqlDbType.VarChar);
                parameters[1].Value = Convert.ToString(UDF1);
                parameters[2] = new SqlParameter("@UDF2", SqlDbType.VarChar);
                parameters[2].Value = Convert.ToString(UDF2);
                parameters[3] = new SqlParameter("@UDF3", SqlDbType.VarChar);
                parameters[3].Value = Convert.ToString(UDF3);
                parameters[4] = new SqlParameter("@UDF4", SqlDbType.VarChar);
                parameters[4].Value = Convert.ToString(UDF4);
                parameters[5] = new SqlParameter("@UDF5", SqlDbType.VarChar);
                parameters[5].Value = Convert.ToString(UDF5);
                parameters[6] = new SqlParameter("@UDF6", SqlDbType.VarChar);
                parameters[6].Value = Convert.ToString(UDF6);
                parameters[7] = new SqlParameter("@UDF7", SqlDbType.VarChar);
                parameters[7].Value = Convert.ToString(UDF7);
                parameters[8] = new SqlParameter("@UDF8", SqlDbType.VarChar);
                parameters[8].Value = Convert.ToString(UDF8);
                parameters[9] = new SqlParameter("@UDF9", SqlDbType.VarChar);
                parameters[9].Value = Convert.ToString(UDF9);
                parameters[10] = new SqlParameter("@UDF10", SqlDbType.VarChar);
                parameters[10].Value = Convert.ToString(UDF10);
                sql = "WMAdmin." + DBSettings.DBObjectOwner + ".spUpdateWMVALDDeta"; 

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                    parameters = null;
                }
            }
        }


        internal DataSet AgeCalUpdate(DataRow masterRow)
        {
            DataLib dataLib = null;
            string sql = string.Empty;
            DataSet result = null;
            IDbDataParameter[] parameters = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@Insurer", SqlDbType.VarChar);
                parameters[0].Value = masterRow[0];
                parameters[1] = new SqlParameter("@AgeLogic", SqlDbType.VarChar);
                parameters[1].Value = masterRow[1];
                dataLib = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);

                // The database name here is a fixed literal, not derived from a customer id or a
                // setting. Only the owner part follows DBSettings.
                sql = "WM00022." + DBSettings.DBObjectOwner + ".spAgeLogicSave";

                //Execute the query
                result = dataLib.ExecuteDataset(CommandType.StoredProcedure, sql, parameters);

                return result;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
        }

    }
}
