/*
 * Provides a data-access facade for the IIFAMastDAL and IDEMasterDetailDAL contracts. Each
 * supported method creates a new IFAMastMaster, forwards its arguments to the IFAMastMaster method
 * of the same name, and returns that method's result unchanged, whether a DataSet, DataTable,
 * DataRow, string, number, flag or nothing. The class has no fields, so no state is shared between
 * calls and this class needs no particular call order. Every wrapper catches SqlException and then
 * any other exception only to rethrow it with a bare throw, so the caller receives the original
 * exception and stack trace. Five master-detail members, two of them explicit interface
 * implementations, throw NotSupportedException instead of reaching the master.
 */
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    //To define Namespace
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;
    using SQLHelper = Bralerio.Shared.DataAccess.SQLHelper;
    using IFunctionalityDAL = Bralerio.AppServices.DataAccess.IDAL.VMGold.MF.IIFAMastDAL;

    /// <summary>
    /// Provides DAL functionality 
    /// </summary>
    public class IFAMastDAL : IFunctionalityDAL, Bralerio.AppServices.DataAccess.IDAL.VMGold.IDEMasterDetailDAL
    {
        #region IIFAMastDAL Members
        /// <summary>
        /// Explicit interface implementation, so it can be called only through an
        /// IDEMasterDetailDAL reference and not through an IFAMastDAL variable. Every call,
        /// whatever the key, ends in NotSupportedException, so nothing is deleted through this
        /// class.
        /// </summary>
        bool Bralerio.AppServices.DataAccess.IDAL.VMGold.IDEMasterDetailDAL.DeleteMasterDetail(object primaryKey)
        {
            // The throw happens before any IFAMastMaster is created, so a failed delete here never
            // touches the database.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Gets and returns a data set that contain details
        /// </summary>
        /// <param name="primaryKey">primary key by which details are selected</param>
        /// <returns>data set that contain details</returns>
        public DataSet GetDetailData(object primaryKey)
        {
            string xmlString = string.Empty;
            // A fresh IFAMastMaster per call keeps this method independent of every other call on
            // this class, because nothing is cached or reused between requests.
            IFAMastMaster objIFAMaster = new IFAMastMaster();

            try
            {
                // primaryKey is forwarded as given, so its runtime type and a null key are handled
                // only inside IFAMastMaster. The DataSet it builds, null included, comes back
                // untouched.
                DataSet detailData = objIFAMaster.GetDetailData(primaryKey);
                // The return value is captured before the finally block runs, so clearing
                // objIFAMaster afterwards cannot change what the caller receives.
                return detailData;
            }
            catch (SqlException exception)
            {
                // A bare throw rethrows the same SqlException with its original stack trace, so
                // callers can still see where inside the master the database error arose.
                throw;
            }
            catch
            {
                // Any other exception also propagates unchanged. Nothing is wrapped, logged or
                // swallowed here, and the finally block still runs on the way out.
                throw;
            }
            finally
            {
                // This runs after a normal return and after a rethrow alike. It clears only this
                // method's local reference and calls no dispose or close method on the master.
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Public member that throws NotSupportedException for every sortColumn, null included, so
        /// master key lists cannot be read through this class.
        /// </summary>
        public DataTable GetMasterKeyData(string sortColumn)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Gets and returns a data row that contain master data
        /// </summary>
        /// <param name="primaryKey">primary key by which master is selected</param>
        /// <returns>data row that contain master data</returns>
        public DataRow GetMasterRow(object primaryKey)
        {
            string xmlString = string.Empty;
            // Same per-call master as GetDetailData, and no state is carried between the two. A
            // caller that needs both master row and detail data makes two independent database
            // round trips.
            IFAMastMaster objIFAMaster = new IFAMastMaster();

            try
            {
                // Returns a single DataRow rather than a table. Whether an unknown key yields null
                // or an exception is decided inside IFAMastMaster.GetMasterRow, and this wrapper
                // passes either outcome straight through.
                DataRow masterRow = objIFAMaster.GetMasterRow(primaryKey);
                return masterRow;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Same cleanup as the other wrappers: the local is cleared whether the row was
                // returned or an exception is on its way up.
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Explicit implementation of the IDEMasterDetailDAL validation hook. Any masterDetail row,
        /// null included, ends in NotSupportedException, so code that validates through that
        /// interface gets an exception from this class, not a true or false answer.
        /// </summary>
        bool Bralerio.AppServices.DataAccess.IDAL.VMGold.IDEMasterDetailDAL.ValidateMasterDetail(DataRow masterDetail)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Gets and returns the sub domain name availability result
        /// </summary>
        /// <param name="domainName">sub domain name to check</param>
        /// <param name="ID">This Parameter accept the IFAID.</param>
        /// <returns>availability result</returns>
        public string GetSubDomainNameAvail(string domainName, int ID)
        {
            // Starts as an empty string, but a normal exit always returns the master's result and
            // a failure leaves by exception, so callers never receive this initial value.
            string Result = "";

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Both arguments go through unchanged, so trimming, case handling and an empty or
                // null domainName are all left to IFAMastMaster. The format of the returned
                // availability string is whatever the master produces.
                Result = objIFAMaster.GetSubDomainNameAvail(domainName, ID);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                // Non-SQL failures, such as errors raised inside the master before any query runs,
                // are rethrown the same way as SQL errors.
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns the uniqueness result for an email ID or mobile number
        /// </summary>
        /// <param name="val">value to validate based on type</param>
        /// <param name="IFAID">This Parameter accept the IFAID.</param>
        /// <param name="type">type to differentiate the email ID and mobile number</param>
        /// <returns>validation result</returns>
        public string GetUniqEmailIDMobi(string val, int IFAID, string type)
        {
            string Result = "";

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The wrapper never inspects type, so any type value, recognised or not, reaches
                // the master together with val and IFAID in that order.
                Result = objIFAMaster.GetUniqEmailIDMobi(val, IFAID, type);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns the OTP status.
        /// </summary>
        /// <param name="id">This Parameter accept the ID.</param>
        /// <param name="type">This Parameter accept the OTP type.</param>
        /// <param name="otp">This Parameter accept the OTP.</param>
        /// <returns>OTP status</returns>
        public string GetOtpDetails(int id, int type, string otp)
        {
            string Result = "";
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // id, type and otp reach the master as given. The OTP text is not trimmed or
                // compared here, so the status string reflects only the master's lookup.
                Result = objIFAMaster.GetOtpDetails(id, type, otp);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Saves the OTP details
        /// </summary>
        /// <param name="mobiOTP">This Parameter accept the Mobile OTP Details.</param>
        /// <param name="emailOtp">This Parameter accept the EmailOtp.</param>
        /// <returns>Result</returns>
        public string SaveOtpDetails(string mobiOTP, string emailOtp)
        {
            string Result = "";
            Bralerio.Shared.Security objSecurity = new Bralerio.Shared.Security();

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Both strings go to the master in the same order, mobile value first. Nothing
                // here checks which is which, so callers must keep that order.
                Result = objIFAMaster.SaveOtpDetails(mobiOTP, emailOtp);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Cleanup runs even when SaveOtpDetails throws, so each call leaves no master
                // reference behind in this method.
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data table that contain plan details
        /// </summary>
        /// <param name="typeID">This Parameter accept the Type ID.</param>
        /// <returns>Data Table</returns>
        public DataTable GetPlanMaster(string typeID)
        {
            DataTable DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // typeID stays a string all the way to the master. No parsing happens here, so a
                // non-numeric, empty or null value reaches it unchanged.
                DataSetResult = objIFAMaster.GetPlanMaster(typeID);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data Table that contain module details
        /// </summary>
        /// <param name="id">This Parameter accept the ID.</param>
        /// <returns>Data Table</returns>
        public DataTable GetModuDetails(int id)
        {
            DataTable DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The module table for id is returned as built. An id of zero or a negative id is
                // not rejected here.
                DataSetResult = objIFAMaster.GetModuDetails(id);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain add-on details
        /// </summary>
        /// <param name="id">This Parameter accept the ID.</param>
        /// <param name="type">This Parameter accept the type.</param>
        /// <param name="optionType">This Parameter accept the option type.</param>
        /// <returns>Data Set</returns>
        public DataSet GetAddonDetails(int id, string type, int optionType)
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The three filters id, type and optionType are forwarded in the same order. The
                // number and order of tables in the returned DataSet are set by the master, so
                // callers must index them as the master fills them.
                DataSetResult = objIFAMaster.GetAddonDetails(id, type, optionType);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data Table that contain subscription amount details
        /// </summary>
        /// <param name="ifaid">This Parameter accept the IFAID.</param>
        /// <param name="status">This Parameter accept the status.</param>
        /// <returns>Data Table</returns>
        public DataTable GetSubsAmountMast(int ifaid, int status)
        {
            DataTable DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // ifaid and status together select the subscription amount rows. No default status
                // is applied, so callers must pass the value the master expects.
                DataSetResult = objIFAMaster.GetSubsAmountMast(ifaid, status);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Save Subscription Amount Master Table.
        /// </summary>
        /// <param name="dt">Pass the Parameter as Data Table.</param>
        /// <returns>string.</returns>
        public string SaveSubsAmountMast(DataTable dt)
        {
            string Result = "";

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The whole DataTable goes to the master, which does the saving. This method does
                // not copy, validate or change dt, and it returns the master's result string.
                Result = objIFAMaster.SaveSubsAmountMast(dt);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }


        /// <summary>
        /// Gets and returns a data Table that contain promo details
        /// </summary>
        /// <param name="id">This Parameter accept the ID.</param>
        /// <returns>Data Table</returns>
        public DataTable GetPromoDetails(string id)
        {
            DataTable DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // id is taken as a string and passed on without trimming or parsing.
                DataSetResult = objIFAMaster.GetPromoDetails(id);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Update Promo Details.
        /// </summary>
        /// <param name="dt">Pass the Parameter as Data Table.</param>
        /// <returns>string.</returns>
        public string UpdatePromeDetail(DataTable dt)
        {
            string Result = "";

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Forwards the caller's table for update and returns the master's status string.
                // What text means success is defined by the master, not by this method.
                Result = objIFAMaster.UpdatePromeDetail(dt);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data table that contain date details
        /// </summary>
        /// <returns>Data Table</returns>
        public DataTable getDateDetails()
        {
            DataTable DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Takes no arguments, so every call runs the same master lookup, and any
                // differences between calls come only from the stored data.
                DataSetResult = objIFAMaster.getDateDetails();
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain pricing details
        /// </summary>
        /// <param name="type">This Parameter accept the Type.</param>
        /// <returns>Data Set</returns>
        public DataSet GetPricingDetails(string type)
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // type is the only filter. A null or empty type is forwarded as is rather than
                // mapped to a default.
                DataSetResult = objIFAMaster.GetPricingDetails(type);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain account details.
        /// </summary>
        /// <returns>Data Set.</returns>
        public DataSet AccountDetaGet(int id, string type, int optionType, int IfaID, int ProcType)
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // All five values, ProcType included, go to the master in declaration order. Four
                // of them are ints, so swapping any two of those at a call site still compiles,
                // and argument order must be checked by hand.
                DataSetResult = objIFAMaster.AccountDetaGet(id,type,optionType,IfaID,ProcType);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain customer validation details
        /// </summary>
        /// <param name="type">This Parameter accept the Type.</param>
        /// <returns>Data Set</returns>
        public DataSet GetValidateCustDeta(string type)
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // type alone drives the lookup. The wrapper returns the master's DataSet without
                // reading any table in it.
                DataSetResult = objIFAMaster.GetValidateCustDeta(type);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Save Customer Subscription Details.
        /// </summary>
        /// <param name="detailData">Pass the Parameter as Data Set.</param>
        /// <returns>list of integers.</returns>
        public List<int> SaveSubsDeta(DataSet detailData)
        {
            List<int> Result = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The list of integers is produced by the master and is returned as is, null
                // included. This method neither checks its count nor reads any element.
                Result = objIFAMaster.SaveSubsDeta(detailData);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Inser And Gets Invoice Deta
        /// </summary>
        /// <param name="detailData">Pass the Parameter as Data Set.</param>
        /// <returns>int.</returns>
        public int SaveInvoDeta(DataSet detailData)
        {
            int Result = 0;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The integer comes straight from the master. Its meaning is defined there and is
                // not interpreted here, so zero is returned like any other value.
                Result = objIFAMaster.SaveInvoDeta(detailData);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Update Status for GST Print
        /// </summary>
        /// <param name="InvoMastID">This Parameter accept the Invoice ID.</param>
        public void GSTPrint(int InvoMastID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Nothing is returned, so success shows only as the absence of an exception.
                // Callers cannot learn from here how many invoice rows changed.
                objIFAMaster.GSTPrint(InvoMastID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Company invoice details Save
        /// </summary>
        /// <param name="detailData">This Parameter accept the Invoice Details.</param>
        /// <returns>int.</returns>
        public int OrderDetailSave(DataSet detailData)
        {
            int Result = 0;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Hands the caller's DataSet to the master's save and returns its integer
                // unchanged. The detail data is not inspected here.
                Result = objIFAMaster.OrderDetailSave(detailData);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets Invoice number
        /// </summary>
        /// <param name="InvoMastID">This Parameter accept the Invoice ID.</param>
        /// <returns>Invoice Number.</returns>
        public string GetInvoNo(int InvoMastID)
        {
            string Result = "";

            // This wrapper has no finally block. The master reference simply goes out of scope
            // when the method returns or throws.
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The invoice number comes back as a string, so its formatting is whatever the
                // master returns.
                Result = objIFAMaster.GetInvoNo(InvoMastID);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Gets and returns a data table that retrieves the Plan Rate ID
        /// </summary>
        /// <param name="planid">This Parameter accept the Plan ID.</param>
        /// <param name="type">This Parameter accept the type.</param>
        /// <returns>data table that contain details</returns>
        public DataTable GetPlanRateID(int planid, string type)
        {
            DataTable DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Unlike most wrappers here, the result is stored and then returned after the try
                // block. The outcome is the same, because any exception skips the return and
                // propagates.
                DataSetResult = objIFAMaster.GetPlanRateID(planid, type);
            }
            catch (SqlException)
            {
                // catch (SqlException) with no variable behaves like the other wrappers' typed
                // catch: the bare throw passes the same exception on.
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }

            // Reached only when the master call completed without throwing, so this is always the
            // master's result, null included.
            return DataSetResult;
        }

        /// <summary>
        /// Public master-detail save entry that throws NotSupportedException for any input.
        /// MasterDetailSave below is the method that saves a master row and detail set through the
        /// master.
        /// </summary>
        public bool SaveMasterDetail(DataRow masterRow, DataSet detailData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws NotSupportedException for every inveID and refeNumb, so duplicate checks cannot
        /// be made through this class.
        /// </summary>
        public bool CheckDuplicate(int inveID, string refeNumb)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Save the Master Details
        /// </summary>
        /// <param name="masterRow">This Parameter accept the IFA Master Details.</param>
        /// <param name="detailData">This Parameter accept the Details.</param>
        /// <returns>Result.</returns>
        public string MasterDetailSave(DataRow masterRow, DataSet detailData)
        {
            string Result = "";

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The master row and the detail set go to the master in a single call. This
                // wrapper opens no transaction or connection of its own and returns the master's
                // result string.
                Result = objIFAMaster.MasterDetailSave(masterRow, detailData);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Update Customer Subscription Status
        /// </summary>
        /// <returns>Rows Status.</returns>
        public int UpdateCustSubsStatus(int ifaid, int invoid, int SubsDetaID,
            int SubsModuDetaid, int SubsStatustype)
        {
            int Result = 0;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Five ints are forwarded by position. Because they share a type, a swapped
                // argument at a call site compiles without warning. The returned int is passed
                // back unchanged.
                Result = objIFAMaster.UpdateCustSubsStatus(ifaid, invoid, SubsDetaID,
            SubsModuDetaid, SubsStatustype);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Update Customer ID for WM Subsscription 
        /// </summary>
        /// <param name="ifaid">This Parameter accept the IFAID.</param>
        /// <param name="CustID">This Parameter accept the Customer ID.</param>
        /// <returns>Rows Status.</returns>
        public int UpdaCustID(int ifaid, int CustID)
        {
            int Result = 0;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // ifaid and CustID are both ints passed in that order. Reversing them at a call
                // site would still compile.
                Result = objIFAMaster.UpdaCustID(ifaid, CustID);
                return Result;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Get Customer Subscription Status
        /// </summary>
        /// <param name="ifaid">This Parameter accept the IFAID.</param>
        /// <returns>Data Table.</returns>
        public DataTable getSubsStatus(int ifaid)
        {
            DataTable DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Returns the master's table for one ifaid without reading it, so an empty table
                // and null both pass through.
                DataSetResult = objIFAMaster.getSubsStatus(ifaid);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets Service Tax
        /// </summary>
        /// <returns>Service Tax.</returns>
        public double getServiceTax()
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The double is returned from inside try. The finally block still runs after the
                // value is computed and before control leaves the method, and no rounding is
                // applied here.
                return objIFAMaster.getServiceTax();
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        #region INVOICE
        /// <summary>
        /// StartDate is a string, so its date format must match what the master expects. Nothing
        /// here parses or validates it.
        /// </summary>
        public DataSet FetchInvoDeta(string StartDate)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.FetchInvoDeta(StartDate);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Looks up order data for one TrackID through the master. The string is not trimmed or
        /// checked for null here.
        /// </summary>
        public DataSet GetOrderToInvoice(string TrackID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.GetOrderToInvoice(TrackID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Returns the master's integer for a TrackID unchanged. Callers must read that value as
        /// the master defines it.
        /// </summary>
        public int CheckTrackIDinInvoice(string TrackID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.CheckTrackIDinInvoice(TrackID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Get invoice details based on the mobile number.
        /// </summary>
        /// <param name="MobiNo">This Parameter accept the MobiNo.</param>
        /// <returns>Dataset.</returns>
        public DataSet GetCustDeta(string MobiNo, string FromDate, string ToDate)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // MobiNo, FromDate and ToDate are forwarded as strings in that order. The range is
                // neither parsed here nor checked for a FromDate later than ToDate.
                return objIFAMaster.GetCustDeta(MobiNo, FromDate, ToDate);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Get invoice details based on the invoice number.
        /// </summary>
        /// <param name="InvoNum">This Parameter accept the Invoice Number.</param>
        /// <returns>Dataset.</returns>
        public DataSet GenerateInvoByInvoNumb(string InvoNum)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Returns the master's DataSet for one invoice number without reading or changing
                // it.
                return objIFAMaster.GenerateInvoByInvoNumb(InvoNum);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Update IFAInvoMast.
        /// </summary>
        /// <returns>Dataset.</returns>
        public DataSet UpdateIFAInvoMastByMSInvoID(int InvoMastID, int MSInvoID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // This update still returns a DataSet. InvoMastID and MSInvoID are both ints, so
                // their order at the call site must be checked by hand.
                return objIFAMaster.UpdateIFAInvoMastByMSInvoID(InvoMastID, MSInvoID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// If GST exception and direct customers return true else false.
        /// </summary>
        /// <param name="IFAID">This Parameter accept the IFA ID Get.</param>
        /// <returns>Boolean.</returns>
        public Boolean WMExceHandle(int IFAID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The Boolean is the master's answer for IFAID, returned without change. A false
                // result is a normal answer, not an error.
                return objIFAMaster.WMExceHandle(IFAID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// To Upgrade Subscription
        /// </summary>
        /// <returns>Dataset.</returns>
        public DataSet UpgradeSubsGet(int ifaid, int NewPlanID, string Plantype, int DiscAmt)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // ifaid, NewPlanID, Plantype and DiscAmt go through by position. DiscAmt is an
                // int, so a fractional discount cannot be passed through this signature.
                return objIFAMaster.UpgradeSubsGet(ifaid, NewPlanID, Plantype, DiscAmt);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Returns the master's DataSet for the single string MobiOrCutId, which is not checked
        /// here.
        /// </summary>
        public DataSet CustSubsDtlsGet(string MobiOrCutId)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.CustSubsDtlsGet(MobiOrCutId);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Fetches the master's DataSet for one InvoMastID. This method only reads data; it sends
        /// nothing itself.
        /// </summary>
        public DataSet EmailMastGet(int InvoMastID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.EmailMastGet(InvoMastID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Forwards WallTranID to the master and returns its DataSet without change.
        /// </summary>
        public DataSet CustWalletServiceGet(int WallTranID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.CustWalletServiceGet(WallTranID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain subscription details
        /// </summary>
        /// <param name="IFAID">This Parameter accept the IFAID.</param>
        /// <returns>Data Set</returns>
        public DataSet AddonModuleGet(int IFAID)
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Calls AddonModuleGet on the master. The next method has the same shape but calls
                // AddonModuleServiceGet, so the two are not interchangeable.
                DataSetResult = objIFAMaster.AddonModuleGet(IFAID);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain subscription details
        /// </summary>
        /// <param name="IFAID">This Parameter accept the IFAID.</param>
        /// <returns>Data Set</returns>
        public DataSet AddonModuleServiceGet(int IFAID)
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Only the master method differs from AddonModuleGet above. Arguments, cleanup and
                // exception handling are the same.
                DataSetResult = objIFAMaster.AddonModuleServiceGet(IFAID);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain subscription details
        /// </summary>
        /// <returns>Data Set</returns>
        public DataSet GetIFABreaDeta()
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Takes no arguments, so the whole result set is chosen by the master.
                DataSetResult = objIFAMaster.GetIFABreaDeta();
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain subscription details
        /// </summary>
        /// <param name="IFAID">This Parameter accept the IFAID.</param>
        /// <returns>Data Set</returns>
        public DataSet GetRenewSubsDeta(int IFAID, int PlanID, int DiscAmt, string Type,  int OLDPlanID, int LICAmount, int IsFrom)
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Seven values are forwarded in order. Six of them are ints, so swapping PlanID
                // and OLDPlanID, or any other int pair, still compiles, and positions must be
                // checked at each call site.
                DataSetResult = objIFAMaster.GetRenewSubsDeta(IFAID, PlanID, DiscAmt, Type,  OLDPlanID, LICAmount, IsFrom);
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Gets and returns a data set that contain subscription details
        /// </summary>
        /// <returns>Data Set</returns>
        public DataSet GetSOTSEMAILDeta()
        {
            DataSet DataSetResult = null;

            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // Parameterless read, so every call asks the master for the same result set.
                DataSetResult = objIFAMaster.GetSOTSEMAILDeta();
                return DataSetResult;
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Takes a string TrackID, as GetOrderToInvoice does, but calls a different master method.
        /// </summary>
        public DataSet GetSOTSOrderToInvoice(string TrackID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.GetSOTSOrderToInvoice(TrackID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// result is set inside try and returned after finally. A throw skips the return, so only a
        /// completed master call yields a value.
        /// </summary>
        public int SaveIFASotsCredledger(int IFAID, int InvoMastID, int CreditType)
        {
            int result = 0;
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // IFAID, InvoMastID and CreditType are all ints forwarded by position to the
                // master's ledger save.
                result = objIFAMaster.SaveIFASotsCredledger(IFAID, InvoMastID, CreditType);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
            // Returns the master's integer unchanged. The zero start value is never returned when
            // the call fails, because the exception leaves first.
            return result;
        }

        /// <summary>
        /// LastUpdatedOn is an int, not a date, and reaches the master unchanged.
        /// </summary>
        public DataSet FetchSotsEmailData(int LastUpdatedOn)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.FetchSotsEmailData(LastUpdatedOn);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Takes MobiOrCutId as an int, while CustSubsDtlsGet takes a value of the same name as a
        /// string, so the two are not interchangeable at call sites.
        /// </summary>
        public DataSet FetchSotsEmailByMobiOrCustID(int MobiOrCutId)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.FetchSotsEmailByMobiOrCustID(MobiOrCutId);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Void update: success is the absence of an exception. The caller's DataRow is handed over
        /// as is.
        /// </summary>
        public void CustDetailUpdate(DataRow masterRow)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                objIFAMaster.CustDetailUpdate(masterRow);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        public void UpadUserMast(string EmaiID, string Password, string IFAID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                // The master's method takes six arguments. This wrapper exposes three and fills
                // the last three with empty strings, so those values cannot be set through this
                // path.
                objIFAMaster.UpadUserMast(EmaiID, Password, IFAID,"","","");
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// lastUpdatedDT is an Int64 and is forwarded without conversion.
        /// </summary>
        public DataSet GetIFAMastData(Int64 lastUpdatedDT)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.GetIFAMastData(lastUpdatedDT);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// All five values are strings, including Month and the invoice number, so any parsing
        /// happens in the master.
        /// </summary>
        public DataSet ComplimentaryInvoice(string CustID, string Month, string IncoiceNo, string FreeType, string ProcessType)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.ComplimentaryInvoice(CustID, Month, IncoiceNo, FreeType, ProcessType);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// IsDeActive is an int rather than a bool, so any value, not just 0 or 1, reaches the
        /// master. InvoMastID is a string here, unlike the int InvoMastID taken by GSTPrint and
        /// GetInvoNo.
        /// </summary>
        public DataSet DeleInvoDeta(int IFAID, int IsDeActive, string InvoMastID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.DeleInvoDeta(IFAID, IsDeActive, InvoMastID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// LastUpdaDate and ID are both strings and are forwarded in that order, unparsed.
        /// </summary>
        public DataSet FetchProfDeta(string LastUpdaDate, string ID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.FetchProfDeta(LastUpdaDate, ID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// InvoDate is a string and InvoNo an int, and both go through unchanged.
        /// </summary>
        public DataSet FetchPrintInvoDeta(string InvoDate, int InvoNo)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.FetchPrintInvoDeta(InvoDate, InvoNo);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Takes the invoice data as one XML string. It is not parsed or validated here, so
        /// malformed XML is handled, if at all, by the master or the database.
        /// </summary>
        public DataSet UpdaPrintInvoDeta(string xmlInvodeta)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.UpdaPrintInvoDeta(xmlInvodeta);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// The four GST values are strings, including the registration date, and none is checked
        /// here before the master call.
        /// </summary>
        public DataSet ApprGstDeta(string CustID, string GSTNumb, string GSTRegiDate, string Status)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.ApprGstDeta(CustID, GSTNumb, GSTRegiDate, Status);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Forwards Salecode, Mob and Name in that order and returns the master's DataSet, whose
        /// tables this method does not read.
        /// </summary>
        public DataSet valsalecode(string Salecode, string Mob, string Name)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.valsalecode(Salecode, Mob, Name);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Eleven values go to the master in the same order. Value1 to Value5 are plain strings
        /// whose meaning is set by the master, so each must sit in the position the master reads.
        /// </summary>
        public DataSet WMDirectInvoProc(int CustID, int PlanID, int Discount, int Type, string Value1, string Value2,
            string Value3, string Value4, string Value5, string IFAID, string TrackID)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.WMDirectInvoProc(CustID, PlanID, Discount, Type, Value1, Value2,
                 Value3, Value4, Value5, IFAID, TrackID);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// CustID and InvoNo are both ints, so their order at the call site must be checked by
        /// hand.
        /// </summary>
        public DataSet CancelInvoice(int CustID, int InvoNo)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.CancelInvoice(CustID, InvoNo);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Takes the invoice number as a string and returns the master's DataSet unchanged.
        /// </summary>
        public DataSet GetGstPrintDeta(string InvoNumb)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.GetGstPrintDeta(InvoNumb);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// All five values, including the GST date, are strings forwarded by position.
        /// </summary>
        public DataSet UpdateWMGSTDetails(string CustID, string CustName, string GSTDate, string GSTID, string InvoNumb)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.UpdateWMGSTDetails(CustID, CustName, GSTDate, GSTID, InvoNumb);
            }
            catch (SqlException exception)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Eleven strings, ProcType and then UDF1 to UDF10, are forwarded by position. Because they
        /// share one type, any misordering at a call site still compiles.
        /// </summary>
        public DataSet UpdateWMVALDDeta(string ProcType, string UDF1, string UDF2, string UDF3, string UDF4, string UDF5, string UDF6, string UDF7, string UDF8, string UDF9, string UDF10)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.UpdateWMVALDDeta(ProcType, UDF1, UDF2, UDF3, UDF4, UDF5, UDF6, UDF7, UDF8, UDF9, UDF10);
            }
            catch (SqlException exception)

            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        /// <summary>
        /// Like CustDetailUpdate it takes a DataRow, but this update returns the master's DataSet
        /// instead of nothing.
        /// </summary>
        public DataSet AgeCalUpdate(DataRow masterRow)
        {
            IFAMastMaster objIFAMaster = new IFAMastMaster();
            try
            {
                return objIFAMaster.AgeCalUpdate(masterRow);
            }
            catch (SqlException exception)

            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (objIFAMaster != null)
                {
                    objIFAMaster = null;
                }
            }
        }

        #endregion
    }
}
