-- WMSupport: advisor MIS, auto-utility and AUM reconciliation reports (IFAFactSheetDAL)
CREATE TABLE Digits (D INT PRIMARY KEY)
GO
INSERT INTO Digits (D) VALUES (0), (1), (2), (3), (4), (5), (6), (7), (8), (9)
GO
CREATE VIEW vwNumb AS SELECT a.D + b.D * 10 + c.D * 100 + 1 AS N FROM Digits a INNER JOIN Digits b ON 1 = 1 INNER JOIN Digits c ON 1 = 1
GO
CREATE TABLE IFAMISLog (MISLogID INT IDENTITY(1,1) PRIMARY KEY, IFAID INT NULL, Category VARCHAR(50), ReportType INT DEFAULT (0), Status VARCHAR(20) NULL, LogCount INT DEFAULT (1),
 LogDate DATETIME DEFAULT (GETDATE()), Remarks VARCHAR(500) NULL)
GO
CREATE PROCEDURE [dbo].[spIFAListFill] @ifaids VARCHAR(4000)
AS
BEGIN
  INSERT INTO #IFA (IFAID, IFAName) SELECT m.IFAID, m.IFAName FROM WMAdmin.dbo.IFAMast m WHERE ISNULL(@ifaids, '') = '' OR EXISTS (SELECT n.N FROM vwNumb n
    WHERE n.N <= LEN(@ifaids) AND SUBSTRING(@ifaids, n.N, LEN(CAST(m.IFAID AS VARCHAR(10)))) = CAST(m.IFAID AS VARCHAR(10))
    AND (n.N = 1 OR SUBSTRING(@ifaids, n.N - 1, 1) IN (',', ' ')) AND SUBSTRING(@ifaids, n.N + LEN(CAST(m.IFAID AS VARCHAR(10))), 1) IN ('', ',', ' '))
END
GO
CREATE PROCEDURE [dbo].[SELECTIFAMISSummary] @ifaids VARCHAR(4000)
AS
BEGIN
  CREATE TABLE #IFA (IFAID INT, IFAName VARCHAR(200))
  EXEC spIFAListFill @ifaids = @ifaids
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS UsageCount, MAX(l.LogDate) AS LastDate FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'Usage' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT Remarks AS ProductName, LogDate AS UpdateDate FROM IFAMISLog WHERE Category = 'LIProduct' AND LogDate >= DATEADD(DAY, -30, GETDATE()) ORDER BY LogDate DESC
  SELECT Remarks AS ProductName, LogDate AS UpdateDate FROM IFAMISLog WHERE Category = 'GIProduct' AND LogDate >= DATEADD(DAY, -30, GETDATE()) ORDER BY LogDate DESC
  SELECT Remarks AS ProductName, LogDate AS UpdateDate FROM IFAMISLog WHERE Category = 'MFProduct' AND LogDate >= DATEADD(DAY, -30, GETDATE()) ORDER BY LogDate DESC
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS FailedCount, MAX(l.LogDate) AS LastDate FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'AutoImport' AND l.Status = 'Failed' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS UsageCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'InvestorLogin' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS UsageCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'ScheduledReport' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS UsageCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'PreSales' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS UsageCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'BSENSE' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS UsageCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'MagicForms' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS MismatchCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'AUMMismatch' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS PendingCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'PendingLog' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, MAX(l.Status) AS ConfigStatus FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'AppConfig' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT COUNT(*) AS NilTransCount FROM #IFA i WHERE NOT EXISTS (SELECT l.MISLogID FROM IFAMISLog l WHERE l.IFAID = i.IFAID AND l.Category = 'Transaction' AND l.LogDate >= DATEADD(DAY, -30, GETDATE()))
  SELECT i.IFAID, i.IFAName, s.PlanID, s.ExpiDate, DATEDIFF(DAY, GETDATE(), s.ExpiDate) AS DaysLeft FROM #IFA i INNER JOIN WMAdmin.dbo.IFASubsDeta s ON s.IFAID = i.IFAID WHERE ISNULL(s.IsActive, 1) = 1 ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName FROM #IFA i WHERE NOT EXISTS (SELECT l.MISLogID FROM IFAMISLog l WHERE l.IFAID = i.IFAID AND l.Category = 'AUMImport') ORDER BY i.IFAID
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS AUMImportCount, MAX(l.LogDate) AS LastDate FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'AUMImport' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  SELECT l.Remarks AS RTA, SUM(l.LogCount) AS RequCount, SUM(CASE WHEN l.Status = 'Failed' THEN l.LogCount ELSE 0 END) AS FailedCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'RTARequest' GROUP BY l.Remarks ORDER BY l.Remarks
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS SIPCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID WHERE l.Category = 'SIPImport' GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  DROP TABLE #IFA
END
GO
CREATE PROCEDURE [dbo].[GetIFAMISDetails] @FactsheetType INT, @FactsheetDetailValue VARCHAR(50), @ifaids VARCHAR(4000), @MonId VARCHAR(10)
AS
BEGIN
  DECLARE @Months INT = ISNULL(CAST(NULLIF(@MonId, '') AS INT), 0)
  CREATE TABLE #IFA (IFAID INT, IFAName VARCHAR(200))
  EXEC spIFAListFill @ifaids = @ifaids
  IF @FactsheetType = 1
    SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS LogCount, MAX(l.LogDate) AS LastDate FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID
    WHERE l.Category = @FactsheetDetailValue AND (@Months = 0 OR l.LogDate >= DATEADD(MONTH, 0 - @Months, GETDATE())) GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  ELSE
    SELECT l.MISLogID, i.IFAID, i.IFAName, l.Status, l.LogCount, l.LogDate, l.Remarks FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID
    WHERE l.Category = @FactsheetDetailValue AND (@Months = 0 OR l.LogDate >= DATEADD(MONTH, 0 - @Months, GETDATE())) ORDER BY l.MISLogID
  DROP TABLE #IFA
END
GO
CREATE PROCEDURE [dbo].[spGetIFAAutoUtilitySummary] @ifaids VARCHAR(4000), @RequDate DATE, @TRequDate DATE, @ReportType INT
AS
BEGIN
  CREATE TABLE #IFA (IFAID INT, IFAName VARCHAR(200))
  EXEC spIFAListFill @ifaids = @ifaids
  SELECT i.IFAID, i.IFAName, SUM(l.LogCount) AS RequCount, SUM(CASE WHEN l.Status = 'Success' THEN l.LogCount ELSE 0 END) AS SuccCount,
    SUM(CASE WHEN l.Status = 'Failed' THEN l.LogCount ELSE 0 END) AS FailCount FROM #IFA i INNER JOIN IFAMISLog l ON l.IFAID = i.IFAID
  WHERE l.Category = 'AutoUtility' AND CONVERT(DATE, l.LogDate) BETWEEN @RequDate AND @TRequDate AND (ISNULL(@ReportType, 0) = 0 OR l.ReportType = @ReportType)
  GROUP BY i.IFAID, i.IFAName ORDER BY i.IFAID
  DROP TABLE #IFA
END
GO
CREATE PROCEDURE [dbo].[spGetAutoAUMRecoActiReport] @SDate DATE = NULL
AS
BEGIN
  SELECT l.IFAID, m.IFAName, SUM(l.LogCount) AS RecoCount, SUM(CASE WHEN l.Status = 'Failed' THEN l.LogCount ELSE 0 END) AS FailCount FROM IFAMISLog l
  LEFT JOIN WMAdmin.dbo.IFAMast m ON m.IFAID = l.IFAID WHERE l.Category = 'AUMReco' AND CONVERT(DATE, l.LogDate) = CONVERT(DATE, ISNULL(@SDate, GETDATE()))
  GROUP BY l.IFAID, m.IFAName ORDER BY l.IFAID
END
GO
