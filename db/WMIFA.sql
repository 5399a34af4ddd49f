-- Advisor database (WMnnnnn): AUM reconciliation, mismatched folios, WBR2A, SIP (AutoSubsMastDAL)
CREATE TABLE AUMCompData (FoliID INT PRIMARY KEY, FundID INT, FoliNumb VARCHAR(30), AMCShorName VARCHAR(50), RegiShorName VARCHAR(20), DistID INT,
  WMUnits DECIMAL(18,4) DEFAULT (0), RTAUnits DECIMAL(18,4) NULL, AUMDate DATETIME NULL, IsFrozen BIT DEFAULT (0), FrozenBy INT NULL)
GO
CREATE TABLE AUMMisMatchUsage (UsageID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT, MisMatchCount INT, WMOnlyCount INT, UsageDate DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE DistLoginDeta (DistID INT, RegiID INT, RegiShorName VARCHAR(20), LoginID VARCHAR(100), LoginPass VARCHAR(100), EmailID VARCHAR(100), IsAutoAUM BIT DEFAULT (1))
GO
CREATE TABLE AutoReconLog (AutoReconID INT IDENTITY(1,1) PRIMARY KEY, AutoAUMID INT NULL, FoliNumb VARCHAR(30), FoliID INT, FundID INT,
  FundRegiCode VARCHAR(20), RefeNumb VARCHAR(50), WBR2ARefeNumb VARCHAR(50) NULL, CreatedOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE AutoSIPFoliLog (AutoSIPFoliLogID INT IDENTITY(1,1) PRIMARY KEY, AutoRefID INT, FoliNumb VARCHAR(30), FoliID INT, FundID INT,
  FundRegiCode VARCHAR(20), RefeNumb VARCHAR(50), CreatedOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE AllowWMAccess (IFAID INT, IsAllowed BIT DEFAULT (1))
GO
CREATE TABLE SIPFoliMast (FoliID INT PRIMARY KEY, FundID INT, FoliNumb VARCHAR(30), AMCShorName VARCHAR(50), RegiShorName VARCHAR(20), DistID INT, SIPAmount DECIMAL(18,2))
GO
CREATE TABLE AutoSIPInceLog (AutoSIPInceLogID INT IDENTITY(1,1) PRIMARY KEY, AMCShorName VARCHAR(50), RefeNumb INT, CreatedOn DATETIME DEFAULT (GETDATE()))
GO
CREATE VIEW vwAUMComp AS SELECT FoliID, FundID, FoliNumb, AMCShorName, RegiShorName, DistID, WMUnits, RTAUnits,
  CASE WHEN RTAUnits IS NULL THEN 1 ELSE 0 END AS WMOnly, ABS(WMUnits - ISNULL(RTAUnits, 0)) AS DiffUnits FROM AUMCompData
GO
CREATE PROCEDURE [dbo].[spREAUMCompPaging] @isFolioMisMatch BIT = 1, @pageSize INT = 20, @currentPage INT = 1, @tolerance INT = 1,
  @filtCondition VARCHAR(500) = '', @DistID INT = 0, @sortColumn VARCHAR(50) = 'AMCShorName', @SortOrder VARCHAR(10) = '',
  @GetDataForDelete SMALLINT = 0, @showWMFolisOnly BIT = 0, @ComparisonDateType SMALLINT = 0, @reprocessData BIT = 0, @isExport BIT = 0
AS
BEGIN
  DECLARE @Regi VARCHAR(50) = NULL
  IF @filtCondition LIKE 'RegiShorName=''%''' SET @Regi = SUBSTRING(@filtCondition, 15, LEN(@filtCondition) - 15)
  SELECT COUNT(*) AS TotalRecords, ISNULL(SUM(WMUnits), 0) AS WMUnits, ISNULL(SUM(RTAUnits), 0) AS RTAUnits FROM vwAUMComp
  WHERE (@DistID = 0 OR DistID = @DistID) AND (@Regi IS NULL OR RegiShorName = @Regi) AND WMOnly = @showWMFolisOnly
    AND (@showWMFolisOnly = 1 OR @isFolioMisMatch = 0 OR DiffUnits > @tolerance)
  SELECT @currentPage AS CurrentPage, @pageSize AS PageSize, @isExport AS IsExport
  SELECT FoliID, FundID, FoliNumb, AMCShorName, RegiShorName, WMUnits, RTAUnits, DiffUnits FROM vwAUMComp
  WHERE (@DistID = 0 OR DistID = @DistID) AND (@Regi IS NULL OR RegiShorName = @Regi) AND WMOnly = @showWMFolisOnly
    AND (@showWMFolisOnly = 1 OR @isFolioMisMatch = 0 OR DiffUnits > @tolerance)
  ORDER BY AMCShorName, FoliNumb
END
GO
CREATE PROCEDURE [dbo].[spGetLiveRTAMismatchCount] @Distid INT
AS
BEGIN
  SELECT ISNULL(SUM(CASE WHEN WMOnly = 0 AND DiffUnits > 1 THEN 1 ELSE 0 END), 0) AS MisMatchCount, ISNULL(SUM(WMOnly), 0) AS WMOnlyCount
  FROM vwAUMComp WHERE DistID = @Distid
END
GO
CREATE PROCEDURE [dbo].[spSMISAUMMISMATCHUsage] @IFAID INT
AS
BEGIN
  INSERT INTO AUMMisMatchUsage (IFAID, MisMatchCount, WMOnlyCount)
  SELECT @IFAID, ISNULL(SUM(CASE WHEN WMOnly = 0 AND DiffUnits > 1 THEN 1 ELSE 0 END), 0), ISNULL(SUM(WMOnly), 0) FROM vwAUMComp
END
GO
CREATE PROCEDURE [dbo].[spGetLastAUMDate]
AS
BEGIN
  SELECT RegiShorName, MAX(AUMDate) AS LastAUMDate FROM AUMCompData GROUP BY RegiShorName ORDER BY RegiShorName
END
GO
CREATE PROCEDURE [dbo].[spAUMFreezeFolioDataGet] @DistID INT, @filtCondition VARCHAR(500) = '', @ComparisonDateType INT = 0, @UserID INT = 0, @UnfreezeFolio BIT = 0
AS
BEGIN
  DECLARE @Regi VARCHAR(50) = NULL
  IF @filtCondition LIKE 'RegiShorName=''%''' SET @Regi = SUBSTRING(@filtCondition, 15, LEN(@filtCondition) - 15)
  UPDATE AUMCompData SET IsFrozen = CASE WHEN @UnfreezeFolio = 1 THEN 0 ELSE 1 END, FrozenBy = @UserID
  WHERE DistID = @DistID AND (@Regi IS NULL OR RegiShorName = @Regi)
END
GO
CREATE PROCEDURE [dbo].[spGetIFADistLoginData] @IFAID INT
AS
BEGIN
  SELECT @IFAID AS IFAID, DistID, RegiID, RegiShorName, LoginID, LoginPass, EmailID, IsAutoAUM FROM DistLoginDeta ORDER BY DistID, RegiID
END
GO
CREATE PROCEDURE [dbo].[spGetIFADistAUMLoginData] @IFAID INT, @DistID INT
AS
BEGIN
  SELECT @IFAID AS IFAID, DistID, RegiID, RegiShorName, LoginID, LoginPass, EmailID FROM DistLoginDeta
  WHERE DistID = @DistID AND IsAutoAUM = 1 ORDER BY RegiID
END
GO
CREATE PROCEDURE [dbo].[spSaveAutoReconLog] @FoliNumb VARCHAR(30), @FoliID INT, @FundID INT, @FundRegiCode VARCHAR(20), @RefeNumb VARCHAR(50)
AS
BEGIN
  INSERT INTO AutoReconLog (FoliNumb, FoliID, FundID, FundRegiCode, RefeNumb) VALUES (@FoliNumb, @FoliID, @FundID, @FundRegiCode, @RefeNumb)
END
GO
CREATE PROCEDURE [dbo].[spSaveAutoAUMReconLog] @FoliNumb VARCHAR(30), @FoliID INT, @FundID INT, @FundRegiCode VARCHAR(20), @RefeNumb VARCHAR(50), @AutoAUMID INT
AS
BEGIN
  INSERT INTO AutoReconLog (AutoAUMID, FoliNumb, FoliID, FundID, FundRegiCode, RefeNumb) VALUES (@AutoAUMID, @FoliNumb, @FoliID, @FundID, @FundRegiCode, @RefeNumb)
END
GO
CREATE PROCEDURE [dbo].[spUpdateWBR2ARef] @FoliNumb VARCHAR(30), @RefeNumb VARCHAR(50), @AutoAUMID INT
AS
BEGIN
  UPDATE AutoReconLog SET WBR2ARefeNumb = @RefeNumb WHERE FoliNumb = @FoliNumb AND AutoAUMID = @AutoAUMID
END
GO
CREATE PROCEDURE [dbo].[spUpdateWBR2ACount] @AutoAUMID VARCHAR(20)
AS
BEGIN
  UPDATE WMAdmin.dbo.AutoAUMLog SET WBR2ACount = (SELECT COUNT(*) FROM AutoReconLog r WHERE r.AutoAUMID = CAST(@AutoAUMID AS INT) AND r.WBR2ARefeNumb IS NOT NULL)
  WHERE AutoAUMID = CAST(@AutoAUMID AS INT)
END
GO
CREATE PROCEDURE [dbo].[spSaveAutoSIPLog] @FoliNumb VARCHAR(30), @FoliID INT, @FundID INT, @FundRegiCode VARCHAR(20), @RefeNumb VARCHAR(50), @AutoRefID INT
AS
BEGIN
  INSERT INTO AutoSIPFoliLog (AutoRefID, FoliNumb, FoliID, FundID, FundRegiCode, RefeNumb) VALUES (@AutoRefID, @FoliNumb, @FoliID, @FundID, @FundRegiCode, @RefeNumb)
END
GO
CREATE PROCEDURE [dbo].[spGetAllowWMAccess] @IFAID INT
AS
BEGIN
  SELECT IFAID FROM AllowWMAccess WHERE IFAID = @IFAID AND IsAllowed = 1
END
GO
CREATE PROCEDURE [dbo].[spGetSIPFolioList] @IFAID INT, @DistID INT, @Flag VARCHAR(20) = ''
AS
BEGIN
  SELECT FoliID, FundID, FoliNumb, AMCShorName, RegiShorName, SIPAmount FROM SIPFoliMast
  WHERE DistID = @DistID AND (ISNULL(@Flag, '') = '' OR RegiShorName = @Flag) ORDER BY FoliNumb
END
GO
CREATE PROCEDURE [dbo].[spGetSIPAMCListForInceptionRequest] @IFAID INT, @DistID INT, @Flag VARCHAR(20) = ''
AS
BEGIN
  SELECT DISTINCT AMCShorName FROM SIPFoliMast
  WHERE DistID = @DistID AND (ISNULL(@Flag, '') = '' OR RegiShorName = @Flag) AND AMCShorName NOT IN (SELECT AMCShorName FROM AutoSIPInceLog)
  ORDER BY AMCShorName
END
GO
CREATE PROCEDURE [dbo].[spSaveAutoSIPInceptionLog] @AMCShorName VARCHAR(50), @RefeNumb INT
AS
BEGIN
  INSERT INTO AutoSIPInceLog (AMCShorName, RefeNumb) VALUES (@AMCShorName, @RefeNumb)
END
GO
-- Advisor database (WMnnnnn): the advisor's login users and insurers' age logic (IFAMastDAL UpadUserMast, AgeCalUpdate)
CREATE TABLE UserMast (UserID INT IDENTITY(1,1) PRIMARY KEY, EmaiID VARCHAR(200), Password VARCHAR(500), FullName VARCHAR(200) NULL, FirstName VARCHAR(100) NULL,
  LastName VARCHAR(100) NULL, LastLogiDate DATETIME NULL, ModiOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE AgeLogicMast (Insurer VARCHAR(100) PRIMARY KEY, AgeLogic VARCHAR(100), ModiOn DATETIME DEFAULT (GETDATE()))
GO
CREATE PROCEDURE [dbo].[spUpadUserMast] @EmaiID VARCHAR(200), @Password VARCHAR(500), @FullName VARCHAR(200) = NULL, @FirstName VARCHAR(100) = NULL, @LastName VARCHAR(100) = NULL
AS
BEGIN
  IF EXISTS (SELECT UserID FROM UserMast WHERE EmaiID = @EmaiID)
    UPDATE UserMast SET Password = @Password, FullName = ISNULL(@FullName, FullName), FirstName = ISNULL(@FirstName, FirstName), LastName = ISNULL(@LastName, LastName),
      ModiOn = GETDATE() WHERE EmaiID = @EmaiID
  ELSE
    INSERT INTO UserMast (EmaiID, Password, FullName, FirstName, LastName) VALUES (@EmaiID, @Password, @FullName, @FirstName, @LastName)
END
GO
CREATE PROCEDURE [dbo].[spAgeLogicSave] @Insurer VARCHAR(100), @AgeLogic VARCHAR(100)
AS
BEGIN
  IF EXISTS (SELECT Insurer FROM AgeLogicMast WHERE Insurer = @Insurer)
    UPDATE AgeLogicMast SET AgeLogic = @AgeLogic, ModiOn = GETDATE() WHERE Insurer = @Insurer
  ELSE
    INSERT INTO AgeLogicMast (Insurer, AgeLogic) VALUES (@Insurer, @AgeLogic)
  SELECT Insurer, AgeLogic, ModiOn FROM AgeLogicMast ORDER BY Insurer
END
GO
-- Advisor database (WMnnnnn): distributor service-tax invoices, AMCs for GST, import logs, fact sheet (DistributorDAL, IFAFactSheetDAL)
CREATE TABLE STInvoLog (STInvoLogID INT IDENTITY(1,1) PRIMARY KEY, InvoNumb VARCHAR(50), InvoDate VARCHAR(30), ARNCode VARCHAR(50), MFAdd VARCHAR(500), MFEmaiID VARCHAR(200),
 RegiNumb VARCHAR(50), AMCName VARCHAR(200), AMCAdd VARCHAR(500), InvoMonthYear VARCHAR(20), IsBrokarage VARCHAR(5), DistComm DECIMAL(18,2) NULL, NetBrokAmt DECIMAL(18,2) NULL,
 ServiceTax DECIMAL(18,2) NULL, Total DECIMAL(18,2) NULL, MFName VARCHAR(200), MFMobile VARCHAR(20), PanNo VARCHAR(20), CGST DECIMAL(18,2) NULL, SGST DECIMAL(18,2) NULL,
 IGST DECIMAL(18,2) NULL, AMCState VARCHAR(100), OthrAMCName VARCHAR(200), AMCGSTRegiNo VARCHAR(50), SACCode VARCHAR(20), AMCPAN VARCHAR(20), AMCGSTDetaID INT NULL,
 GSTApplicable VARCHAR(5), DistCommText VARCHAR(500), CreaOn DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE ImpoFileLog (ImpoLogID INT IDENTITY(1,1) PRIMARY KEY, FileName VARCHAR(500), ImpoType VARCHAR(20), DistID INT NULL, Status VARCHAR(20), RecoCount INT DEFAULT (0), ImpoDate DATETIME DEFAULT (GETDATE()))
GO
CREATE TABLE InveData (InveID INT IDENTITY(1,1) PRIMARY KEY, ClieID INT, AssetClass VARCHAR(30), Amount DECIMAL(18,2) DEFAULT (0))
GO
CREATE TABLE IFASett (SettID INT IDENTITY(1,1) PRIMARY KEY, SettType VARCHAR(20), SettName VARCHAR(100), SettValue VARCHAR(500))
GO
CREATE TABLE IFAActiLog (ActiID INT IDENTITY(1,1) PRIMARY KEY, ActiType VARCHAR(30), ActiName VARCHAR(200), ActiDate DATETIME DEFAULT (GETDATE()))
GO
CREATE PROCEDURE [dbo].[spSaveIFAServiceTaxInvoiceLog] @InvoLogID VARCHAR(20), @InvoNumb VARCHAR(50), @InvoDate VARCHAR(30), @ARNCode VARCHAR(50), @MFAdd VARCHAR(500),
 @MFEmaiID VARCHAR(200), @RegiNumb VARCHAR(50), @AMCName VARCHAR(200), @AMCAdd VARCHAR(500), @InvoMonthYear VARCHAR(20), @IsBrokarage VARCHAR(5), @DistComm VARCHAR(30),
 @NetBrokAmt VARCHAR(30), @ServiceTax VARCHAR(30), @Total VARCHAR(30), @MFName VARCHAR(200), @MFMobile VARCHAR(20), @PanNo VARCHAR(20), @CGST VARCHAR(30), @SGST VARCHAR(30),
 @IGST VARCHAR(30), @AMCState VARCHAR(100), @OthrAMCName VARCHAR(200), @AMCGSTRegiNo VARCHAR(50), @SACCode VARCHAR(20), @AMCPAN VARCHAR(20), @AMCGSTDetaID VARCHAR(20),
 @GSTApplicable VARCHAR(5), @DistCommText VARCHAR(500)
AS
BEGIN
  DECLARE @ID INT = ISNULL(CAST(NULLIF(@InvoLogID, '') AS INT), 0)
  IF @ID = 0
  BEGIN
    INSERT INTO STInvoLog (InvoNumb, InvoDate, ARNCode, MFAdd, MFEmaiID, RegiNumb, AMCName, AMCAdd, InvoMonthYear, IsBrokarage, DistComm, NetBrokAmt, ServiceTax, Total,
      MFName, MFMobile, PanNo, CGST, SGST, IGST, AMCState, OthrAMCName, AMCGSTRegiNo, SACCode, AMCPAN, AMCGSTDetaID, GSTApplicable, DistCommText)
    VALUES (@InvoNumb, @InvoDate, @ARNCode, @MFAdd, @MFEmaiID, @RegiNumb, @AMCName, @AMCAdd, @InvoMonthYear, @IsBrokarage, CAST(NULLIF(@DistComm, '') AS DECIMAL(18,2)),
      CAST(NULLIF(@NetBrokAmt, '') AS DECIMAL(18,2)), CAST(NULLIF(@ServiceTax, '') AS DECIMAL(18,2)), CAST(NULLIF(@Total, '') AS DECIMAL(18,2)), @MFName, @MFMobile, @PanNo,
      CAST(NULLIF(@CGST, '') AS DECIMAL(18,2)), CAST(NULLIF(@SGST, '') AS DECIMAL(18,2)), CAST(NULLIF(@IGST, '') AS DECIMAL(18,2)), @AMCState, @OthrAMCName, @AMCGSTRegiNo,
      @SACCode, @AMCPAN, CAST(NULLIF(@AMCGSTDetaID, '') AS INT), @GSTApplicable, @DistCommText)
    SET @ID = SCOPE_IDENTITY()
  END
  ELSE
    UPDATE STInvoLog SET InvoNumb = @InvoNumb, InvoDate = @InvoDate, ARNCode = @ARNCode, MFAdd = @MFAdd, MFEmaiID = @MFEmaiID, RegiNumb = @RegiNumb, AMCName = @AMCName,
      AMCAdd = @AMCAdd, InvoMonthYear = @InvoMonthYear, IsBrokarage = @IsBrokarage, DistComm = CAST(NULLIF(@DistComm, '') AS DECIMAL(18,2)),
      NetBrokAmt = CAST(NULLIF(@NetBrokAmt, '') AS DECIMAL(18,2)), ServiceTax = CAST(NULLIF(@ServiceTax, '') AS DECIMAL(18,2)), Total = CAST(NULLIF(@Total, '') AS DECIMAL(18,2)),
      MFName = @MFName, MFMobile = @MFMobile, PanNo = @PanNo, CGST = CAST(NULLIF(@CGST, '') AS DECIMAL(18,2)), SGST = CAST(NULLIF(@SGST, '') AS DECIMAL(18,2)),
      IGST = CAST(NULLIF(@IGST, '') AS DECIMAL(18,2)), AMCState = @AMCState, OthrAMCName = @OthrAMCName, AMCGSTRegiNo = @AMCGSTRegiNo, SACCode = @SACCode, AMCPAN = @AMCPAN,
      AMCGSTDetaID = CAST(NULLIF(@AMCGSTDetaID, '') AS INT), GSTApplicable = @GSTApplicable, DistCommText = @DistCommText WHERE STInvoLogID = @ID
  SELECT STInvoLogID, InvoNumb, Total FROM STInvoLog WHERE STInvoLogID = @ID
END
GO
CREATE PROCEDURE [dbo].[spGetDistributorInvoices]
AS
BEGIN
  SELECT STInvoLogID, InvoNumb, InvoDate, AMCName, InvoMonthYear, DistComm, ServiceTax, CGST, SGST, IGST, Total FROM STInvoLog ORDER BY STInvoLogID
END
GO
CREATE PROCEDURE [dbo].[spGetDistributorInvoByInvoLogID] @InvoLogID VARCHAR(20)
AS
BEGIN
  SELECT STInvoLogID, InvoNumb, InvoDate, ARNCode, MFAdd, MFEmaiID, RegiNumb, AMCName, AMCAdd, InvoMonthYear, IsBrokarage, DistComm, NetBrokAmt, ServiceTax, Total,
    MFName, MFMobile, PanNo, CGST, SGST, IGST, AMCState, OthrAMCName, AMCGSTRegiNo, SACCode, AMCPAN, AMCGSTDetaID, GSTApplicable, DistCommText, CreaOn FROM STInvoLog WHERE STInvoLogID = CAST(NULLIF(@InvoLogID, '') AS INT)
END
GO
CREATE PROCEDURE [dbo].[spDeleteDistributorInvoices] @STInvoLogID INT
AS
BEGIN
  DELETE FROM STInvoLog WHERE STInvoLogID = @STInvoLogID
END
GO
CREATE PROCEDURE [dbo].[spGetAMCData]
AS
BEGIN
  SELECT AMCID, AMCName, AMCShorName, AMCAdd, AMCState, AMCGSTRegiNo, AMCPAN, SACCode FROM WMAdmin.dbo.AMCMast WHERE IsActive = 1 AND ISNULL(AMCGSTRegiNo, '') <> '' ORDER BY AMCName
END
GO
CREATE PROCEDURE [dbo].[spGetImpoFileLogData] @FromDate DATETIME, @ToDate DATETIME, @IFAID VARCHAR(20), @pageSize INT = 0
AS
BEGIN
  SELECT COUNT(*) AS FileCount, SUM(CASE WHEN Status = 'Failed' THEN 1 ELSE 0 END) AS FailedCount, ISNULL(SUM(RecoCount), 0) AS RecoCount FROM ImpoFileLog WHERE ImpoDate BETWEEN @FromDate AND @ToDate
  SELECT a.ImpoLogID, a.FileName, a.ImpoType, a.DistID, a.Status, a.RecoCount, a.ImpoDate FROM ImpoFileLog a WHERE a.ImpoDate BETWEEN @FromDate AND @ToDate
    AND (ISNULL(@pageSize, 0) = 0 OR (SELECT COUNT(*) FROM ImpoFileLog b WHERE b.ImpoDate BETWEEN @FromDate AND @ToDate AND b.ImpoLogID > a.ImpoLogID) < @pageSize) ORDER BY a.ImpoLogID DESC
END
GO
CREATE PROCEDURE [dbo].[GetAssetClassWiseDataCount]
AS
BEGIN
  SELECT AssetClass, COUNT(*) AS DataCount, COUNT(DISTINCT ClieID) AS ClieCount, SUM(Amount) AS Amount FROM InveData GROUP BY AssetClass ORDER BY AssetClass
END
GO
CREATE PROCEDURE [dbo].[SPSMISIFAAUMRECONCILED] @IFAID INT, @DISTID INT
AS
BEGIN
  SELECT DistID, COUNT(*) AS FolioCount, SUM(CASE WHEN RTAUnits = WMUnits THEN 1 ELSE 0 END) AS ReconciledCount, SUM(CASE WHEN RTAUnits = WMUnits THEN 0 ELSE 1 END) AS MismatchCount
  FROM AUMCompData WHERE ISNULL(@DISTID, 0) = 0 OR DistID = @DISTID GROUP BY DistID ORDER BY DistID
END
GO
CREATE PROCEDURE [dbo].[GetSMISIFAFactSheet] @IFAID INT, @DistID INT
AS
BEGIN
  SELECT IFAID, IFAName, CompanyName, EmailID, MobileNo, City, CustID FROM WMAdmin.dbo.IFAMast WHERE IFAID = @IFAID
  SELECT SubsDetaID, PlanID, StarDate, ExpiDate, DATEDIFF(DAY, GETDATE(), ExpiDate) AS DaysLeft FROM WMAdmin.dbo.IFASubsDeta WHERE IFAID = @IFAID ORDER BY SubsDetaID
  SELECT AssetClass, COUNT(*) AS DataCount, SUM(Amount) AS Amount FROM InveData GROUP BY AssetClass ORDER BY AssetClass
  SELECT LifeComp, NonLifeComp FROM WMAdmin.dbo.IFAMast WHERE IFAID = @IFAID
  SELECT DistID, RegiShorName, LoginID, IsAutoAUM FROM DistLoginDeta WHERE ISNULL(@DistID, 0) = 0 OR DistID = @DistID ORDER BY DistID, RegiShorName
  SELECT COUNT(*) AS FileCount, SUM(RecoCount) AS RecoCount, MAX(ImpoDate) AS LastImpoDate FROM ImpoFileLog WHERE ImpoType = 'MF'
  SELECT COUNT(*) AS FileCount, SUM(RecoCount) AS RecoCount, MAX(ImpoDate) AS LastImpoDate FROM ImpoFileLog WHERE ImpoType = 'AUM'
  SELECT ImpoType, COUNT(*) AS FileCount, SUM(RecoCount) AS RecoCount, MAX(ImpoDate) AS LastImpoDate FROM ImpoFileLog WHERE ImpoType NOT IN ('MF', 'AUM') GROUP BY ImpoType ORDER BY ImpoType
  SELECT ImpoType, COUNT(*) AS PendCount FROM ImpoFileLog WHERE Status = 'Pending' GROUP BY ImpoType ORDER BY ImpoType
  SELECT SettName, SettValue FROM IFASett WHERE SettType = 'CONF' ORDER BY SettName
  SELECT SettName, SettValue FROM IFASett WHERE SettType = 'AUTOIMPORT' ORDER BY SettName
  SELECT SettName, SettValue FROM IFASett WHERE SettType = 'MOBILEAPP' ORDER BY SettName
  SELECT ActiType, COUNT(*) AS ActiCount, MAX(ActiDate) AS LastActiDate FROM IFAActiLog GROUP BY ActiType ORDER BY ActiType
  SELECT ActiName, ActiDate FROM IFAActiLog WHERE ActiType = 'PRESALE' ORDER BY ActiDate DESC
  SELECT ActiName, ActiDate FROM IFAActiLog WHERE ActiType = 'ONLINEMF' ORDER BY ActiDate DESC
  SELECT ActiType, ActiName, ActiDate FROM IFAActiLog WHERE ActiType NOT IN ('PRESALE', 'ONLINEMF') ORDER BY ActiDate DESC
  SELECT RMName, RMMobileNo, RMEmailID, AMCompanyName, AMName, AMMobileNo, AMEmailID FROM WMAdmin.dbo.IFASupportDetails WHERE IFAID = @IFAID
  SELECT COUNT(*) AS FolioCount, SUM(CASE WHEN RTAUnits = WMUnits THEN 1 ELSE 0 END) AS ReconciledCount FROM AUMCompData
  SELECT DistID, COUNT(*) AS FolioCount, SUM(CASE WHEN RTAUnits = WMUnits THEN 1 ELSE 0 END) AS ReconciledCount FROM AUMCompData
  WHERE ISNULL(@DistID, 0) = 0 OR DistID = @DistID GROUP BY DistID ORDER BY DistID
END
GO
