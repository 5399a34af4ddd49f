-- WMAdmin: shared base tables
CREATE TABLE IFAMast (IFAID INT PRIMARY KEY, CustID VARCHAR(20) NULL, IFAName VARCHAR(200) NULL, CompanyName VARCHAR(200) NULL, EmailID VARCHAR(200) NULL, MobileNo VARCHAR(20) NULL,
 LoginID VARCHAR(100) NULL, Password VARCHAR(100) NULL, SubDomainName VARCHAR(100) NULL, DBName VARCHAR(50) NULL, DBKey VARCHAR(100) NULL, StatID INT NULL, IsActive BIT DEFAULT (1), CreatedDate DATETIME DEFAULT (GETDATE()),
 Type TINYINT NULL, ARN VARCHAR(50) NULL, SaluCode VARCHAR(10) NULL, FirsName VARCHAR(100) NULL, MiddName VARCHAR(100) NULL, LastName VARCHAR(100) NULL, DOB DATETIME NULL, PAN VARCHAR(20) NULL,
 SubsExpiDate DATETIME NULL, WebURL VARCHAR(200) NULL, Addr1 VARCHAR(200) NULL, Addr2 VARCHAR(200) NULL, Addr3 VARCHAR(200) NULL, Addr4 VARCHAR(200) NULL, City VARCHAR(100) NULL,
 State VARCHAR(100) NULL, PinCode VARCHAR(10) NULL, TeleNo VARCHAR(20) NULL, MobiNumb2 VARCHAR(20) NULL, LandNumb VARCHAR(20) NULL, EmaiID2 VARCHAR(200) NULL, IFADBCreaDate DATETIME NULL,
 StateID TINYINT NULL, DomaNameFull VARCHAR(200) NULL, WEDomaNameFull VARCHAR(200) NULL, WESubDomaName VARCHAR(100) NULL, BACode VARCHAR(50) NULL, AutoImpEmailID VARCHAR(200) NULL,
 BusiEnag VARCHAR(200) NULL, LifeComp VARCHAR(500) NULL, NonLifeComp VARCHAR(500) NULL, ForgPassQueID INT NULL, ForgPassQueAnswer VARCHAR(500) NULL, Remarks VARCHAR(MAX) NULL, CreaBy INT NULL,
 ModiOn DATETIME NULL, ModiBy INT NULL, Mode INT NULL, PlanID INT NULL, PaymModeID VARCHAR(20) NULL, EcrMagiURL VARCHAR(200) NULL, HomeTempID INT NULL, ModuID VARCHAR(200) NULL,
 OnlinTransID INT NULL, ModuLogiCount INT NULL, IsSampData INT NULL, DealName VARCHAR(200) NULL, LICBranName VARCHAR(200) NULL, OptionID INT NULL, ForgPassQue VARCHAR(200) NULL, IsDemo INT NULL,
 GSTNumb VARCHAR(50) NULL, GSTRegiDate VARCHAR(30) NULL, GSTStatus VARCHAR(10) NULL, BillingName VARCHAR(200) NULL, TradeName VARCHAR(200) NULL)
GO
CREATE TABLE IFASubsDeta (SubsDetaID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, PlanID INT, PlanRateID INT, SubsType VARCHAR(10) NULL, OptiID INT NULL, StarDate DATETIME NULL, ExpiDate DATETIME NULL,
 Status INT NULL, Remark VARCHAR(500) NULL, IsActive INT DEFAULT (1), InvoMastID INT NULL, CoolDate DATETIME NULL, CreaOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE IFASubsModuDeta (SubsModuDetaID INT IDENTITY(1,1) PRIMARY KEY, SubsDetaID INT, LoginCount INT NULL, AddOnModuelID INT, IsCanc INT NULL, CancDate DATETIME NULL, Status INT DEFAULT (1), CreaDate DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE CustWallDeta (WallTranID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, InvoMastID INT NULL, AddonID VARCHAR(100) NULL, Amount INT, ServiceTax INT, CreaOn DATETIME DEFAULT (GETDATE()), IsDone INT DEFAULT (0))
GO
CREATE TABLE InvoMast (InvoMastID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, PlanID INT NULL, PlanRateID INT NULL, SalesID INT NULL, InvoNo INT, InvoDate DATETIME DEFAULT (GETDATE()), InvoAmount INT,
 TotaDiscount INT DEFAULT (0), ServTax INT DEFAULT (0), TotalPlanAmount INT NULL, TrackID VARCHAR(100) NULL, IFAPromID INT NULL, InvoProcType INT NULL, DiscUpda INT DEFAULT (0), GSTPrinted INT DEFAULT (0),
 MSInvoID INT NULL, IsActive INT DEFAULT (1), IsCanc INT DEFAULT (0), CancDate DATETIME NULL, FreeType VARCHAR(50) NULL, FreeMonths INT NULL, GSTName VARCHAR(200) NULL, GSTNumb VARCHAR(50) NULL, GSTDate DATETIME NULL)
GO
CREATE TABLE InvoDeta (InvoDetaID INT IDENTITY(1,1) PRIMARY KEY, InvoMastID INT, AddonID INT, Amount INT, PromCode VARCHAR(50) NULL, Discount INT NULL, LoginCount INT NULL, OthrAdju INT NULL, NetAmount INT NULL, AdjufromIvoID INT NULL)
GO
CREATE TABLE ServTaxMast (ServTaxID INT IDENTITY(1,1) PRIMARY KEY, TaxRate DECIMAL(5,2), FromDate DATETIME)
GO
-- WMAdmin: auto-import subscriptions, AUM reconciliation runs, mismatched folios, WBR2A, SIP, RTA requests (AutoSubsMastDAL)
CREATE TABLE AutoImportSubsLog (AutoSubsID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, DistID INT DEFAULT (0), RegiID INT DEFAULT (0), RefeNumb VARCHAR(50) NULL,
  ProcStat TINYINT DEFAULT (0), CreatedOn DATETIME DEFAULT (GETDATE()), ProcessedOn DATETIME NULL)
GO
CREATE TABLE AutoSubsLogDeta (AutoSubsLogDetaID INT IDENTITY(1,1) PRIMARY KEY, AutoSubsID INT, Msg VARCHAR(MAX), FileName VARCHAR(500), ErrorMsg VARCHAR(MAX), LogDate DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE AutoAUMLog (AutoAUMID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, DistID INT DEFAULT (0), Flag VARCHAR(20) NULL, ProcStat TINYINT DEFAULT (0), Msg VARCHAR(MAX) NULL,
  MailStat BIT DEFAULT (0), MailMsg VARCHAR(MAX) NULL, ReceFlag BIT DEFAULT (0), AfterMisCoun INT NULL, WBR2ACount INT DEFAULT (0), WBR2ARefeNumb VARCHAR(50) NULL,
  WBR2ARemarks VARCHAR(500) NULL, Remarks VARCHAR(MAX) NULL, CreatedOn DATETIME DEFAULT (GETDATE()), ProcessedOn DATETIME NULL)
GO
CREATE TABLE UMUploadFileLog (UMUploadID INT IDENTITY(1,1) PRIMARY KEY, AutoAUMID INT, FileName VARCHAR(500), UploadedOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE AutoMisMatcFoliRequtLog (RequtLogID INT IDENTITY(1,1) PRIMARY KEY, AutoAUMID INT, RegistrarID INT, IFAID INT, DistributorID INT, FoliID INT, FundID INT,
  FoliNumb VARCHAR(30), AMCShorName VARCHAR(50), CreatedOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE AutoSIPLog (AutoSIPID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, DistID INT DEFAULT (0), RegiID INT DEFAULT (0), ProcStat TINYINT DEFAULT (0), Msg VARCHAR(MAX) NULL,
  MissingSIPCount INT NULL, CreatedOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE AutoSIPInceList (AutoSIPInceID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, DistID INT DEFAULT (0), ProcStat TINYINT DEFAULT (0), Msg VARCHAR(MAX) NULL, CreatedOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE RTARequestLog (RequID INT IDENTITY(1,1) PRIMARY KEY, RTA VARCHAR(20), IFAID INT, RequDate DATETIME DEFAULT (GETDATE()), RefeNumb VARCHAR(50) NULL, Remarks VARCHAR(500) NULL)
GO
CREATE TABLE IFASupportDetails (IFAID INT PRIMARY KEY, RMName VARCHAR(200) NULL, RMMobileNo VARCHAR(20) NULL, RMDirectMobileNo VARCHAR(20) NULL, RMBoardMobileNo VARCHAR(20) NULL,
  RMEmailID VARCHAR(200) NULL, AMCompanyName VARCHAR(200) NULL, AMName VARCHAR(200) NULL, AMMobileNo VARCHAR(20) NULL, AMEmailID VARCHAR(200) NULL)
GO
CREATE PROCEDURE [dbo].[spGetAutoSubsIFAList] @IFAID INT = NULL
AS
BEGIN
  SELECT s.AutoSubsID, s.IFAID, m.IFAName, m.EmailID, s.DistID, s.RegiID, s.RefeNumb, s.CreatedOn FROM AutoImportSubsLog s LEFT JOIN IFAMast m ON m.IFAID = s.IFAID
  WHERE s.ProcStat = 0 AND (@IFAID IS NULL OR s.IFAID = @IFAID) ORDER BY s.AutoSubsID
END
GO
CREATE PROCEDURE [dbo].[spSaveAutoSubsLog] @AutoSubsID VARCHAR(20), @Msg VARCHAR(MAX), @FileName VARCHAR(500), @ErrorMsg VARCHAR(MAX)
AS
BEGIN
  INSERT INTO AutoSubsLogDeta (AutoSubsID, Msg, FileName, ErrorMsg) VALUES (CAST(@AutoSubsID AS INT), @Msg, @FileName, @ErrorMsg)
END
GO
CREATE PROCEDURE [dbo].[spUpdateAutoImportSubsLog] @AutoSubsID VARCHAR(20)
AS
BEGIN
  UPDATE AutoImportSubsLog SET ProcStat = 1, ProcessedOn = GETDATE() WHERE AutoSubsID = CAST(@AutoSubsID AS INT)
END
GO
CREATE PROCEDURE [dbo].[spGetWMFileImportStatus] @RefeNo VARCHAR(50), @IFAID INT, @RegiID INT
AS
BEGIN
  SELECT s.AutoSubsID, s.ProcStat, d.FileName, d.Msg, d.ErrorMsg, d.LogDate FROM AutoImportSubsLog s INNER JOIN AutoSubsLogDeta d ON d.AutoSubsID = s.AutoSubsID
  WHERE s.RefeNumb = @RefeNo AND s.IFAID = @IFAID AND s.RegiID = @RegiID ORDER BY d.AutoSubsLogDetaID
END
GO
CREATE PROCEDURE [dbo].[SpCreatAutoAUMImportSubscriptionLogDataManual] @IFAID INT, @Flag VARCHAR(20), @DistID VARCHAR(20) = NULL
AS
BEGIN
  INSERT INTO AutoAUMLog (IFAID, DistID, Flag) VALUES (@IFAID, ISNULL(CAST(NULLIF(@DistID, '') AS INT), 0), @Flag)
END
GO
CREATE PROCEDURE [dbo].[spGetAutoAUMList]
AS
BEGIN
  SELECT AutoAUMID, IFAID, DistID, Flag, CreatedOn FROM AutoAUMLog WHERE ProcStat = 0 ORDER BY AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spUpdateAUMAutoImportSubsLog] @AutoAUMID VARCHAR(20), @Msg VARCHAR(MAX)
AS
BEGIN
  UPDATE AutoAUMLog SET ProcStat = 1, Msg = @Msg, ProcessedOn = GETDATE() WHERE AutoAUMID = CAST(@AutoAUMID AS INT)
END
GO
CREATE PROCEDURE [dbo].[spGetAUMMissMatcMailList]
AS
BEGIN
  SELECT AutoAUMID, IFAID, DistID, Msg, AfterMisCoun FROM AutoAUMLog WHERE ProcStat = 1 AND MailStat = 0 ORDER BY AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spUpdateAutoAUMMailStatus] @AutoAUMID VARCHAR(20), @Msg VARCHAR(MAX)
AS
BEGIN
  UPDATE AutoAUMLog SET MailStat = 1, MailMsg = @Msg WHERE AutoAUMID = CAST(@AutoAUMID AS INT)
END
GO
CREATE PROCEDURE [dbo].[spSaveAutoAUMAfterMisCount] @AutoAUMID INT, @AfterMisCoun INT
AS
BEGIN
  UPDATE AutoAUMLog SET AfterMisCoun = @AfterMisCoun WHERE AutoAUMID = @AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spGetAUMMailListAfter] @AutoAUMID INT
AS
BEGIN
  SELECT l.AutoAUMID, l.IFAID, l.DistID, l.AfterMisCoun, (SELECT COUNT(*) FROM AutoMisMatcFoliRequtLog f WHERE f.AutoAUMID = l.AutoAUMID) AS RequtFoliCount
  FROM AutoAUMLog l WHERE l.AutoAUMID = @AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spGetPendingAUMFileReceFlag]
AS
BEGIN
  SELECT AutoAUMID, IFAID, DistID FROM AutoAUMLog WHERE ProcStat = 1 AND ReceFlag = 0 ORDER BY AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spUpdateAUMReceFlagUtili] @AutoAUMID INT
AS
BEGIN
  UPDATE AutoAUMLog SET ReceFlag = 1 WHERE AutoAUMID = @AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spGetAutoAumTranList]
AS
BEGIN
  SELECT l.AutoAUMID, l.IFAID, l.DistID, COUNT(*) AS FoliCount FROM AutoAUMLog l INNER JOIN AutoMisMatcFoliRequtLog f ON f.AutoAUMID = l.AutoAUMID
  WHERE l.ReceFlag = 0 GROUP BY l.AutoAUMID, l.IFAID, l.DistID ORDER BY l.AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spCheckInUMUploadFileLog] @AutoAUMID VARCHAR(20)
AS
BEGIN
  SELECT UMUploadID, FileName, UploadedOn FROM UMUploadFileLog WHERE AutoAUMID = CAST(@AutoAUMID AS INT)
END
GO
CREATE PROCEDURE [dbo].[spLogAutoAUMReconError] @AutoAUMID INT, @Remarks VARCHAR(MAX)
AS
BEGIN
  UPDATE AutoAUMLog SET ProcStat = 2, Remarks = @Remarks WHERE AutoAUMID = @AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spResetAutoAUMReconLogStatus] @AutoAUMID INT, @Remarks VARCHAR(MAX)
AS
BEGIN
  UPDATE AutoAUMLog SET ProcStat = 0, Remarks = @Remarks WHERE AutoAUMID = @AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spSaveAutoMisMatcFoliRequtLog] @AutoAUMID INT, @registrarID INT, @IFAID INT, @distributorID INT, @FoliID INT, @FundID INT, @FoliNumb VARCHAR(30), @AMCShorName VARCHAR(50)
AS
BEGIN
  INSERT INTO AutoMisMatcFoliRequtLog (AutoAUMID, RegistrarID, IFAID, DistributorID, FoliID, FundID, FoliNumb, AMCShorName)
  VALUES (@AutoAUMID, @registrarID, @IFAID, @distributorID, @FoliID, @FundID, @FoliNumb, @AMCShorName)
END
GO
CREATE PROCEDURE [dbo].[spGetAutoAumTranFoliList] @AutoAUMID INT
AS
BEGIN
  SELECT RequtLogID, RegistrarID, DistributorID, FoliID, FundID, FoliNumb, AMCShorName FROM AutoMisMatcFoliRequtLog WHERE AutoAUMID = @AutoAUMID ORDER BY FoliNumb
END
GO
CREATE PROCEDURE [dbo].[spWBR2AforImmediateRequestGet]
AS
BEGIN
  SELECT AutoAUMID AS WBR2ALogID, IFAID, DistID, WBR2ACount FROM AutoAUMLog WHERE WBR2ACount > 0 AND WBR2ARefeNumb IS NULL ORDER BY AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spWBR2AforImmediateRequestUpdate] @logid INT, @referenceNo VARCHAR(50), @Remarks VARCHAR(500)
AS
BEGIN
  UPDATE AutoAUMLog SET WBR2ARefeNumb = @referenceNo, WBR2ARemarks = @Remarks WHERE AutoAUMID = @logid
END
GO
CREATE PROCEDURE [dbo].[spGetTranFoliListforWBR2A] @WBR2AlogID INT
AS
BEGIN
  SELECT f.FoliNumb, f.AMCShorName, f.FoliID, f.FundID, l.WBR2ARefeNumb FROM AutoMisMatcFoliRequtLog f INNER JOIN AutoAUMLog l ON l.AutoAUMID = f.AutoAUMID
  WHERE f.AutoAUMID = @WBR2AlogID ORDER BY f.FoliNumb
END
GO
CREATE PROCEDURE [dbo].[spGetAutoSIPist]
AS
BEGIN
  SELECT AutoSIPID, IFAID, DistID, RegiID, CreatedOn FROM AutoSIPLog WHERE ProcStat = 0 ORDER BY AutoSIPID
END
GO
CREATE PROCEDURE [dbo].[spUpdateSIPAutoImportSubsLog] @AutoSIPID VARCHAR(20), @Msg VARCHAR(MAX), @MissingSIPCount INT
AS
BEGIN
  UPDATE AutoSIPLog SET ProcStat = 1, Msg = @Msg, MissingSIPCount = @MissingSIPCount WHERE AutoSIPID = CAST(@AutoSIPID AS INT)
END
GO
CREATE PROCEDURE [dbo].[spGetAutoSIPInceptionList]
AS
BEGIN
  SELECT AutoSIPInceID, IFAID, DistID, CreatedOn FROM AutoSIPInceList WHERE ProcStat = 0 ORDER BY AutoSIPInceID
END
GO
CREATE PROCEDURE [dbo].[spUpdateAutoSIPInceptionList] @AutoSIPID INT, @Msg VARCHAR(MAX)
AS
BEGIN
  UPDATE AutoSIPInceList SET ProcStat = 1, Msg = @Msg WHERE AutoSIPInceID = @AutoSIPID
END
GO
CREATE PROCEDURE [dbo].[spGetRTASummary] @DateOfRequest DATETIME
AS
BEGIN
  SELECT RTA, COUNT(*) AS TotalRequests, SUM(CASE WHEN RefeNumb IS NULL THEN 1 ELSE 0 END) AS PendingRequests FROM RTARequestLog
  WHERE CONVERT(DATE, RequDate) = CONVERT(DATE, @DateOfRequest) GROUP BY RTA ORDER BY RTA
END
GO
CREATE PROCEDURE [dbo].[spGetRTADetail] @RequDate DATE, @RTA VARCHAR(20), @Flag VARCHAR(10)
AS
BEGIN
  SELECT RequID, IFAID, RTA, RequDate, RefeNumb, Remarks FROM RTARequestLog
  WHERE CONVERT(DATE, RequDate) = @RequDate AND RTA = @RTA
    AND ((@Flag = 'P' AND RefeNumb IS NULL) OR (@Flag = 'D' AND RefeNumb IS NOT NULL) OR @Flag NOT IN ('P', 'D'))
  ORDER BY RequID
END
GO
CREATE PROCEDURE [dbo].[sp_CAMSRequestGet]
AS
BEGIN
  SELECT RequID, IFAID, RequDate FROM RTARequestLog WHERE RTA = 'CAMS' AND RefeNumb IS NULL ORDER BY RequID
END
GO
CREATE PROCEDURE [dbo].[sp_CAMSRequestUpdate] @logid INT, @referenceNo VARCHAR(50), @Remarks VARCHAR(500)
AS
BEGIN
  UPDATE RTARequestLog SET RefeNumb = @referenceNo, Remarks = @Remarks WHERE RequID = @logid AND RTA = 'CAMS'
END
GO
CREATE PROCEDURE [dbo].[sp_KARVYRequestGet]
AS
BEGIN
  SELECT RequID, IFAID, RequDate FROM RTARequestLog WHERE RTA = 'KARVY' AND RefeNumb IS NULL ORDER BY RequID
END
GO
CREATE PROCEDURE [dbo].[sp_KARVYRequestUpdate] @logid INT, @referenceNo VARCHAR(50), @Remarks VARCHAR(500)
AS
BEGIN
  UPDATE RTARequestLog SET RefeNumb = @referenceNo, Remarks = @Remarks WHERE RequID = @logid AND RTA = 'KARVY'
END
GO
CREATE PROCEDURE [dbo].[spGetIFALogiDetail] @EmailID VARCHAR(200), @MobiNumb VARCHAR(20)
AS
BEGIN
  SELECT IFAID, CustID, IFAName, EmailID, MobileNo, LoginID, SubDomainName, DBName, IsActive FROM IFAMast
  WHERE (EmailID = @EmailID AND ISNULL(@EmailID, '') <> '') OR (MobileNo = @MobiNumb AND ISNULL(@MobiNumb, '') <> '') ORDER BY IFAID
END
GO
CREATE PROCEDURE [dbo].[spGetRMCmbDeta]
AS
BEGIN
  SELECT DISTINCT RMName FROM IFASupportDetails WHERE ISNULL(RMName, '') <> '' ORDER BY RMName
END
GO
CREATE PROCEDURE [dbo].[spRMWiseIFADetails] @RMName VARCHAR(200)
AS
BEGIN
  SELECT m.IFAID, m.IFAName, m.CompanyName, m.EmailID, m.MobileNo, s.RMName, s.RMEmailID FROM IFASupportDetails s INNER JOIN IFAMast m ON m.IFAID = s.IFAID
  WHERE s.RMName = @RMName ORDER BY m.IFAID
END
GO
CREATE PROCEDURE [dbo].[spGetSMRMMailID]
AS
BEGIN
  SELECT m.IFAID, m.IFAName, s.RMName, s.RMEmailID, s.AMName AS SMName, s.AMEmailID AS SMEmailID FROM IFASupportDetails s INNER JOIN IFAMast m ON m.IFAID = s.IFAID
  WHERE ISNULL(s.RMEmailID, '') <> '' OR ISNULL(s.AMEmailID, '') <> '' ORDER BY m.IFAID
END
GO
CREATE PROCEDURE [dbo].[spGetIFADBKey] @IFAID INT
AS
BEGIN
  SELECT DBKey AS DBKEY FROM IFAMast WHERE IFAID = @IFAID
END
GO
-- WMAdmin: registration checks and OTP, advisor master record, customer look-ups, plans and pricing, promo codes, subscription amounts (IFAMastDAL jobs 20-25)
CREATE TABLE OtpVerify (ID INT IDENTITY(1,1) PRIMARY KEY, MobiOTP VARCHAR(10), EmaiOTP VARCHAR(10), CreaOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE IFARepoHead (IFAID INT PRIMARY KEY, Title VARCHAR(200), LHSubHead VARCHAR(200), LHLine1 VARCHAR(200), LHLine2 VARCHAR(200), TeleMobiNumb VARCHAR(100),
  EmaiWebSiteURL VARCHAR(200), WebSiteURL VARCHAR(200), Logo VARBINARY(MAX))
GO
CREATE TABLE PlanMast (PlanID INT PRIMARY KEY, PlanName VARCHAR(100), TypeID VARCHAR(10), IsActive INT DEFAULT (1))
GO
CREATE TABLE PlanRate (PlanRateID INT PRIMARY KEY, PlanID INT, PlanType VARCHAR(10), OptiID INT, Amount INT, Days INT)
GO
CREATE TABLE ModuMast (ModuID INT PRIMARY KEY, ModuName VARCHAR(100), IsService INT DEFAULT (0), Amount INT)
GO
CREATE TABLE PlanModu (PlanID INT, ModuID INT)
GO
CREATE TABLE IFADaysMast (DaysType VARCHAR(50) PRIMARY KEY, Days INT)
GO
CREATE TABLE IFAPromoDeta (IFAPromID INT IDENTITY(1,1) PRIMARY KEY, IfaID INT, PromoCode VARCHAR(100), Amount INT, Type INT, Reason VARCHAR(100), CreaOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE SubsAmoMast (SubsAmountID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, SubsAmount INT, Status INT, IsActive INT, CreaOn DATETIME DEFAULT (GETDATE()))
GO
CREATE PROCEDURE [dbo].[spSubDomainNameAvailGet] @DomainName VARCHAR(100), @IFAID INT
AS
BEGIN
  IF EXISTS (SELECT IFAID FROM IFAMast WHERE SubDomainName = @DomainName AND IFAID <> @IFAID) SELECT 0 AS IsAvail ELSE SELECT 1 AS IsAvail
END
GO
CREATE PROCEDURE [dbo].[spUniqEmailIDMobiGet] @VALUE VARCHAR(100), @IFAID INT, @TYPE VARCHAR(10)
AS
BEGIN
  IF EXISTS (SELECT IFAID FROM IFAMast WHERE IFAID <> @IFAID AND ((@TYPE LIKE 'E%' AND EmailID = @VALUE) OR (@TYPE LIKE 'M%' AND (MobileNo = @VALUE OR MobiNumb2 = @VALUE))))
    SELECT 0 AS IsUniq
  ELSE
    SELECT 1 AS IsUniq
END
GO
CREATE PROCEDURE [dbo].[spOtpVerifySave] @MobiOTP VARCHAR(10), @EmaiOTP VARCHAR(10)
AS
BEGIN
  INSERT INTO OtpVerify (MobiOTP, EmaiOTP) VALUES (@MobiOTP, @EmaiOTP)
  SELECT SCOPE_IDENTITY() AS ID
END
GO
CREATE PROCEDURE [dbo].[spOtpVerifyGet] @ID INT, @type VARCHAR(10)
AS
BEGIN
  SELECT CASE WHEN @type = '2' THEN EmaiOTP ELSE MobiOTP END AS OTP FROM OtpVerify WHERE ID = @ID AND CreaOn >= DATEADD(DAY, -1, GETDATE())
END
GO
CREATE PROCEDURE [dbo].[spIFAMastDetailsSave]
  @ID INT OUTPUT, @Type TINYINT, @ARN VARCHAR(50), @SaluCode VARCHAR(10), @FirsName VARCHAR(100), @MiddName VARCHAR(100), @LastName VARCHAR(100), @FullName VARCHAR(200),
  @CompName VARCHAR(200), @DOB DATETIME, @PAN VARCHAR(20), @StatID TINYINT, @SubsExpiDate DATETIME, @WebURL VARCHAR(200), @UserName VARCHAR(100), @Password VARCHAR(500),
  @Addr1 VARCHAR(200), @Addr2 VARCHAR(200), @Addr3 VARCHAR(200), @Addr4 VARCHAR(200), @City VARCHAR(100), @State VARCHAR(100), @PinCode VARCHAR(10), @TeleNo VARCHAR(20),
  @MobiNumb VARCHAR(20), @MobiNumb2 VARCHAR(20), @LandNumb VARCHAR(20), @EmaiID VARCHAR(100), @EmaiID2 VARCHAR(100), @IFADBName VARCHAR(500), @IFADBCreaDate DATETIME, @StateID TINYINT,
  @DomaNameFull VARCHAR(200), @SubDomaName VARCHAR(100), @WEDomaNameFull VARCHAR(200), @WESubDomaName VARCHAR(100), @BACode VARCHAR(50), @AutoImpEmailID VARCHAR(100), @BusiEnag VARCHAR(200), @LifeComp VARCHAR(500),
  @NonLifeComp VARCHAR(500), @ForgPassQueID INT, @ForgPassQueAnswer VARCHAR(500), @Remarks VARCHAR(MAX), @CreaBy INT, @CreaOn DATETIME, @ModiOn DATETIME, @ModiBy INT,
  @Mode INT, @PlanID INT, @PaymModeID VARCHAR(20), @EcrMagiURL VARCHAR(200), @HomeTempID INT, @ModuID VARCHAR(200), @OnlinTransID INT, @ModuLogiCount INT,
  @IsSampData INT, @DealName VARCHAR(200), @LICBranName VARCHAR(200), @OptionID INT, @Custid INT, @ForgPassQue VARCHAR(200), @IsDemo INT, @GSTNumb VARCHAR(20),
  @BillingName VARCHAR(200), @TradeName VARCHAR(200)
AS
BEGIN
  IF EXISTS (SELECT IFAID FROM IFAMast WHERE IFAID <> ISNULL(@ID, 0) AND (SubDomainName = @SubDomaName OR EmailID = @EmaiID)) RETURN
  IF ISNULL(@ID, 0) = 0
  BEGIN
    SELECT @ID = ISNULL(MAX(IFAID), 0) + 1 FROM IFAMast
    INSERT INTO IFAMast (IFAID, Type, ARN, SaluCode, FirsName, MiddName, LastName, IFAName, CompanyName, DOB, PAN, StatID, SubsExpiDate, WebURL, LoginID, Password, Addr1, Addr2, Addr3, Addr4, City, State, PinCode, TeleNo, MobileNo, MobiNumb2, LandNumb, EmailID, EmaiID2, DBName, IFADBCreaDate, StateID, DomaNameFull, SubDomainName, WEDomaNameFull, WESubDomaName, BACode, AutoImpEmailID, BusiEnag, LifeComp, NonLifeComp, ForgPassQueID, ForgPassQueAnswer, Remarks, CreaBy, CreatedDate, ModiOn, ModiBy, Mode, PlanID, PaymModeID, EcrMagiURL, HomeTempID, ModuID, OnlinTransID, ModuLogiCount, IsSampData, DealName, LICBranName, OptionID, CustID, ForgPassQue, IsDemo, GSTNumb, BillingName, TradeName)
    VALUES (@ID, @Type, @ARN, @SaluCode, @FirsName, @MiddName, @LastName, @FullName, @CompName, @DOB, @PAN, @StatID, @SubsExpiDate, @WebURL, @UserName, @Password, @Addr1, @Addr2, @Addr3, @Addr4, @City, @State, @PinCode, @TeleNo, @MobiNumb, @MobiNumb2, @LandNumb, @EmaiID, @EmaiID2, @IFADBName, @IFADBCreaDate, @StateID, @DomaNameFull, @SubDomaName, @WEDomaNameFull, @WESubDomaName, @BACode, @AutoImpEmailID, @BusiEnag, @LifeComp, @NonLifeComp, @ForgPassQueID, @ForgPassQueAnswer, @Remarks, @CreaBy, @CreaOn, @ModiOn, @ModiBy, @Mode, @PlanID, @PaymModeID, @EcrMagiURL, @HomeTempID, @ModuID, @OnlinTransID, @ModuLogiCount, @IsSampData, @DealName, @LICBranName, @OptionID, @Custid, @ForgPassQue, @IsDemo, @GSTNumb, @BillingName, @TradeName)
  END
  ELSE
    UPDATE IFAMast SET Type = @Type, ARN = @ARN, SaluCode = @SaluCode, FirsName = @FirsName, MiddName = @MiddName, LastName = @LastName, IFAName = @FullName, CompanyName = @CompName, DOB = @DOB, PAN = @PAN, StatID = @StatID, SubsExpiDate = @SubsExpiDate, WebURL = @WebURL, LoginID = @UserName, Password = @Password, Addr1 = @Addr1, Addr2 = @Addr2, Addr3 = @Addr3, Addr4 = @Addr4, City = @City, State = @State, PinCode = @PinCode, TeleNo = @TeleNo, MobileNo = @MobiNumb, MobiNumb2 = @MobiNumb2, LandNumb = @LandNumb, EmailID = @EmaiID, EmaiID2 = @EmaiID2, DBName = @IFADBName, IFADBCreaDate = @IFADBCreaDate, StateID = @StateID, DomaNameFull = @DomaNameFull, SubDomainName = @SubDomaName, WEDomaNameFull = @WEDomaNameFull, WESubDomaName = @WESubDomaName, BACode = @BACode, AutoImpEmailID = @AutoImpEmailID, BusiEnag = @BusiEnag, LifeComp = @LifeComp, NonLifeComp = @NonLifeComp, ForgPassQueID = @ForgPassQueID, ForgPassQueAnswer = @ForgPassQueAnswer, Remarks = @Remarks, ModiOn = @ModiOn, ModiBy = @ModiBy, Mode = @Mode, PlanID = @PlanID, PaymModeID = @PaymModeID, EcrMagiURL = @EcrMagiURL, HomeTempID = @HomeTempID, ModuID = @ModuID, OnlinTransID = @OnlinTransID, ModuLogiCount = @ModuLogiCount, IsSampData = @IsSampData, DealName = @DealName, LICBranName = @LICBranName, OptionID = @OptionID, CustID = @Custid, ForgPassQue = @ForgPassQue, IsDemo = @IsDemo, GSTNumb = @GSTNumb, BillingName = @BillingName, TradeName = @TradeName
    WHERE IFAID = @ID
END
GO
CREATE PROCEDURE [dbo].[spIFAMastDetailsGet] @ID INT
AS
BEGIN
  SELECT IFAID, Type, ARN, SaluCode, FirsName, MiddName, LastName, IFAName, CompanyName, DOB, PAN, StatID, SubsExpiDate, WebURL, LoginID, Password, Addr1, Addr2, Addr3, Addr4, City, State, PinCode, TeleNo, MobileNo, MobiNumb2, LandNumb, EmailID, EmaiID2, DBName, IFADBCreaDate, StateID, DomaNameFull, SubDomainName, WEDomaNameFull, WESubDomaName, BACode, AutoImpEmailID, BusiEnag, LifeComp, NonLifeComp, ForgPassQueID, ForgPassQueAnswer, Remarks, CreaBy, CreatedDate, ModiOn, ModiBy, Mode, PlanID, PaymModeID, EcrMagiURL, HomeTempID, ModuID, OnlinTransID, ModuLogiCount, IsSampData, DealName, LICBranName, OptionID, CustID, ForgPassQue, IsDemo, DBKey, IsActive, GSTNumb, GSTRegiDate, GSTStatus, BillingName, TradeName
  FROM IFAMast WHERE IFAID = @ID
END
GO
CREATE PROCEDURE [dbo].[spCustDtlsUpdate]
  @ID INT OUTPUT, @Type TINYINT, @ARN VARCHAR(50), @SaluCode VARCHAR(10), @FirsName VARCHAR(100), @MiddName VARCHAR(100), @LastName VARCHAR(100), @FullName VARCHAR(200),
  @CompName VARCHAR(200), @DOB DATETIME, @PAN VARCHAR(20), @StatID TINYINT, @SubsExpiDate DATETIME, @WebURL VARCHAR(200), @UserName VARCHAR(100), @Password VARCHAR(500),
  @Addr1 VARCHAR(200), @Addr2 VARCHAR(200), @Addr3 VARCHAR(200), @Addr4 VARCHAR(200), @City VARCHAR(100), @State VARCHAR(100), @PinCode VARCHAR(10), @TeleNo VARCHAR(20),
  @MobiNumb VARCHAR(20), @MobiNumb2 VARCHAR(20), @LandNumb VARCHAR(20), @EmaiID VARCHAR(100), @EmaiID2 VARCHAR(100), @IFADBName VARCHAR(500), @IFADBCreaDate DATETIME, @StateID TINYINT,
  @DomaNameFull VARCHAR(200), @SubDomaName VARCHAR(100), @WEDomaNameFull VARCHAR(200), @WESubDomaName VARCHAR(100), @BACode VARCHAR(50), @AutoImpEmailID VARCHAR(100), @BusiEnag VARCHAR(200), @LifeComp VARCHAR(500),
  @NonLifeComp VARCHAR(500), @ForgPassQueID INT, @ForgPassQueAnswer VARCHAR(500), @Remarks VARCHAR(MAX), @CreaBy INT, @CreaOn DATETIME, @ModiOn DATETIME, @ModiBy INT,
  @Mode INT, @PlanID INT, @PaymModeID VARCHAR(20), @EcrMagiURL VARCHAR(200), @HomeTempID INT, @ModuID VARCHAR(200), @OnlinTransID INT, @ModuLogiCount INT,
  @IsSampData INT, @DealName VARCHAR(200), @LICBranName VARCHAR(200), @OptionID INT, @Custid INT, @ForgPassQue VARCHAR(200), @IsDemo INT, @GSTNumb VARCHAR(20),
  @GSTRegiDate VARCHAR(30)
AS
BEGIN
  UPDATE IFAMast SET Type = @Type, ARN = @ARN, SaluCode = @SaluCode, FirsName = @FirsName, MiddName = @MiddName, LastName = @LastName, IFAName = @FullName, CompanyName = @CompName, DOB = @DOB, PAN = @PAN, StatID = @StatID, SubsExpiDate = @SubsExpiDate, WebURL = @WebURL, LoginID = @UserName, Password = @Password, Addr1 = @Addr1, Addr2 = @Addr2, Addr3 = @Addr3, Addr4 = @Addr4, City = @City, State = @State, PinCode = @PinCode, TeleNo = @TeleNo, MobileNo = @MobiNumb, MobiNumb2 = @MobiNumb2, LandNumb = @LandNumb, EmailID = @EmaiID, EmaiID2 = @EmaiID2, DBName = @IFADBName, IFADBCreaDate = @IFADBCreaDate, StateID = @StateID, DomaNameFull = @DomaNameFull, SubDomainName = @SubDomaName, WEDomaNameFull = @WEDomaNameFull, WESubDomaName = @WESubDomaName, BACode = @BACode, AutoImpEmailID = @AutoImpEmailID, BusiEnag = @BusiEnag, LifeComp = @LifeComp, NonLifeComp = @NonLifeComp, ForgPassQueID = @ForgPassQueID, ForgPassQueAnswer = @ForgPassQueAnswer, Remarks = @Remarks, ModiOn = @ModiOn, ModiBy = @ModiBy, Mode = @Mode, PlanID = @PlanID, PaymModeID = @PaymModeID, EcrMagiURL = @EcrMagiURL, HomeTempID = @HomeTempID, ModuID = @ModuID, OnlinTransID = @OnlinTransID, ModuLogiCount = @ModuLogiCount, IsSampData = @IsSampData, DealName = @DealName, LICBranName = @LICBranName, OptionID = @OptionID, CustID = @Custid, ForgPassQue = @ForgPassQue, IsDemo = @IsDemo, GSTNumb = @GSTNumb, GSTRegiDate = @GSTRegiDate
  WHERE IFAID = @ID
END
GO
CREATE PROCEDURE [dbo].[spIFARepoHeadSave] @ID INT, @IFAID INT, @Title VARCHAR(200), @LHSubHead VARCHAR(200), @LHLine1 VARCHAR(200), @LHLine2 VARCHAR(200),
  @TeleMobiNumb VARCHAR(100), @EmaiWebSiteURL VARCHAR(200), @WebSiteURL VARCHAR(200), @Logo VARBINARY(MAX)
AS
BEGIN
  IF EXISTS (SELECT IFAID FROM IFARepoHead WHERE IFAID = @IFAID)
    UPDATE IFARepoHead SET Title = @Title, LHSubHead = @LHSubHead, LHLine1 = @LHLine1, LHLine2 = @LHLine2, TeleMobiNumb = @TeleMobiNumb,
      EmaiWebSiteURL = @EmaiWebSiteURL, WebSiteURL = @WebSiteURL, Logo = @Logo WHERE IFAID = @IFAID
  ELSE
    INSERT INTO IFARepoHead (IFAID, Title, LHSubHead, LHLine1, LHLine2, TeleMobiNumb, EmaiWebSiteURL, WebSiteURL, Logo)
    VALUES (@IFAID, @Title, @LHSubHead, @LHLine1, @LHLine2, @TeleMobiNumb, @EmaiWebSiteURL, @WebSiteURL, @Logo)
END
GO
CREATE PROCEDURE [dbo].[spifaSubsDetaSave] @isUpdate INT, @IFAID INT, @PlanID INT, @PlanRateID INT, @SubsType VARCHAR(20), @OptiID INT, @StarDate DATETIME,
  @ExpiDate DATETIME, @Status INT, @Remark VARCHAR(500), @isactive VARCHAR(10) = NULL, @invoid VARCHAR(20) = NULL, @CoolDate VARCHAR(20)
AS
BEGIN
  INSERT INTO IFASubsDeta (IFAID, PlanID, PlanRateID, SubsType, OptiID, StarDate, ExpiDate, Status, Remark, IsActive, InvoMastID, CoolDate)
  VALUES (@IFAID, @PlanID, @PlanRateID, @SubsType, @OptiID, @StarDate, @ExpiDate, @Status, @Remark, ISNULL(CAST(@isactive AS INT), 1), CAST(@invoid AS INT), CAST(@CoolDate AS DATETIME))
  SELECT SCOPE_IDENTITY() AS SubsDetaID
END
GO
CREATE PROCEDURE [dbo].[spDropTempTable] @TableName VARCHAR(100)
AS
BEGIN
  IF @TableName = '#TempIFASubsModuDeta' AND OBJECT_ID('tempdb..#TempIFASubsModuDeta') IS NOT NULL DROP TABLE #TempIFASubsModuDeta
  IF @TableName = '#TempCustWallDeta' AND OBJECT_ID('tempdb..#TempCustWallDeta') IS NOT NULL DROP TABLE #TempCustWallDeta
  IF @TableName = '#TempIFApromoDtls' AND OBJECT_ID('tempdb..#TempIFApromoDtls') IS NOT NULL DROP TABLE #TempIFApromoDtls
END
GO
CREATE PROCEDURE [dbo].[spifaSubsModuDetaSave] @SubsDetaID INT
AS
BEGIN
  UPDATE IFASubsModuDeta SET LoginCount = (SELECT t.LoginCount FROM #TempIFASubsModuDeta t WHERE t.SubsModuDetaID = IFASubsModuDeta.SubsModuDetaID),
    IsCanc = (SELECT ISNULL(t.IsCanc, 0) FROM #TempIFASubsModuDeta t WHERE t.SubsModuDetaID = IFASubsModuDeta.SubsModuDetaID),
    CancDate = (SELECT t.CancDate FROM #TempIFASubsModuDeta t WHERE t.SubsModuDetaID = IFASubsModuDeta.SubsModuDetaID)
  WHERE SubsModuDetaID IN (SELECT SubsModuDetaID FROM #TempIFASubsModuDeta WHERE SubsModuDetaID > 0)
  INSERT INTO IFASubsModuDeta (SubsDetaID, LoginCount, AddOnModuelID, IsCanc, CancDate, CreaDate)
  SELECT @SubsDetaID, LoginCount, AddOnModuelID, ISNULL(IsCanc, 0), CancDate, creaDate FROM #TempIFASubsModuDeta WHERE ISNULL(SubsModuDetaID, 0) = 0
  IF OBJECT_ID('tempdb..#TempCustWallDeta') IS NOT NULL
    INSERT INTO CustWallDeta (IFAID, InvoMastID, AddonID, Amount, ServiceTax, CreaOn, IsDone) SELECT IFAID, InvoMastID, AddonID, Amount, ServiceTax, CreaOn, IsDone FROM #TempCustWallDeta
  SELECT COUNT(*) AS ModuCount FROM IFASubsModuDeta WHERE SubsDetaID = @SubsDetaID AND ISNULL(IsCanc, 0) = 0
END
GO
CREATE PROCEDURE [dbo].[spIFARepoInvoSubsGet] @ID INT
AS
BEGIN
  SELECT IFAID, Title, LHSubHead, LHLine1, LHLine2, TeleMobiNumb, EmaiWebSiteURL, WebSiteURL, Logo FROM IFARepoHead WHERE IFAID = @ID
  SELECT InvoMastID, InvoNo, InvoDate, InvoAmount, TotaDiscount, ServTax FROM InvoMast WHERE IFAID = @ID ORDER BY InvoMastID
  SELECT SubsDetaID, PlanID, PlanRateID, SubsType, OptiID, StarDate, ExpiDate, Status, Remark, IsActive, InvoMastID, CoolDate FROM IFASubsDeta WHERE IFAID = @ID ORDER BY SubsDetaID
  SELECT d.SubsModuDetaID, d.SubsDetaID, d.LoginCount, d.AddOnModuelID, d.IsCanc, d.CancDate FROM IFASubsModuDeta d INNER JOIN IFASubsDeta s ON s.SubsDetaID = d.SubsDetaID
  WHERE s.IFAID = @ID ORDER BY d.SubsModuDetaID
END
GO
CREATE PROCEDURE [dbo].[spUpdaCustID] @ifaid INT, @CustID INT
AS
BEGIN
  UPDATE IFAMast SET CustID = @CustID WHERE IFAID = @ifaid
  SELECT @@ROWCOUNT AS Updated
END
GO
CREATE PROCEDURE [dbo].[spValidCustDetaGet] @MobiNumb VARCHAR(20)
AS
BEGIN
  SELECT IFAID, CustID, IFAName, EmailID, MobileNo, SubDomainName, SubsExpiDate FROM IFAMast WHERE MobileNo = @MobiNumb OR MobiNumb2 = @MobiNumb ORDER BY IFAID
END
GO
CREATE PROCEDURE [dbo].[spCustDetaGetByMobiNumb] @MobiNumb VARCHAR(20), @FromDate VARCHAR(30), @ToDate VARCHAR(30)
AS
BEGIN
  SELECT IFAID, CustID, IFAName, EmailID, MobileNo, City, PlanID, CreatedDate FROM IFAMast
  WHERE (ISNULL(@MobiNumb, '') = '' OR MobileNo = @MobiNumb)
    AND (ISNULL(@FromDate, '') = '' OR CreatedDate >= CAST(NULLIF(@FromDate, '') AS DATETIME))
    AND (ISNULL(@ToDate, '') = '' OR CreatedDate < DATEADD(DAY, 1, CAST(NULLIF(@ToDate, '') AS DATETIME)))
  ORDER BY IFAID
END
GO
CREATE PROCEDURE [dbo].[spCustSubsDtlsGet] @MobiOrCutId VARCHAR(20)
AS
BEGIN
  SELECT IFAID, CustID, IFAName, EmailID, MobileNo, SubsExpiDate FROM IFAMast WHERE MobileNo = @MobiOrCutId OR CAST(CustID AS VARCHAR(20)) = @MobiOrCutId
  SELECT s.SubsDetaID, s.IFAID, s.PlanID, p.PlanName, s.PlanRateID, s.SubsType, s.StarDate, s.ExpiDate, s.IsActive,
    (SELECT COUNT(*) FROM IFASubsModuDeta d WHERE d.SubsDetaID = s.SubsDetaID AND ISNULL(d.IsCanc, 0) = 0) AS ModuCount
  FROM IFASubsDeta s INNER JOIN IFAMast m ON m.IFAID = s.IFAID LEFT JOIN PlanMast p ON p.PlanID = s.PlanID
  WHERE m.MobileNo = @MobiOrCutId OR CAST(m.CustID AS VARCHAR(20)) = @MobiOrCutId ORDER BY s.SubsDetaID
END
GO
CREATE PROCEDURE [dbo].[spFetchProfDeta] @LastUpdaDate VARCHAR(30), @ID VARCHAR(20)
AS
BEGIN
  SELECT IFAID, CustID, IFAName, CompanyName, EmailID, MobileNo, Addr1, City, State, PinCode, PAN, GSTNumb, ModiOn FROM IFAMast
  WHERE (ISNULL(@ID, '') = '' OR CAST(IFAID AS VARCHAR(20)) = @ID)
    AND (ISNULL(@LastUpdaDate, '') = '' OR ModiOn >= CAST(NULLIF(@LastUpdaDate, '') AS DATETIME))
  ORDER BY IFAID
END
GO
CREATE PROCEDURE [dbo].[spGetIFAMastData] @lastUpdatedDT VARCHAR(20)
AS
BEGIN
  SELECT IFAID, CustID, IFAName, EmailID, MobileNo, SubDomainName, PlanID, SubsExpiDate, ModiOn FROM IFAMast
  WHERE YEAR(ModiOn) * 10000 + MONTH(ModiOn) * 100 + DAY(ModiOn) >= CAST(ISNULL(NULLIF(@lastUpdatedDT, ''), '0') AS BIGINT) ORDER BY IFAID
END
GO
CREATE PROCEDURE [dbo].[spGetIFABreaDeta]
AS
BEGIN
  SELECT m.PlanID, p.PlanName, COUNT(*) AS IFACount, SUM(CASE WHEN m.SubsExpiDate >= GETDATE() THEN 1 ELSE 0 END) AS ActiveCount
  FROM IFAMast m LEFT JOIN PlanMast p ON p.PlanID = m.PlanID GROUP BY m.PlanID, p.PlanName ORDER BY m.PlanID
END
GO
CREATE PROCEDURE [dbo].[spWMExceHandle] @IFAID INT
AS
BEGIN
  IF EXISTS (SELECT IFAID FROM IFAMast WHERE IFAID = @IFAID AND SubsExpiDate < GETDATE()) SELECT 1 AS IsExce ELSE SELECT 0 AS IsExce
END
GO
CREATE PROCEDURE [dbo].[spPlanDetailsGet] @typeID VARCHAR(10) = NULL
AS
BEGIN
  SELECT p.PlanID, p.PlanName, p.TypeID, MIN(r.Amount) AS MinAmount FROM PlanMast p LEFT JOIN PlanRate r ON r.PlanID = p.PlanID
  WHERE p.IsActive = 1 AND (ISNULL(@typeID, '') = '' OR p.TypeID = @typeID) GROUP BY p.PlanID, p.PlanName, p.TypeID ORDER BY p.PlanID
END
GO
CREATE PROCEDURE [dbo].[spModuDetaGet] @PlanID INT
AS
BEGIN
  SELECT m.ModuID, m.ModuName, m.IsService FROM PlanModu p INNER JOIN ModuMast m ON m.ModuID = p.ModuID WHERE p.PlanID = @PlanID ORDER BY m.ModuID
END
GO
CREATE PROCEDURE [dbo].[spAddonDetaGet] @PlanRateid INT, @planType VARCHAR(10), @optionType INT
AS
BEGIN
  SELECT m.ModuID AS AddonID, m.ModuName AS AddonName, m.Amount * r.Days / 365 AS Amount
  FROM ModuMast m INNER JOIN PlanRate r ON r.PlanRateID = @PlanRateid AND r.PlanType = @planType
  WHERE m.IsService = @optionType AND m.ModuID NOT IN (SELECT ModuID FROM PlanModu WHERE PlanID = r.PlanID) ORDER BY m.ModuID
END
GO
CREATE PROCEDURE [dbo].[spIfaPriceDetailsGet] @TYPE VARCHAR(10)
AS
BEGIN
  SELECT p.PlanID, p.PlanName, r.PlanRateID, r.PlanType, r.OptiID, r.Amount, r.Days FROM PlanMast p INNER JOIN PlanRate r ON r.PlanID = p.PlanID
  WHERE p.IsActive = 1 AND p.TypeID = @TYPE ORDER BY p.PlanID, r.PlanRateID
  SELECT ModuID, ModuName, IsService, Amount FROM ModuMast ORDER BY ModuID
END
GO
CREATE PROCEDURE [dbo].[spPlanRateIdGet] @PlanID INT, @Type VARCHAR(10)
AS
BEGIN
  SELECT PlanRateID, PlanID, PlanType, OptiID, Amount, Days FROM PlanRate WHERE PlanID = @PlanID AND (ISNULL(@Type, '') = '' OR PlanType = @Type) ORDER BY OptiID
END
GO
CREATE PROCEDURE [dbo].[spAddonModuleGet] @IFAID INT
AS
BEGIN
  SELECT d.SubsModuDetaID, d.SubsDetaID, d.AddOnModuelID, m.ModuName, d.LoginCount FROM IFASubsModuDeta d INNER JOIN IFASubsDeta s ON s.SubsDetaID = d.SubsDetaID
  INNER JOIN ModuMast m ON m.ModuID = d.AddOnModuelID WHERE s.IFAID = @IFAID AND ISNULL(d.IsCanc, 0) = 0 AND m.IsService = 0 ORDER BY d.SubsModuDetaID
END
GO
CREATE PROCEDURE [dbo].[spAddonModuleServiceGet] @IFAID INT
AS
BEGIN
  SELECT d.SubsModuDetaID, d.SubsDetaID, d.AddOnModuelID, m.ModuName, d.LoginCount FROM IFASubsModuDeta d INNER JOIN IFASubsDeta s ON s.SubsDetaID = d.SubsDetaID
  INNER JOIN ModuMast m ON m.ModuID = d.AddOnModuelID WHERE s.IFAID = @IFAID AND ISNULL(d.IsCanc, 0) = 0 AND m.IsService = 1 ORDER BY d.SubsModuDetaID
END
GO
CREATE PROCEDURE [dbo].[spIFAAccoDetaGet] @PlanRateid VARCHAR(20), @planType VARCHAR(10), @optionType VARCHAR(10), @ifaid INT, @ProcType INT
AS
BEGIN
  DECLARE @Rate INT = CAST(@PlanRateid AS INT), @PlanID INT, @Days INT, @PlanAmount INT, @AddonAmount INT, @TaxRate DECIMAL(5,2)
  SELECT @PlanID = PlanID, @Days = Days, @PlanAmount = Amount FROM PlanRate WHERE PlanRateID = @Rate AND PlanType = @planType
  SELECT @TaxRate = TaxRate FROM ServTaxMast WHERE FromDate = (SELECT MAX(FromDate) FROM ServTaxMast WHERE FromDate <= GETDATE())
  CREATE TABLE #Addon (AddonID INT, AddonName VARCHAR(100), Amount INT)
  IF @ProcType = 2
    INSERT INTO #Addon (AddonID, AddonName, Amount)
    SELECT d.AddOnModuelID, m.ModuName, m.Amount * @Days / 365 FROM IFASubsModuDeta d INNER JOIN ModuMast m ON m.ModuID = d.AddOnModuelID
    WHERE d.SubsDetaID = (SELECT MAX(SubsDetaID) FROM IFASubsDeta WHERE IFAID = @ifaid) AND ISNULL(d.IsCanc, 0) = 0 AND m.IsService = CAST(@optionType AS INT)
      AND d.AddOnModuelID NOT IN (SELECT ModuID FROM PlanModu WHERE PlanID = @PlanID)
  SELECT @AddonAmount = ISNULL(SUM(Amount), 0) FROM #Addon
  SELECT r.PlanRateID, r.PlanID, p.PlanName, r.PlanType, r.OptiID, r.Amount, r.Days FROM PlanRate r INNER JOIN PlanMast p ON p.PlanID = r.PlanID WHERE r.PlanRateID = @Rate AND r.PlanType = @planType
  SELECT AddonID, AddonName, Amount FROM #Addon ORDER BY AddonID
  SELECT @PlanAmount AS PlanAmount, @AddonAmount AS AddonAmount, ISNULL(@TaxRate, 0) AS TaxRate, ROUND((@PlanAmount + @AddonAmount) * ISNULL(@TaxRate, 0) / 100, 0) AS ServTax,
    @PlanAmount + @AddonAmount + ROUND((@PlanAmount + @AddonAmount) * ISNULL(@TaxRate, 0) / 100, 0) AS NetAmount
  DROP TABLE #Addon
END
GO
CREATE PROCEDURE [dbo].[spIFADaysDetailsGet]
AS
BEGIN
  SELECT DaysType, Days, DATEADD(DAY, Days, CONVERT(DATE, GETDATE())) AS UptoDate FROM IFADaysMast ORDER BY DaysType
END
GO
CREATE PROCEDURE [dbo].[spGetSetviceTax]
AS
BEGIN
  SELECT TaxRate, FromDate FROM ServTaxMast WHERE FromDate = (SELECT MAX(FromDate) FROM ServTaxMast WHERE FromDate <= GETDATE())
END
GO
CREATE PROCEDURE [dbo].[IFApromoDetailsGet] @ifaid VARCHAR(20) = NULL
AS
BEGIN
  SELECT IFAPromID, IfaID, PromoCode, Amount, Type, Reason, CreaOn FROM IFAPromoDeta WHERE ISNULL(@ifaid, '') = '' OR CAST(IfaID AS VARCHAR(20)) = @ifaid ORDER BY IFAPromID
END
GO
CREATE PROCEDURE [dbo].[IFApromoDetailsSave]
AS
BEGIN
  UPDATE IFAPromoDeta SET Amount = (SELECT t.amount FROM #TempIFApromoDtls t WHERE t.IfaID = IFAPromoDeta.IfaID AND t.PromoCode = IFAPromoDeta.PromoCode),
    Type = (SELECT t.Type FROM #TempIFApromoDtls t WHERE t.IfaID = IFAPromoDeta.IfaID AND t.PromoCode = IFAPromoDeta.PromoCode),
    Reason = (SELECT t.reason FROM #TempIFApromoDtls t WHERE t.IfaID = IFAPromoDeta.IfaID AND t.PromoCode = IFAPromoDeta.PromoCode)
  WHERE EXISTS (SELECT t.IfaID FROM #TempIFApromoDtls t WHERE t.IfaID = IFAPromoDeta.IfaID AND t.PromoCode = IFAPromoDeta.PromoCode)
  INSERT INTO IFAPromoDeta (IfaID, PromoCode, Amount, Type, Reason)
  SELECT t.IfaID, t.PromoCode, t.amount, t.Type, t.reason FROM #TempIFApromoDtls t
  WHERE NOT EXISTS (SELECT p.IFAPromID FROM IFAPromoDeta p WHERE p.IfaID = t.IfaID AND p.PromoCode = t.PromoCode)
  SELECT COUNT(*) AS Saved FROM #TempIFApromoDtls
END
GO
CREATE PROCEDURE [dbo].[spSubsAmoMastGet] @ifaid INT, @Status INT
AS
BEGIN
  SELECT SubsAmountID, IFAID, SubsAmount, Status, IsActive, CreaOn FROM SubsAmoMast WHERE IFAID = @ifaid AND Status = @Status ORDER BY SubsAmountID
END
GO
CREATE PROCEDURE [dbo].[spSubsAmoMastSave] @SubsAmountID INT, @IFAID INT, @SubsAmount INT, @Status INT, @IsActive INT
AS
BEGIN
  DECLARE @ID INT = ISNULL(@SubsAmountID, 0)
  IF @ID = 0
  BEGIN
    INSERT INTO SubsAmoMast (IFAID, SubsAmount, Status, IsActive) VALUES (@IFAID, @SubsAmount, @Status, @IsActive)
    SET @ID = SCOPE_IDENTITY()
  END
  ELSE
    UPDATE SubsAmoMast SET SubsAmount = @SubsAmount, Status = @Status, IsActive = @IsActive WHERE SubsAmountID = @ID AND IFAID = @IFAID
  IF @IsActive = 1 AND EXISTS (SELECT SubsAmountID FROM SubsAmoMast WHERE SubsAmountID = @ID AND IFAID = @IFAID)
    UPDATE SubsAmoMast SET IsActive = 0 WHERE IFAID = @IFAID AND Status = @Status AND SubsAmountID <> @ID
  SELECT SubsAmountID FROM SubsAmoMast WHERE SubsAmountID = @ID AND IFAID = @IFAID
END
GO
-- WMAdmin: subscriptions, orders and invoices, invoice printing and GST, SOTS credits and wallet (IFAMastDAL jobs 26-29)
CREATE TABLE OrdeMast (OrdeMastID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, PlanID INT, PlanRateID INT, SalesID INT, OrdeNo INT, OrdeAmount INT, TotaDiscount INT,
  ServTax INT, Status INT, TrackID VARCHAR(100), IFAPromID INT, OrdeDate DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE OrdeDeta (OrdeDetaID INT IDENTITY(1,1) PRIMARY KEY, OrdeMastID INT, AddonID INT, Amount INT, PromCode VARCHAR(50) NULL, Discount INT NULL, LoginCount INT NULL,
  OthrAdju INT NULL, NetAmount INT NULL, AdjufromIvoID INT NULL)
GO
CREATE TABLE PrintInvoMast (PrintInvoID INT IDENTITY(1,1) PRIMARY KEY, InvoMastID INT, IFAID INT, InvoNo INT, InvoDate DATETIME, InvoAmount INT, ServTax INT, TotalAmount INT,
  GSTName VARCHAR(200) NULL, GSTNumb VARCHAR(50) NULL, IsPrinted INT DEFAULT (0), PrinOn DATETIME NULL, PrinXml VARCHAR(MAX) NULL)
GO
CREATE TABLE WMVALDDeta (ValdID INT IDENTITY(1,1) PRIMARY KEY, ProcType INT, UDF1 VARCHAR(500), UDF2 VARCHAR(500), UDF3 VARCHAR(500), UDF4 VARCHAR(500), UDF5 VARCHAR(500),
  UDF6 VARCHAR(500), UDF7 VARCHAR(500), UDF8 VARCHAR(500), UDF9 VARCHAR(500), UDF10 VARCHAR(500), ModiOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE IFASotsCredLedger (SotsCredID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, InvoMastID INT, CreditType INT, Credits INT NOT NULL, CreaOn DATETIME DEFAULT (GETDATE()))
GO
CREATE PROCEDURE [dbo].[spOrdeMastSave] @ID INT OUTPUT, @IFAID INT, @PlanID INT, @PlanRateID INT, @SalesID INT, @OrdeNo INT, @OrdeAmount INT, @TotaDiscount INT,
  @ServTax INT, @Status INT, @TrackID VARCHAR(100), @IFAPromID INT
AS
BEGIN
  INSERT INTO OrdeMast (IFAID, PlanID, PlanRateID, SalesID, OrdeNo, OrdeAmount, TotaDiscount, ServTax, Status, TrackID, IFAPromID)
  VALUES (@IFAID, @PlanID, @PlanRateID, @SalesID, @OrdeNo, @OrdeAmount, @TotaDiscount, @ServTax, @Status, @TrackID, @IFAPromID)
  SET @ID = SCOPE_IDENTITY()
END
GO
CREATE PROCEDURE [dbo].[spOrdeDetaSave] @OrdeMastID INT, @addonid INT, @Amount INT, @PromCode VARCHAR(50), @Discount INT, @LoginCount INT, @OthrAdju INT, @NetAmount INT, @AdjufromIvoID INT
AS
BEGIN
  INSERT INTO OrdeDeta (OrdeMastID, AddonID, Amount, PromCode, Discount, LoginCount, OthrAdju, NetAmount, AdjufromIvoID)
  VALUES (@OrdeMastID, @addonid, @Amount, @PromCode, @Discount, @LoginCount, @OthrAdju, ISNULL(@NetAmount, @Amount - ISNULL(@Discount, 0) - ISNULL(@OthrAdju, 0)), @AdjufromIvoID)
END
GO
CREATE PROCEDURE [dbo].[spInvoiMastSave] @ID INT OUTPUT, @IFAID INT, @PlanID INT, @PlanRateID INT, @SalesID INT, @InvoNo INT, @InvoAmount INT, @TotaDiscount INT,
  @ServTax INT, @TotalPlanAmount INT, @TrackId VARCHAR(100), @IFAPromID INT, @InvoProcType INT
AS
BEGIN
  DECLARE @No INT = @InvoNo
  IF ISNULL(@No, 0) = 0 SELECT @No = ISNULL(MAX(InvoNo), 0) + 1 FROM InvoMast
  INSERT INTO InvoMast (IFAID, PlanID, PlanRateID, SalesID, InvoNo, InvoAmount, TotaDiscount, ServTax, TotalPlanAmount, TrackID, IFAPromID, InvoProcType)
  VALUES (@IFAID, @PlanID, @PlanRateID, @SalesID, @No, @InvoAmount, @TotaDiscount, @ServTax, @TotalPlanAmount, @TrackId, @IFAPromID, @InvoProcType)
  SET @ID = SCOPE_IDENTITY()
END
GO
CREATE PROCEDURE [dbo].[spInvoiDetaSave] @InvoMastID INT, @addonid INT, @Amount INT, @PromCode VARCHAR(50), @Discount INT, @LoginCount INT, @OthrAdju INT, @NetAmount INT, @AdjufromIvoID INT
AS
BEGIN
  INSERT INTO InvoDeta (InvoMastID, AddonID, Amount, PromCode, Discount, LoginCount, OthrAdju, NetAmount, AdjufromIvoID)
  VALUES (@InvoMastID, @addonid, @Amount, @PromCode, @Discount, @LoginCount, @OthrAdju, @NetAmount, @AdjufromIvoID)
END
GO
CREATE PROCEDURE [dbo].[spUpdateInvoDetaDisc] @InvoMastID BIGINT
AS
BEGIN
  UPDATE InvoDeta SET Discount = ISNULL(Discount, 0), NetAmount = ISNULL(NetAmount, Amount - ISNULL(Discount, 0) - ISNULL(OthrAdju, 0)) WHERE InvoMastID = @InvoMastID
  UPDATE InvoMast SET DiscUpda = 1 WHERE InvoMastID = @InvoMastID
END
GO
CREATE PROCEDURE [dbo].[spInvoiMastGet] @invomastID INT
AS
BEGIN
  SELECT InvoMastID, IFAID, InvoNo, InvoDate, InvoAmount, TotaDiscount, ServTax, TrackID, DiscUpda FROM InvoMast WHERE InvoMastID = @invomastID
END
GO
CREATE PROCEDURE [dbo].[spFetchInvoDeta] @startDate VARCHAR(30)
AS
BEGIN
  SELECT InvoMastID, IFAID, InvoNo, InvoDate, InvoAmount, TotaDiscount, ServTax, TrackID, IsActive, IsCanc FROM InvoMast WHERE InvoDate >= CAST(@startDate AS DATETIME) ORDER BY InvoMastID
  SELECT d.InvoDetaID, d.InvoMastID, d.AddonID, d.Amount, d.Discount, d.NetAmount FROM InvoDeta d INNER JOIN InvoMast i ON i.InvoMastID = d.InvoMastID
  WHERE i.InvoDate >= CAST(@startDate AS DATETIME) ORDER BY d.InvoDetaID
END
GO
CREATE PROCEDURE [dbo].[sp_GetOrderToInvoice] @TrackID VARCHAR(100)
AS
BEGIN
  SELECT OrdeMastID, IFAID, PlanID, PlanRateID, SalesID, OrdeNo, OrdeAmount, TotaDiscount, ServTax, Status, TrackID, IFAPromID FROM OrdeMast WHERE TrackID = @TrackID
  SELECT d.OrdeDetaID, d.OrdeMastID, d.AddonID, d.Amount, d.PromCode, d.Discount, d.LoginCount, d.OthrAdju, d.NetAmount, d.AdjufromIvoID
  FROM OrdeDeta d INNER JOIN OrdeMast m ON m.OrdeMastID = d.OrdeMastID WHERE m.TrackID = @TrackID ORDER BY d.OrdeDetaID
END
GO
CREATE PROCEDURE [dbo].[sp_CheckTrackIDinInvoice] @TrackID VARCHAR(100)
AS
BEGIN
  SELECT CASE WHEN EXISTS (SELECT InvoMastID FROM InvoMast WHERE TrackID = @TrackID) THEN 1 ELSE 0 END AS Status
END
GO
CREATE PROCEDURE [dbo].[sp_GenerateInvoByInvoNumb] @InvoNum VARCHAR(20)
AS
BEGIN
  SELECT i.InvoMastID, i.InvoNo, i.InvoDate, i.IFAID, m.IFAName, i.InvoAmount, i.TotaDiscount, i.ServTax, i.InvoAmount + i.ServTax AS TotalAmount
  FROM InvoMast i LEFT JOIN IFAMast m ON m.IFAID = i.IFAID WHERE i.InvoNo = CAST(@InvoNum AS INT)
  SELECT d.InvoDetaID, d.AddonID, d.Amount, d.Discount, d.NetAmount FROM InvoDeta d INNER JOIN InvoMast i ON i.InvoMastID = d.InvoMastID
  WHERE i.InvoNo = CAST(@InvoNum AS INT) ORDER BY d.InvoDetaID
END
GO
CREATE PROCEDURE [dbo].[spUpdateIFAInvoMastByMSInvoID] @MSInvoID INT, @InvoMastID INT
AS
BEGIN
  UPDATE InvoMast SET MSInvoID = @MSInvoID WHERE InvoMastID = @InvoMastID
  SELECT InvoMastID, InvoNo, MSInvoID FROM InvoMast WHERE InvoMastID = @InvoMastID
END
GO
CREATE PROCEDURE [dbo].[spEmailMastGet] @InvoMastID VARCHAR(20)
AS
BEGIN
  SELECT i.InvoMastID, i.InvoNo, i.IFAID, m.IFAName, m.EmailID, i.InvoAmount + i.ServTax AS TotalAmount
  FROM InvoMast i LEFT JOIN IFAMast m ON m.IFAID = i.IFAID WHERE i.InvoMastID = CAST(@InvoMastID AS INT)
END
GO
CREATE PROCEDURE [dbo].[spComplimentaryInvoice] @CustID VARCHAR(20), @Month VARCHAR(10), @InvoNo VARCHAR(20), @FreeType VARCHAR(50), @ProcessType VARCHAR(10)
AS
BEGIN
  DECLARE @IFAID INT
  SELECT @IFAID = IFAID FROM IFAMast WHERE CustID = @CustID
  IF @ProcessType = '1' AND @IFAID IS NOT NULL
  BEGIN
    INSERT INTO InvoMast (IFAID, InvoNo, InvoAmount, TotaDiscount, ServTax, InvoProcType, FreeType, FreeMonths)
    VALUES (@IFAID, CAST(@InvoNo AS INT), 0, 0, 0, 3, @FreeType, CAST(@Month AS INT))
    UPDATE IFASubsDeta SET ExpiDate = DATEADD(MONTH, CAST(@Month AS INT), ExpiDate)
    WHERE SubsDetaID = (SELECT MAX(SubsDetaID) FROM IFASubsDeta WHERE IFAID = @IFAID)
  END
  SELECT InvoMastID, InvoNo, FreeType, FreeMonths FROM InvoMast WHERE IFAID = @IFAID AND FreeType IS NOT NULL ORDER BY InvoMastID
  SELECT SubsDetaID, StarDate, ExpiDate FROM IFASubsDeta WHERE IFAID = @IFAID ORDER BY SubsDetaID
END
GO
CREATE PROCEDURE [dbo].[spDELEInvoDeta] @IFAID INT, @IsDeActive TINYINT, @InvoMastID BIGINT
AS
BEGIN
  IF @IsDeActive = 1
    UPDATE InvoMast SET IsActive = 0 WHERE InvoMastID = @InvoMastID AND IFAID = @IFAID
  ELSE
  BEGIN
    DELETE FROM InvoDeta WHERE InvoMastID IN (SELECT InvoMastID FROM InvoMast WHERE InvoMastID = @InvoMastID AND IFAID = @IFAID)
    DELETE FROM InvoMast WHERE InvoMastID = @InvoMastID AND IFAID = @IFAID
  END
  SELECT InvoMastID, InvoNo, IsActive FROM InvoMast WHERE IFAID = @IFAID ORDER BY InvoMastID
END
GO
CREATE PROCEDURE [dbo].[spCancelInvoice] @CustID INT, @InvoNo INT
AS
BEGIN
  UPDATE InvoMast SET IsCanc = 1, CancDate = GETDATE() WHERE InvoNo = @InvoNo AND IFAID IN (SELECT IFAID FROM IFAMast WHERE CustID = CAST(@CustID AS VARCHAR(20)))
  SELECT InvoMastID, InvoNo, IsCanc, CancDate FROM InvoMast WHERE InvoNo = @InvoNo AND IFAID IN (SELECT IFAID FROM IFAMast WHERE CustID = CAST(@CustID AS VARCHAR(20)))
END
GO
CREATE PROCEDURE [dbo].[spInsertPrintInvoMast] @InvoID BIGINT
AS
BEGIN
  INSERT INTO PrintInvoMast (InvoMastID, IFAID, InvoNo, InvoDate, InvoAmount, ServTax, TotalAmount, GSTName, GSTNumb)
  SELECT InvoMastID, IFAID, InvoNo, InvoDate, InvoAmount, ServTax, InvoAmount + ServTax, GSTName, GSTNumb FROM InvoMast WHERE InvoMastID = @InvoID AND GSTPrinted = 0
  UPDATE InvoMast SET GSTPrinted = 1 WHERE InvoMastID = @InvoID
END
GO
CREATE PROCEDURE [dbo].[spFetchPrintInvoDeta] @InvoDate VARCHAR(30), @InvoNo BIGINT
AS
BEGIN
  SELECT PrintInvoID, InvoMastID, IFAID, InvoNo, InvoDate, InvoAmount, ServTax, TotalAmount, GSTName, GSTNumb, IsPrinted FROM PrintInvoMast
  WHERE InvoDate >= CAST(@InvoDate AS DATETIME) AND (@InvoNo = 0 OR InvoNo = @InvoNo) ORDER BY InvoNo
END
GO
-- @xmlInvodeta: <Invoices><Invoice InvoNo="n" />...</Invoices>, one Invoice per queued invoice to mark printed
CREATE PROCEDURE [dbo].[spUpdaPrintInvoDeta] @xmlInvodeta VARCHAR(MAX)
AS
BEGIN
  UPDATE PrintInvoMast SET IsPrinted = 1, PrinOn = GETDATE(), PrinXml = @xmlInvodeta
  WHERE IsPrinted = 0 AND CHARINDEX('InvoNo="' + CAST(InvoNo AS VARCHAR(20)) + '"', @xmlInvodeta) > 0
  SELECT PrintInvoID, InvoMastID, IFAID, InvoNo, IsPrinted, PrinOn FROM PrintInvoMast WHERE PrinXml = @xmlInvodeta ORDER BY InvoNo
END
GO
CREATE PROCEDURE [dbo].[spGetPrintDeta] @InvoNumb VARCHAR(20)
AS
BEGIN
  SELECT p.PrintInvoID, p.InvoMastID, p.IFAID, m.IFAName, p.InvoNo, p.InvoDate, p.InvoAmount, p.ServTax, p.TotalAmount, i.GSTName, i.GSTNumb, i.GSTDate, p.IsPrinted
  FROM PrintInvoMast p INNER JOIN InvoMast i ON i.InvoMastID = p.InvoMastID LEFT JOIN IFAMast m ON m.IFAID = p.IFAID WHERE p.InvoNo = CAST(@InvoNumb AS INT)
  SELECT d.InvoDetaID, d.AddonID, d.Amount, d.Discount, d.NetAmount FROM InvoDeta d INNER JOIN PrintInvoMast p ON p.InvoMastID = d.InvoMastID
  WHERE p.InvoNo = CAST(@InvoNumb AS INT) ORDER BY d.InvoDetaID
END
GO
CREATE PROCEDURE [dbo].[spUpdateWMGSTDeta] @CustID BIGINT, @CustName VARCHAR(200), @GSTDate VARCHAR(30), @GSTID VARCHAR(50), @InvoNumb VARCHAR(20)
AS
BEGIN
  UPDATE InvoMast SET GSTName = @CustName, GSTNumb = @GSTID, GSTDate = CAST(@GSTDate AS DATETIME)
  WHERE InvoNo = CAST(@InvoNumb AS INT) AND IFAID IN (SELECT IFAID FROM IFAMast WHERE CustID = CAST(@CustID AS VARCHAR(20)))
  UPDATE PrintInvoMast SET GSTName = @CustName, GSTNumb = @GSTID
  WHERE InvoNo = CAST(@InvoNumb AS INT) AND IFAID IN (SELECT IFAID FROM IFAMast WHERE CustID = CAST(@CustID AS VARCHAR(20)))
  SELECT InvoMastID, InvoNo, GSTName, GSTNumb, GSTDate FROM InvoMast WHERE InvoNo = CAST(@InvoNumb AS INT) AND IFAID IN (SELECT IFAID FROM IFAMast WHERE CustID = CAST(@CustID AS VARCHAR(20)))
END
GO
CREATE PROCEDURE [dbo].[spApprGstDeta] @CustID VARCHAR(20), @GSTNumb VARCHAR(50), @GSTRegiDate VARCHAR(30), @Status VARCHAR(10)
AS
BEGIN
  UPDATE IFAMast SET GSTStatus = @Status, GSTNumb = CASE WHEN @Status = '1' THEN @GSTNumb ELSE GSTNumb END,
    GSTRegiDate = CASE WHEN @Status = '1' THEN @GSTRegiDate ELSE GSTRegiDate END WHERE CustID = @CustID
  SELECT IFAID, CustID, IFAName, GSTNumb, GSTRegiDate, GSTStatus FROM IFAMast WHERE CustID = @CustID
END
GO
CREATE PROCEDURE [dbo].[spUpdateWMVALDDeta] @ProcType INT, @UDF1 VARCHAR(500), @UDF2 VARCHAR(500), @UDF3 VARCHAR(500), @UDF4 VARCHAR(500), @UDF5 VARCHAR(500),
  @UDF6 VARCHAR(500), @UDF7 VARCHAR(500), @UDF8 VARCHAR(500), @UDF9 VARCHAR(500), @UDF10 VARCHAR(500)
AS
BEGIN
  IF EXISTS (SELECT ValdID FROM WMVALDDeta WHERE ProcType = @ProcType AND UDF1 = @UDF1)
    UPDATE WMVALDDeta SET UDF2 = @UDF2, UDF3 = @UDF3, UDF4 = @UDF4, UDF5 = @UDF5, UDF6 = @UDF6, UDF7 = @UDF7, UDF8 = @UDF8, UDF9 = @UDF9, UDF10 = @UDF10, ModiOn = GETDATE()
    WHERE ProcType = @ProcType AND UDF1 = @UDF1
  ELSE
    INSERT INTO WMVALDDeta (ProcType, UDF1, UDF2, UDF3, UDF4, UDF5, UDF6, UDF7, UDF8, UDF9, UDF10)
    VALUES (@ProcType, @UDF1, @UDF2, @UDF3, @UDF4, @UDF5, @UDF6, @UDF7, @UDF8, @UDF9, @UDF10)
  SELECT ValdID, ProcType, UDF1, UDF2, UDF3, UDF4, UDF5, UDF6, UDF7, UDF8, UDF9, UDF10 FROM WMVALDDeta WHERE ProcType = @ProcType ORDER BY ValdID
END
GO
CREATE PROCEDURE [dbo].[spSaveIFASotsCredledger] @IFAID INT, @InvoMastID INT, @CreditType INT
AS
BEGIN
  DECLARE @Amount INT
  SELECT @Amount = InvoAmount FROM InvoMast WHERE InvoMastID = @InvoMastID AND IFAID = @IFAID
  INSERT INTO IFASotsCredLedger (IFAID, InvoMastID, CreditType, Credits) VALUES (@IFAID, @InvoMastID, @CreditType, CASE WHEN @CreditType = 2 THEN 0 - @Amount ELSE @Amount END)
END
GO
CREATE PROCEDURE [dbo].[spGetSOTSEMAILDeta]
AS
BEGIN
  SELECT l.SotsCredID, l.IFAID, m.IFAName, m.EmailID, i.InvoNo, l.CreditType, l.Credits, (SELECT SUM(b.Credits) FROM IFASotsCredLedger b WHERE b.IFAID = l.IFAID) AS Balance
  FROM IFASotsCredLedger l LEFT JOIN IFAMast m ON m.IFAID = l.IFAID LEFT JOIN InvoMast i ON i.InvoMastID = l.InvoMastID
  WHERE CONVERT(DATE, l.CreaOn) = CONVERT(DATE, GETDATE()) ORDER BY l.SotsCredID
END
GO
CREATE PROCEDURE [dbo].[spGetSOTSOrderToInvoice] @TrackID VARCHAR(100)
AS
BEGIN
  SELECT OrdeMastID, IFAID, PlanID, PlanRateID, SalesID, OrdeNo, OrdeAmount, TotaDiscount, ServTax, Status, TrackID, IFAPromID FROM OrdeMast WHERE TrackID = @TrackID
  SELECT d.OrdeDetaID, d.OrdeMastID, d.AddonID, d.Amount, d.Discount, d.LoginCount, d.NetAmount FROM OrdeDeta d INNER JOIN OrdeMast m ON m.OrdeMastID = d.OrdeMastID
  WHERE m.TrackID = @TrackID ORDER BY d.OrdeDetaID
  SELECT l.IFAID, SUM(l.Credits) AS Balance FROM IFASotsCredLedger l WHERE l.IFAID IN (SELECT IFAID FROM OrdeMast WHERE TrackID = @TrackID) GROUP BY l.IFAID
END
GO
CREATE PROCEDURE [dbo].[spFetchSotsEmailData] @LastUpdatedOn VARCHAR(20)
AS
BEGIN
  SELECT l.SotsCredID, l.IFAID, m.IFAName, m.EmailID, i.InvoNo, l.CreditType, l.Credits, l.CreaOn
  FROM IFASotsCredLedger l LEFT JOIN IFAMast m ON m.IFAID = l.IFAID LEFT JOIN InvoMast i ON i.InvoMastID = l.InvoMastID
  WHERE YEAR(l.CreaOn) * 10000 + MONTH(l.CreaOn) * 100 + DAY(l.CreaOn) >= CAST(@LastUpdatedOn AS INT) ORDER BY l.SotsCredID
END
GO
CREATE PROCEDURE [dbo].[spFetchSotsEmailByMobiOrCustID] @MobiOrCutId VARCHAR(20)
AS
BEGIN
  SELECT l.SotsCredID, l.IFAID, m.CustID, m.IFAName, m.EmailID, m.MobileNo, i.InvoNo, l.CreditType, l.Credits
  FROM IFASotsCredLedger l INNER JOIN IFAMast m ON m.IFAID = l.IFAID LEFT JOIN InvoMast i ON i.InvoMastID = l.InvoMastID
  WHERE m.MobileNo = @MobiOrCutId OR m.CustID = @MobiOrCutId ORDER BY l.SotsCredID
END
GO
CREATE PROCEDURE [dbo].[spCustWalletServiceGet] @WallTranID INT
AS
BEGIN
  SELECT WallTranID, IFAID, InvoMastID, AddonID, Amount, ServiceTax, Amount + ServiceTax AS TotalAmount, CreaOn, IsDone FROM CustWallDeta WHERE WallTranID = @WallTranID
  SELECT IFAID, COUNT(*) AS Trans, SUM(Amount) AS TotaAmount, SUM(ServiceTax) AS TotaServiceTax, SUM(CASE WHEN IsDone = 0 THEN 1 ELSE 0 END) AS Pending
  FROM CustWallDeta WHERE IFAID IN (SELECT IFAID FROM CustWallDeta WHERE WallTranID = @WallTranID) GROUP BY IFAID
END
GO
CREATE PROCEDURE [dbo].[spUpdaCustSubsStatus] @ifaid INT, @invoid INT, @SubsDetaID INT, @SubsModuDetaid INT, @SubsStatusType INT
AS
BEGIN
  DECLARE @n INT = 0
  IF @SubsModuDetaid > 0
  BEGIN
    UPDATE IFASubsModuDeta SET Status = @SubsStatusType WHERE SubsModuDetaID = @SubsModuDetaid AND SubsDetaID IN (SELECT SubsDetaID FROM IFASubsDeta WHERE SubsDetaID = @SubsDetaID AND IFAID = @ifaid)
    SET @n = @@ROWCOUNT
  END
  ELSE
  BEGIN
    UPDATE IFASubsDeta SET Status = @SubsStatusType, InvoMastID = CASE WHEN @invoid > 0 THEN @invoid ELSE InvoMastID END WHERE SubsDetaID = @SubsDetaID AND IFAID = @ifaid
    SET @n = @@ROWCOUNT
  END
  SELECT @n AS Updated
END
GO
CREATE PROCEDURE [dbo].[spSubsStatGet] @ifaid INT
AS
BEGIN
  SELECT SubsDetaID, IFAID, PlanID, PlanRateID, SubsType, StarDate, ExpiDate, Status, InvoMastID, DATEDIFF(DAY, GETDATE(), ExpiDate) AS DaysLeft,
    CASE WHEN ExpiDate < GETDATE() THEN 0 ELSE 1 END AS IsLive
  FROM IFASubsDeta WHERE IFAID = @ifaid ORDER BY SubsDetaID
END
GO
CREATE PROCEDURE [dbo].[spGetRenewSubsDetails] @IFAID INT, @PlanID INT, @DiscAmt INT, @Type VARCHAR(10), @DATE DATE = NULL, @OLDPlanID VARCHAR(20), @LICAmount INT, @IsFrom INT
AS
BEGIN
  DECLARE @SubsID INT, @Start DATETIME, @RateID INT, @Rate INT, @Days INT
  SELECT @SubsID = MAX(SubsDetaID) FROM IFASubsDeta WHERE IFAID = @IFAID
  SELECT @Start = DATEADD(DAY, 1, ExpiDate) FROM IFASubsDeta WHERE SubsDetaID = @SubsID
  IF @DATE IS NOT NULL SET @Start = @DATE
  IF @Start IS NULL OR @Start < CONVERT(DATE, GETDATE()) SET @Start = CONVERT(DATE, GETDATE())
  SELECT @RateID = PlanRateID, @Rate = Amount, @Days = Days FROM PlanRate WHERE PlanID = @PlanID AND PlanType = @Type
  SELECT @IFAID AS IFAID, @PlanID AS PlanID, @RateID AS PlanRateID, @Start AS StarDate, DATEADD(DAY, @Days, @Start) AS ExpiDate, @Rate AS PlanAmount,
    @LICAmount AS LICAmount, @DiscAmt AS Discount, @Rate + @LICAmount - @DiscAmt AS NetAmount
  SELECT SubsModuDetaID, AddOnModuelID, LoginCount FROM IFASubsModuDeta WHERE SubsDetaID = @SubsID AND ISNULL(IsCanc, 0) = 0 ORDER BY SubsModuDetaID
END
GO
CREATE PROCEDURE [dbo].[spUpgradeSubsGet] @ifaid INT, @NewPlanID INT, @substype VARCHAR(10), @DiscAmount INT
AS
BEGIN
  DECLARE @SubsID INT, @OldRateID INT, @Left INT, @OldAmt INT, @OldDays INT, @Credit INT, @RateID INT, @Amt INT, @Days INT
  SELECT @SubsID = MAX(SubsDetaID) FROM IFASubsDeta WHERE IFAID = @ifaid
  SELECT @OldRateID = PlanRateID, @Left = DATEDIFF(DAY, GETDATE(), ExpiDate) FROM IFASubsDeta WHERE SubsDetaID = @SubsID
  SELECT @OldAmt = Amount, @OldDays = Days FROM PlanRate WHERE PlanRateID = @OldRateID
  IF ISNULL(@Left, 0) < 0 SET @Left = 0
  SET @Credit = CASE WHEN ISNULL(@OldDays, 0) = 0 THEN 0 ELSE ISNULL(@OldAmt, 0) * ISNULL(@Left, 0) / @OldDays END
  SELECT @RateID = PlanRateID, @Amt = Amount, @Days = Days FROM PlanRate WHERE PlanID = @NewPlanID AND PlanType = @substype
  SELECT @SubsID AS OldSubsDetaID, @Left AS DaysLeft, @Credit AS Credit, @NewPlanID AS PlanID, @RateID AS PlanRateID, @Amt AS PlanAmount, @DiscAmount AS Discount,
    CASE WHEN @Amt - @Credit - @DiscAmount < 0 THEN 0 ELSE @Amt - @Credit - @DiscAmount END AS Payable, CONVERT(DATE, GETDATE()) AS StarDate, DATEADD(DAY, @Days, CONVERT(DATE, GETDATE())) AS ExpiDate
END
GO
CREATE PROCEDURE [dbo].[spWMDirectInvoProc] @CustID INT, @PlanID INT, @Discount INT, @Type INT, @Value1 VARCHAR(100), @Value2 VARCHAR(100), @Value3 VARCHAR(100),
  @Value4 VARCHAR(100), @Value5 VARCHAR(100), @IFAID VARCHAR(20), @TrackID VARCHAR(100)
AS
BEGIN
  DECLARE @ID INT, @RateID INT, @Amt INT, @Net INT, @Tax INT, @No INT
  IF ISNULL(@IFAID, '') <> '' SET @ID = CAST(@IFAID AS INT)
  ELSE SELECT @ID = IFAID FROM IFAMast WHERE CustID = CAST(@CustID AS VARCHAR(20))
  SELECT @RateID = PlanRateID, @Amt = Amount FROM PlanRate WHERE PlanID = @PlanID AND PlanType = @Value1
  SET @Net = @Amt - @Discount
  SET @Tax = @Net * CAST(ISNULL(NULLIF(@Value2, ''), '0') AS INT) / 100
  IF @Type = 2 AND @RateID IS NOT NULL AND NOT EXISTS (SELECT InvoMastID FROM InvoMast WHERE TrackID = @TrackID)
  BEGIN
    SELECT @No = ISNULL(MAX(InvoNo), 0) + 1 FROM InvoMast
    INSERT INTO InvoMast (IFAID, PlanID, PlanRateID, InvoNo, InvoAmount, TotaDiscount, ServTax, TotalPlanAmount, TrackID, InvoProcType)
    VALUES (@ID, @PlanID, @RateID, @No, @Net, @Discount, @Tax, @Amt, @TrackID, 4)
  END
  SELECT @ID AS IFAID, @PlanID AS PlanID, @RateID AS PlanRateID, @Amt AS PlanAmount, @Discount AS Discount, @Net AS InvoAmount, @Tax AS ServTax, @Net + @Tax AS TotalAmount
  SELECT InvoMastID, IFAID, InvoNo, InvoAmount, ServTax, TrackID FROM InvoMast WHERE TrackID = @TrackID
END
GO
-- WMAdmin: reference lists, last logins, service auth, support contacts, AMCs, service-tax invoices, licence (LookUpDAL, IFAFactSheetDAL, DistributorDAL, IchecklicenseDAL)
CREATE TABLE CompanyMast (CompID INT IDENTITY(1,1) PRIMARY KEY, CompName VARCHAR(200), CompShorName VARCHAR(50) NULL, IsLife BIT, IsActive BIT DEFAULT (1))
GO
CREATE TABLE SaluMast (SaluCode VARCHAR(10) PRIMARY KEY, Description VARCHAR(50), SortOrder INT DEFAULT (0))
GO
CREATE TABLE ForgPassQuesMast (ForgPassQueID INT IDENTITY(1,1) PRIMARY KEY, ForgPassQue VARCHAR(200), IsActive BIT DEFAULT (1))
GO
CREATE TABLE EmiBankMast (BankID INT IDENTITY(1,1) PRIMARY KEY, BankName VARCHAR(200), MinAmount DECIMAL(18,2) NULL, IsActive BIT DEFAULT (1))
GO
CREATE TABLE UserLogiLog (LogiID INT IDENTITY(1,1) PRIMARY KEY, DbName VARCHAR(50), UserID VARCHAR(100), LogiDate DATETIME DEFAULT (GETDATE()), IPAddress VARCHAR(50) NULL)
GO
CREATE TABLE WCFAuthMast (AuthID INT IDENTITY(1,1) PRIMARY KEY, AppID INT, AppName VARCHAR(100), AppUSERID VARCHAR(100), AppPASSWORD VARCHAR(100), IsActive BIT DEFAULT (1))
GO
CREATE TABLE AMCMast (AMCID INT IDENTITY(1,1) PRIMARY KEY, AMCName VARCHAR(200), AMCShorName VARCHAR(50), AMCAdd VARCHAR(500) NULL, AMCState VARCHAR(100) NULL,
 AMCGSTRegiNo VARCHAR(50) NULL, AMCPAN VARCHAR(20) NULL, SACCode VARCHAR(20) NULL, IsActive BIT DEFAULT (1))
GO
CREATE TABLE IFAServiceTaxInvoiceLog (InvoLogID INT IDENTITY(1,1) PRIMARY KEY, InvoNumb VARCHAR(50), InvoDate VARCHAR(30), ARNCode VARCHAR(50), MFAdd VARCHAR(500), MFEmaiID VARCHAR(200),
 RegiNumb VARCHAR(50), AMCName VARCHAR(200), AMCAdd VARCHAR(500), InvoMonthYear VARCHAR(20), IsBrokarage VARCHAR(5), DistComm DECIMAL(18,2) NULL, NetBrokAmt DECIMAL(18,2) NULL,
 ServiceTax DECIMAL(18,2) NULL, Total DECIMAL(18,2) NULL, MFName VARCHAR(200), MFMobile VARCHAR(20), PanNo VARCHAR(20), CGST DECIMAL(18,2) NULL, SGST DECIMAL(18,2) NULL,
 IGST DECIMAL(18,2) NULL, CreaOn DATETIME DEFAULT (GETDATE()))
GO
CREATE PROCEDURE [dbo].[spLifeCompaniesGet]
AS
BEGIN
  SELECT CompID, CompName, CompShorName FROM CompanyMast WHERE IsLife = 1 AND IsActive = 1 ORDER BY CompName
END
GO
CREATE PROCEDURE [dbo].[spNonLifeCompaniesGet]
AS
BEGIN
  SELECT CompID, CompName, CompShorName FROM CompanyMast WHERE IsLife = 0 AND IsActive = 1 ORDER BY CompName
END
GO
CREATE PROCEDURE [dbo].[spSalutationGet]
AS
BEGIN
  SELECT SaluCode, Description FROM SaluMast ORDER BY SortOrder, SaluCode
END
GO
CREATE PROCEDURE [dbo].[spForgPassQuestionGet]
AS
BEGIN
  SELECT ForgPassQueID, ForgPassQue FROM ForgPassQuesMast WHERE IsActive = 1 ORDER BY ForgPassQueID
END
GO
CREATE PROCEDURE [dbo].[ServTaxRateGet]
AS
BEGIN
  SELECT a.ServTaxID, a.TaxRate, a.FromDate, (SELECT MIN(b.FromDate) FROM ServTaxMast b WHERE b.FromDate > a.FromDate) AS ToDate FROM ServTaxMast a ORDER BY a.FromDate
END
GO
CREATE PROCEDURE [dbo].[spEmiBankMastGet]
AS
BEGIN
  SELECT BankID, BankName, MinAmount FROM EmiBankMast WHERE IsActive = 1 ORDER BY BankName
END
GO
CREATE PROCEDURE [dbo].[spUserLastLogiGet] @DbName VARCHAR(50)
AS
BEGIN
  SELECT UserID, MAX(LogiDate) AS LastLogiDate, COUNT(*) AS LogiCount FROM UserLogiLog WHERE DbName = @DbName GROUP BY UserID ORDER BY UserID
END
GO
CREATE PROCEDURE [dbo].[spGETWCFAuthMast] @AppID VARCHAR(20), @AppUSERID VARCHAR(100), @AppPASSWORD VARCHAR(100)
AS
BEGIN
  SELECT AppID, AppName, AppUSERID FROM WCFAuthMast WHERE AppID = CAST(@AppID AS INT) AND AppUSERID = @AppUSERID AND AppPASSWORD = @AppPASSWORD AND IsActive = 1
END
GO
CREATE PROCEDURE [dbo].[spGETSupportDetail] @ifaid INT
AS
BEGIN
  SELECT s.IFAID, m.IFAName, s.RMName, s.RMMobileNo, s.RMDirectMobileNo, s.RMBoardMobileNo, s.RMEmailID, s.AMCompanyName, s.AMName, s.AMMobileNo, s.AMEmailID
  FROM IFASupportDetails s LEFT JOIN IFAMast m ON m.IFAID = s.IFAID WHERE s.IFAID = @ifaid
END
GO
CREATE PROCEDURE [dbo].[spUpdateSupportDetails] @IFAID INT, @RMName VARCHAR(200), @RMMobileNo VARCHAR(20), @RMDirectMobileNo VARCHAR(20), @RMBoardMobileNo VARCHAR(20),
 @RMEmailID VARCHAR(200), @AMCompanyName VARCHAR(200), @AMName VARCHAR(200), @AMMobileNo VARCHAR(20), @AMEmailID VARCHAR(200)
AS
BEGIN
  IF EXISTS (SELECT IFAID FROM IFASupportDetails WHERE IFAID = @IFAID)
    UPDATE IFASupportDetails SET RMName = @RMName, RMMobileNo = @RMMobileNo, RMDirectMobileNo = @RMDirectMobileNo, RMBoardMobileNo = @RMBoardMobileNo, RMEmailID = @RMEmailID,
      AMCompanyName = @AMCompanyName, AMName = @AMName, AMMobileNo = @AMMobileNo, AMEmailID = @AMEmailID WHERE IFAID = @IFAID
  ELSE
    INSERT INTO IFASupportDetails (IFAID, RMName, RMMobileNo, RMDirectMobileNo, RMBoardMobileNo, RMEmailID, AMCompanyName, AMName, AMMobileNo, AMEmailID)
    VALUES (@IFAID, @RMName, @RMMobileNo, @RMDirectMobileNo, @RMBoardMobileNo, @RMEmailID, @AMCompanyName, @AMName, @AMMobileNo, @AMEmailID)
  SELECT IFAID, RMName, RMEmailID, AMName, AMEmailID FROM IFASupportDetails WHERE IFAID = @IFAID
END
GO
CREATE PROCEDURE [dbo].[spGetAMCMastList]
AS
BEGIN
  SELECT AMCID, AMCName, AMCShorName, AMCAdd, AMCState, AMCGSTRegiNo, AMCPAN, SACCode, IsActive FROM AMCMast ORDER BY AMCName
END
GO
CREATE PROCEDURE [dbo].[spGetAMCList]
AS
BEGIN
  SELECT AMCID, AMCName, AMCShorName FROM AMCMast WHERE IsActive = 1 ORDER BY AMCName
END
GO
CREATE PROCEDURE [dbo].[spGetServTax] @mDate DATETIME
AS
BEGIN
  SELECT ServTaxID, TaxRate, FromDate FROM ServTaxMast WHERE FromDate = (SELECT MAX(FromDate) FROM ServTaxMast WHERE FromDate <= @mDate)
END
GO
CREATE PROCEDURE [dbo].[spSaveIFAServiceTaxInvoiceLog] @InvoNumb VARCHAR(50), @InvoDate VARCHAR(30), @ARNCode VARCHAR(50), @MFAdd VARCHAR(500), @MFEmaiID VARCHAR(200),
 @RegiNumb VARCHAR(50), @AMCName VARCHAR(200), @AMCAdd VARCHAR(500), @InvoMonthYear VARCHAR(20), @IsBrokarage VARCHAR(5), @DistComm VARCHAR(30), @NetBrokAmt VARCHAR(30),
 @ServiceTax VARCHAR(30), @Total VARCHAR(30), @MFName VARCHAR(200), @MFMobile VARCHAR(20), @PanNo VARCHAR(20), @CGST VARCHAR(30), @SGST VARCHAR(30), @IGST VARCHAR(30)
AS
BEGIN
  INSERT INTO IFAServiceTaxInvoiceLog (InvoNumb, InvoDate, ARNCode, MFAdd, MFEmaiID, RegiNumb, AMCName, AMCAdd, InvoMonthYear, IsBrokarage, DistComm, NetBrokAmt, ServiceTax, Total,
    MFName, MFMobile, PanNo, CGST, SGST, IGST)
  VALUES (@InvoNumb, @InvoDate, @ARNCode, @MFAdd, @MFEmaiID, @RegiNumb, @AMCName, @AMCAdd, @InvoMonthYear, @IsBrokarage, CAST(NULLIF(@DistComm, '') AS DECIMAL(18,2)),
    CAST(NULLIF(@NetBrokAmt, '') AS DECIMAL(18,2)), CAST(NULLIF(@ServiceTax, '') AS DECIMAL(18,2)), CAST(NULLIF(@Total, '') AS DECIMAL(18,2)), @MFName, @MFMobile, @PanNo,
    CAST(NULLIF(@CGST, '') AS DECIMAL(18,2)), CAST(NULLIF(@SGST, '') AS DECIMAL(18,2)), CAST(NULLIF(@IGST, '') AS DECIMAL(18,2)))
END
GO
CREATE PROCEDURE [dbo].[GetIFAForLicense] @ID VARCHAR(200), @Pass VARCHAR(100)
AS
BEGIN
  SELECT IFAID, CustID FROM IFAMast WHERE (LoginID = @ID OR EmailID = @ID) AND Password = @Pass AND IsActive = 1
END
GO
CREATE PROCEDURE [dbo].[spgetLicenseDetails] @Ifaid VARCHAR(20)
AS
BEGIN
  SELECT IFAID, IFAName, CustID, SubsExpiDate FROM IFAMast WHERE IFAID = CAST(@Ifaid AS INT)
  SELECT d.AddOnModuelID AS AddonID, d.LoginCount, s.ExpiDate FROM IFASubsModuDeta d INNER JOIN IFASubsDeta s ON s.SubsDetaID = d.SubsDetaID
  WHERE s.IFAID = CAST(@Ifaid AS INT) AND ISNULL(d.IsCanc, 0) = 0 AND ISNULL(s.IsActive, 1) = 1 AND (s.ExpiDate IS NULL OR s.ExpiDate >= GETDATE()) ORDER BY d.AddOnModuelID
END
GO
