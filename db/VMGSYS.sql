-- VMGSYS: the system database (states, mail templates)
CREATE TABLE StatMast (StatID INT PRIMARY KEY, Description VARCHAR(100), StatCode VARCHAR(10) NULL, IsActive BIT DEFAULT (1))
GO
INSERT INTO StatMast (StatID, Description) VALUES (1, 'Andaman and Nicobar Islands'), (2, 'Andhra Pradesh'), (3, 'Arunachal Pradesh'), (4, 'Assam'), (5, 'Bihar'), (6, 'Chandigarh'), (7, 'Chhattisgarh'), (8, 'Dadra and Nagar Haveli and Daman and Diu'), (9, 'Delhi'), (10, 'Goa'), (11, 'Gujarat'), (12, 'Haryana'), (13, 'Himachal Pradesh'), (14, 'Jammu and Kashmir'), (15, 'Jharkhand'), (16, 'Karnataka'), (17, 'Kerala'), (18, 'Ladakh'), (19, 'Lakshadweep'), (20, 'Madhya Pradesh'), (21, 'Maharashtra'), (22, 'Manipur'), (23, 'Meghalaya'), (24, 'Mizoram'), (25, 'Nagaland'), (26, 'Odisha'), (27, 'Puducherry'), (28, 'Punjab'), (29, 'Rajasthan'), (30, 'Sikkim'), (31, 'Tamil Nadu'), (32, 'Telangana'), (33, 'Tripura'), (34, 'Uttar Pradesh'), (35, 'Uttarakhand'), (36, 'West Bengal')
GO
CREATE VIEW vwState AS SELECT StatID, Description, StatCode FROM StatMast WHERE IsActive = 1
GO
CREATE TABLE MailText (ReportID INT PRIMARY KEY, Subject VARCHAR(500), MailBody VARCHAR(MAX), FromMailID VARCHAR(200) NULL, IsActive BIT DEFAULT (1))
GO
CREATE PROCEDURE [dbo].[spMailTextGet] @reportID INT
AS
BEGIN
  SELECT ReportID, Subject, MailBody, FromMailID FROM MailText WHERE ReportID = @reportID AND IsActive = 1
END
GO
