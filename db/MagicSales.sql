-- MagicSales: service providers and their sales codes (IFAMastDAL.valsalecode)
CREATE TABLE ServProvMast (ServProvID INT IDENTITY(1,1) PRIMARY KEY, SaleCode VARCHAR(50), Name VARCHAR(200), MobiNumb VARCHAR(20), IsActive INT DEFAULT (1), CreaOn DATETIME DEFAULT (GETDATE()))
GO
CREATE PROCEDURE [dbo].[spValdServProv] @Salecode VARCHAR(50), @Mob VARCHAR(20), @Name VARCHAR(200)
AS
BEGIN
  SELECT CASE WHEN EXISTS (SELECT ServProvID FROM ServProvMast WHERE SaleCode = @Salecode AND IsActive = 1) THEN 1 ELSE 0 END AS Status
  SELECT ServProvID, SaleCode, Name, MobiNumb FROM ServProvMast WHERE SaleCode = @Salecode AND IsActive = 1
END
GO
