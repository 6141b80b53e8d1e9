/* Sitekeeper database: the rows a new database starts with. Run by DBConfig.RunScriptFile after
   SitekeeperDB.sql; a line starting with GO ends a batch. */

/* The schema version that SKDBConfig checks (Database.SKDBVer_Current). */
INSERT INTO Config (DBVersion) VALUES (201)
GO

/* The default scan (Inventory.DefaultScanName): HistoryID 0, the current inventory that the
   reports read when no other scan is named. It is dated: the console's scan list (HistoryGrid)
   leaves out a scan without a date. */
SET IDENTITY_INSERT History ON
INSERT INTO History (HistoryID, HistoryName, TargetID, ScanDateTime) VALUES (0, N'Sitekeeper Default Scan', 0, GETDATE())
SET IDENTITY_INSERT History OFF
GO

/* The Sitekeeper agent, SoftwareID 0 (ProductId.AgentSoftwareId): a push-install program whose
   share defaults to \\<this host>\SKAgent. */
SET IDENTITY_INSERT Software ON
INSERT INTO Software (SoftwareID, ProductID, Publisher, DisplayName, ProductName, VersionString, Flags)
	VALUES (0, NULL, N'Fabrikam Ltd.', N'Sitekeeper Agent', N'Sitekeeper Agent', N'2.01', 1)
SET IDENTITY_INSERT Software OFF
INSERT INTO SoftwareEx (SoftwareID) VALUES (0)
GO
