/*
 * Answers license checks by delegating each call from IchecklicenseDAL to a fresh
 * IchecklicenseMaster. One path turns an encrypted domain token into "IFAID~" plus a value
 * re-encrypted with that IFA's token. Another looks up an IFA and customer ID from credentials,
 * and a third reports whether an IFA's license includes add-on 7 or 8. The lookups run through
 * stored procedures in WMAdmin on the default source key, and every error is rethrown unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using System.Configuration;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MF;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    /// <summary>
    /// Creation Date:  06/04/2020
    /// </summary>
    public class IchecklicenseDAL : Bralerio.AppServices.DataAccess.IDAL.VMGold.MF.IIchecklicense
    {
        /// <summary>
        /// Passes domainName straight to IchecklicenseMaster.GetDecryptLicense and returns its
        /// text; the finally block only drops the local reference.
        /// </summary>
        public string GetDecryptLicense(string domainName)
        {
            string strRet = "";
            IchecklicenseMaster CSObj = new IchecklicenseMaster();
            try
            {
                strRet = CSObj.GetDecryptLicense(domainName);
                return strRet;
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
                if (CSObj != null)
                {
                    CSObj = null;
                }
            }

        }

        /// <summary>
        /// Returns "IFAID~CustID" from IchecklicenseMaster for the given credentials, or "0~0" or
        /// "" as that method decides.
        /// </summary>
        public string GetIFAID(string ID,string Pass)
        {
            string strRet = "";
            IchecklicenseMaster CSObj = new IchecklicenseMaster();
            try
            {
                strRet = CSObj.GetIFAID(ID,Pass);
                return strRet;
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
                if (CSObj != null)
                {
                    CSObj = null;
                }
            }

        }

        /// <summary>
        /// Returns 1 when the IFA holds add-on 7 or 8 and 0 otherwise, as computed by
        /// IchecklicenseMaster.GetCheckLicense.
        /// </summary>
        public int GetCheckLicense(int GetIFAID)
        {
            int strRet=0;
            IchecklicenseMaster CSObj = new IchecklicenseMaster();
            try
            {
                strRet = CSObj.GetCheckLicense(GetIFAID);
                return strRet;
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
                if (CSObj != null)
                {
                    CSObj = null;
                }
            }

        }
        
    }

    /// <summary>
    /// Does the actual work for IchecklicenseDAL. It keeps no fields, so each call builds its own
    /// Security object or DataLib.
    /// </summary>
    public class IchecklicenseMaster
    {
        internal string GetDecryptLicense(string domainName)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            IDbDataParameter[] parameters = null;
            string strReturn = "";
            string orgToken = "";
            string token = "";
            string key = "";
            string Domain="";
            string IFAID="";
            string RetVal="";
            string RetValNew="";
            Security objSecurity = null;
            try
            {
                objSecurity = new Security();

                Domain = Convert.ToString(domainName);
                    
                key = "<DECRYPTION_KEY>";
                // The decrypted text must hold an IFA ID and a token separated by "~", with the ID
                // first.
                orgToken = objSecurity.VBDecrypt(key, domainName);
                string sarray = orgToken;

                string[] arrayString = sarray.Split(new string[] { "~" }, StringSplitOptions.None);
                // A decrypted text with no "~" leaves only one element, so reading index 1 throws
                // IndexOutOfRangeException.
                token = arrayString[1];
                IFAID = arrayString[0];
                // The IFA ID is encrypted with the token as the second argument. For a decrypted
                // text "17~abc", this is Encrypt256("17", "abc").
                RetVal = objSecurity.Encrypt256(IFAID, token);
                // The plain ID is kept in front so the caller can read it without decrypting, e.g.
                // "17~" followed by the encrypted value.
                RetValNew = arrayString[0] + "~" + RetVal;
                return RetValNew;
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
        /// Looks up an IFA by ID and Pass through GetIFAForLicense in WMAdmin and formats the first
        /// row it returns.
        /// </summary>
        internal string GetIFAID(string ID,string Pass)
        {
            DataLib LibObj = null;
            string strFunction = string.Empty;
            IDbDataParameter[] parameters = null;
            string IFAID = "";
            DataSet dsResult = null;

            string strCustid="";
            string strCheck = "";
            Security objSecurity = null;
            try
            {
                parameters = new IDbDataParameter[2];
                parameters[0] = new SqlParameter("@ID", SqlDbType.VarChar);
                parameters[1] = new SqlParameter("@Pass", SqlDbType.VarChar);
                parameters[0].Value = ID;
                parameters[1].Value = Pass;
                

                LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strFunction = "WMAdmin." + DBSettings.DBObjectOwner + ".[GetIFAForLicense]";
                dsResult = LibObj.ExecuteDataset(CommandType.StoredProcedure, strFunction, parameters);

                // Reads Tables[0], so the procedure must return at least one result set. When it
                // has no rows, the method returns "".
                if (dsResult.Tables[0].Rows.Count > 0)
                {
                    IFAID = Convert.ToString(dsResult.Tables[0].Rows[0]["IFAID"]);
                    strCustid = Convert.ToString(dsResult.Tables[0].Rows[0]["CustID"]);

                    // If either ID is empty, including a DBNull cell read as "", the result is
                    // "0~0" instead of a half-filled pair.
                    if (IFAID == "" || strCustid == "")
                    {
                        strCheck = 0 + "~" + 0;
                    }

                    else
                    {
                        // For example, IFAID 17 and CustID 5 give "17~5".
                        strCheck = IFAID + "~" + strCustid;
                    }
                    
                }
                return strCheck;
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
        /// Checks the second result set from spgetLicenseDetails for add-on IDs 7 or 8, returning 1
        /// if one is found and 0 otherwise.
        /// </summary>
        internal int GetCheckLicense(int GetIFAID)
        {

            DataLib LibObj = null;
            string strFunction = string.Empty;
            IDbDataParameter[] parameters = null;
            int strRet = 0;
            int strRetAddOn = 0;
            DataSet dsResult = null;
            try
            {
                parameters = new IDbDataParameter[1];
                // The parameter is declared VarChar and given the int IFA ID, which SqlParameter
                // sends as text.
                parameters[0] = new SqlParameter("@Ifaid", SqlDbType.VarChar);
                parameters[0].Value = GetIFAID;


                LibObj = new DataLib(DBSettings.DBSourceKey, ConfigurationManager.AppSettings["ConfigFilePath"]);
                strFunction = "WMAdmin." + DBSettings.DBObjectOwner + ".[spgetLicenseDetails]";
                dsResult = LibObj.ExecuteDataset(CommandType.StoredProcedure, strFunction, parameters);

                // Only Tables[1] is read, so the procedure must return at least two result sets.
                // An empty second table returns 0.
                if (dsResult.Tables[1].Rows.Count > 0)
                {
                    for (int i = 0; i < dsResult.Tables[1].Rows.Count; i++)
                    {
                        // A DBNull AddonID makes Convert.ToInt32 throw InvalidCastException.
                        strRet = Convert.ToInt32(dsResult.Tables[1].Rows[i]["AddonID"]);
                        // The loop stops at the first 7 or 8, so for rows 3, 8 and 7 the result is
                        // 1 after the second row. Rows 3 and 5 give 0.
                        if (strRet == 7 ||strRet==8)
                        {
                            strRetAddOn = 1;
                            break;
                        }
                        else
                        {
                            strRetAddOn = 0;
                        }
                    }
                }
                return strRetAddOn;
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
        
    }

}
