/* Sitekeeper database: tables and stored procedures (database version 201).
   Run inside a new database by DBConfig.RunScriptFile: a line starting with GO ends a batch,
   and everything after a double dash on a line is cut, so comments here use slash-star.
   The five group tables have no foreign keys: the group adapters delete parent rows before
   their children. */

CREATE TABLE Config (
	DBVersion int NOT NULL
)
GO

/* The group tree: one row per group and per machine group. */
CREATE TABLE GroupInfo (
	GroupID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	GroupName nvarchar(48) NOT NULL,
	GroupPath nvarchar(4000) NULL,
	GroupDesc nvarchar(512) NULL,
	GroupType int NOT NULL,
	SubType int NOT NULL DEFAULT 0,
	Query nvarchar(512) NULL,
	Selected int NOT NULL DEFAULT 0,
	EnabledFeatures int NOT NULL DEFAULT 0
)
GO

CREATE TABLE GroupTree (
	ParentGroupID int NOT NULL,
	GroupID int NOT NULL,
	Depth int NOT NULL,
	SeqNum int NOT NULL,
	PRIMARY KEY (ParentGroupID, GroupID)
)
GO

/* One machine per machine group. */
CREATE TABLE MachineGroup (
	GroupID int NOT NULL PRIMARY KEY,
	MachineID int NOT NULL
)
GO

CREATE TABLE Machine (
	MachineID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	MachineName nvarchar(256) NOT NULL,
	DomainName nvarchar(128) NOT NULL,
	DnsHostName nvarchar(256) NULL,
	EnabledFeatures int NOT NULL DEFAULT 0,
	AssociatedFeatures int NOT NULL DEFAULT 0,
	Flags int NULL,
	OSVerInfo nvarchar(64) NULL,
	OSVerMajor int NULL,
	OSVerMinor int NULL,
	OSVerBuild int NULL,
	OSServicePack int NULL,
	OSServicePackDesc nvarchar(64) NULL,
	MACAddress char(12) NULL,
	CreatedTime datetime NOT NULL DEFAULT (GETDATE()),
	UpdatedTime datetime NULL
)
GO

CREATE TABLE MachineEx (
	MachineID int NOT NULL PRIMARY KEY,
	OsServicePackDesc nvarchar(64) NOT NULL DEFAULT ''
)
GO

/* Properties of groups (SrcTable G) and machines (SrcTable M). */
CREATE TABLE Property (
	PropID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	SrcTable char(1) NOT NULL,
	SrcID int NOT NULL,
	PropKey nvarchar(128) NOT NULL,
	PropType char(1) NOT NULL,
	PropAttrib int NOT NULL DEFAULT 0,
	PropValue nvarchar(4000) NULL
)
GO

/* Software and SoftwareEx share no column name but SoftwareID. */
CREATE TABLE Software (
	SoftwareID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	ProductID nvarchar(42) NULL,
	Publisher nvarchar(256) NOT NULL DEFAULT '',
	DisplayName nvarchar(256) NOT NULL DEFAULT '',
	ProductName nvarchar(256) NOT NULL DEFAULT '',
	VersionString nvarchar(256) NOT NULL DEFAULT '',
	BuildNumber int NOT NULL DEFAULT 0,
	MajorVersion int NOT NULL DEFAULT 0,
	MinorVersion int NOT NULL DEFAULT 0,
	LicenseUsage int NOT NULL DEFAULT 0,
	ExclusionState int NOT NULL DEFAULT 0,
	Flags int NOT NULL DEFAULT 0,
	SoftwareGroupID int NULL
)
GO

CREATE TABLE SoftwareEx (
	SoftwareID int NOT NULL PRIMARY KEY,
	UpdateURL nvarchar(512) NOT NULL DEFAULT '',
	InstallEXEName nvarchar(256) NOT NULL DEFAULT '',
	UninstallEXEName nvarchar(256) NOT NULL DEFAULT '',
	InstallCmdLine nvarchar(256) NOT NULL DEFAULT '',
	UninstallCmdLine nvarchar(256) NOT NULL DEFAULT '',
	LogonTimeout int NOT NULL DEFAULT 0,
	ScriptPath nvarchar(512) NOT NULL DEFAULT '',
	SharePath nvarchar(512) NOT NULL DEFAULT '',
	UserName nvarchar(512) NOT NULL DEFAULT '',
	DomainName nvarchar(512) NOT NULL DEFAULT ''
)
GO

CREATE TABLE SoftwareGroup (
	SoftwareGroupID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	Name nvarchar(256) NOT NULL,
	Publisher nvarchar(256) NOT NULL DEFAULT ''
)
GO

CREATE TABLE Licenses (
	LicenseID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	SoftwareGroupID int NOT NULL,
	NumberOfLicenses int NOT NULL DEFAULT 0,
	Licensee nvarchar(128) NULL,
	Reseller nvarchar(128) NULL,
	PurchaseDate datetime NULL,
	ExpireDate datetime NULL,
	SerialNumber nvarchar(128) NULL,
	LicenseType nchar(32) NULL,
	Notes nvarchar(256) NOT NULL DEFAULT ''
)
GO

/* Scans. HistoryID 0 is the current inventory. */
CREATE TABLE History (
	HistoryID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	HistoryName nvarchar(256) NOT NULL,
	TargetID int NOT NULL DEFAULT 0,
	ScanDateTime datetime NULL
)
GO

CREATE TABLE SInventory (
	SoftwareID int NOT NULL,
	MachineID int NOT NULL,
	HistoryID int NOT NULL DEFAULT 0,
	LicenseUsage int NOT NULL DEFAULT 0,
	PRIMARY KEY (SoftwareID, MachineID, HistoryID)
)
GO

CREATE TABLE Hardware (
	HardwareID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	Class nvarchar(128) NOT NULL,
	Manufacturer nvarchar(256) NULL,
	DeviceType int NOT NULL DEFAULT 0,
	FriendlyName nvarchar(256) NULL,
	Description nvarchar(256) NULL
)
GO

CREATE TABLE HInventory (
	HInventoryID bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
	HistoryID int NOT NULL DEFAULT 0,
	MachineID int NOT NULL,
	HardwareID int NOT NULL,
	AdditionalInfo nvarchar(1024) NULL
)
GO

CREATE TABLE MachineStatus (
	MachineID int NOT NULL,
	HistoryID int NOT NULL,
	FeatureNumber int NOT NULL,
	Status int NULL,
	ErrorMessage nvarchar(512) NULL,
	ErrorCode int NULL,
	PercentageCompleted int NULL,
	Time datetime NULL,
	PRIMARY KEY (MachineID, HistoryID, FeatureNumber)
)
GO

/* Scheduler: TriggerData and JobData hold XML fragments. */
CREATE TABLE ScheduleJob (
	JobID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	UserID int NOT NULL,
	TriggerData ntext NOT NULL,
	JobData ntext NOT NULL
)
GO

CREATE TABLE ScheduleTask (
	JobID int NOT NULL,
	TaskID int NOT NULL,
	TaskType int NOT NULL,
	TaskStatus int NOT NULL DEFAULT 0,
	AdditionalInfo nvarchar(1024) NOT NULL DEFAULT '',
	TargetID int NOT NULL,
	PRIMARY KEY (JobID, TaskID)
)
GO

CREATE TABLE TaskResult (
	JobID int NOT NULL,
	TaskID int NOT NULL,
	MachineID int NOT NULL,
	Status int NULL,
	ErrorMessage nvarchar(512) NULL,
	ErrorCode int NULL,
	PercentageCompleted int NULL,
	UpdateTime datetime NULL,
	PRIMARY KEY (JobID, TaskID, MachineID)
)
GO

/* Console users, their domain credentials (password encrypted for the user) and details. */
CREATE TABLE SKUser (
	UserID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	LogonName nvarchar(83) NOT NULL,
	ServerID int NOT NULL DEFAULT 0
)
GO

CREATE TABLE Credential (
	UserID int NOT NULL,
	DomainName nvarchar(41) NOT NULL,
	UserName nvarchar(41) NOT NULL,
	Flags int NOT NULL DEFAULT 0,
	Password nvarchar(1025) NULL,
	PRIMARY KEY (UserID, DomainName)
)
GO

CREATE TABLE UserInfo (
	UserID int NOT NULL PRIMARY KEY,
	FullName nvarchar(128) NULL,
	CompanyName nvarchar(128) NULL
)
GO

/* Named database configurations; Password is encrypted for the user. */
CREATE TABLE MultiDBList (
	Name nvarchar(128) NOT NULL PRIMARY KEY,
	UserID int NOT NULL,
	ServerName nvarchar(128) NOT NULL,
	DatabaseName nvarchar(128) NOT NULL,
	UserName nvarchar(128) NOT NULL,
	Password nvarchar(1025) NOT NULL,
	WinSQLAuthentication bit NOT NULL DEFAULT 0,
	Description nvarchar(256) NULL
)
GO

/* Adds a group; the new id comes back as the column GroupID of the first row. */
CREATE PROCEDURE procGroupInfoInsert
	@id int OUTPUT,
	@groupName nvarchar(48),
	@groupPath nvarchar(4000),
	@groupDesc nvarchar(512),
	@groupType int,
	@subType int,
	@query nvarchar(512),
	@selected bit,
	@enabled int
AS
	INSERT INTO GroupInfo (GroupName, GroupPath, GroupDesc, GroupType, SubType, Query, Selected, EnabledFeatures)
		VALUES (@groupName, @groupPath, @groupDesc, @groupType, @subType, @query, @selected, @enabled)
	SET @id = SCOPE_IDENTITY()
	SELECT @id AS GroupID
GO

/* Adds a machine; the new id comes back in @id. A machine of that name and domain already in the
   table (added by an inventory import) is taken instead, with the given values. */
CREATE PROCEDURE procMachineInsert
	@id int OUTPUT,
	@machineName nvarchar(256),
	@domainName nvarchar(128),
	@dnsHostName nvarchar(256),
	@enabledFeatures int,
	@associatedFeatures int,
	@flags int,
	@osVerInfo nvarchar(64),
	@osVerMajor int,
	@osVerMinor int,
	@osVerBuild int,
	@osServicePack int,
	@osServicePackDesc nvarchar(64),
	@macAddress char(12)
AS
	SET @id = NULL
	SELECT @id = MachineID FROM Machine WHERE MachineName = @machineName AND DomainName = @domainName
	IF @id IS NULL
	BEGIN
		INSERT INTO Machine (MachineName, DomainName, DnsHostName, EnabledFeatures, AssociatedFeatures, Flags,
				OSVerInfo, OSVerMajor, OSVerMinor, OSVerBuild, OSServicePack, OSServicePackDesc, MACAddress, CreatedTime)
			VALUES (@machineName, @domainName, @dnsHostName, @enabledFeatures, @associatedFeatures, @flags,
				@osVerInfo, @osVerMajor, @osVerMinor, @osVerBuild, @osServicePack, @osServicePackDesc, @macAddress, GETDATE())
		SET @id = SCOPE_IDENTITY()
	END
	ELSE
		UPDATE Machine SET DnsHostName = @dnsHostName, EnabledFeatures = @enabledFeatures, AssociatedFeatures = @associatedFeatures,
				Flags = @flags, OSVerInfo = @osVerInfo, OSVerMajor = @osVerMajor, OSVerMinor = @osVerMinor, OSVerBuild = @osVerBuild,
				OSServicePack = @osServicePack, OSServicePackDesc = @osServicePackDesc, MACAddress = @macAddress
			WHERE MachineID = @id
GO

/* Fills the caller's #Groups with a group and all groups below it; 0 means every group. */
CREATE PROCEDURE procLoadGroups
	@groupID int
AS
	SET NOCOUNT ON
	INSERT INTO #Groups (GroupID)
		SELECT GroupID FROM GroupInfo WHERE GroupID = @groupID OR @groupID = 0
	WHILE @@ROWCOUNT > 0
		INSERT INTO #Groups (GroupID)
			SELECT DISTINCT gt.GroupID FROM GroupTree gt, #Groups g
			WHERE gt.ParentGroupID = g.GroupID AND gt.GroupID NOT IN (SELECT GroupID FROM #Groups)
GO

/* Fills the caller's #Groups with the groups whose machines a report covers: the group and all
   groups below it (0 means every group), for the feature the report is about. */
CREATE PROCEDURE procLoadMachineGroups
	@groupID int,
	@featureNum int
AS
	SET NOCOUNT ON
	EXEC procLoadGroups @groupID
GO

/* The distinct domains of the machines below a group (0 means all) that have a feature enabled.
   Feature numbers are 1-based bit positions of EnabledFeatures; feature 0 (any) matches all. */
CREATE PROCEDURE procGroupDomainsSelect
	@id int,
	@feature smallint
AS
	SET NOCOUNT ON
	DECLARE @bit int
	SET @bit = 0
	IF @feature > 0
		SET @bit = 1
	WHILE @feature > 1
	BEGIN
		SET @bit = @bit * 2
		SET @feature = @feature - 1
	END
	CREATE TABLE #Groups (GroupID int)
	EXEC procLoadGroups @id
	SELECT DISTINCT m.DomainName FROM Machine m, MachineGroup mg, #Groups g
		WHERE mg.GroupID = g.GroupID AND m.MachineID = mg.MachineID
		AND (m.EnabledFeatures & @bit) = @bit
		ORDER BY m.DomainName
	DROP TABLE #Groups
GO

/* Adds a program with its empty install details; the new id comes back in @softwareID. */
CREATE PROCEDURE procSoftwareInsert
	@softwareID int OUTPUT,
	@productID nvarchar(42),
	@publisher nvarchar(256),
	@displayName nvarchar(256),
	@productName nvarchar(256),
	@versionString nvarchar(256),
	@buildNumber int,
	@majorVersion int,
	@minorVersion int,
	@licenseUsage int,
	@exclusionState int,
	@flags int
AS
	INSERT INTO Software (ProductID, Publisher, DisplayName, ProductName, VersionString, BuildNumber,
			MajorVersion, MinorVersion, LicenseUsage, ExclusionState, Flags)
		VALUES (@productID, @publisher, @displayName, @productName, @versionString, @buildNumber,
			@majorVersion, @minorVersion, @licenseUsage, @exclusionState, @flags)
	SET @softwareID = SCOPE_IDENTITY()
	INSERT INTO SoftwareEx (SoftwareID) VALUES (@softwareID)
GO

/* Adds (@id = -1) or updates a software group; the id comes back in @id. */
CREATE PROCEDURE procSWGroupUpdate
	@id int OUTPUT,
	@publisher nvarchar(256),
	@name nvarchar(256)
AS
	IF @id = -1
	BEGIN
		INSERT INTO SoftwareGroup (Publisher, Name) VALUES (@publisher, @name)
		SET @id = SCOPE_IDENTITY()
	END
	ELSE
		UPDATE SoftwareGroup SET Publisher = @publisher, Name = @name WHERE SoftwareGroupID = @id
GO

/* Adds (@licenseId = -1) or updates a license; the id comes back in @licenseId. */
CREATE PROCEDURE procSaveLicenseInfo
	@licenseId int OUTPUT,
	@softwareGroupID int,
	@numberOfLicense int,
	@licensee nvarchar(128),
	@reseller nvarchar(128),
	@purchaseDate datetime,
	@expireDate datetime,
	@serialNumber nvarchar(128),
	@licenseType nchar(32),
	@notes nvarchar(256)
AS
	IF @licenseId = -1
	BEGIN
		INSERT INTO Licenses (SoftwareGroupID, NumberOfLicenses, Licensee, Reseller, PurchaseDate, ExpireDate,
				SerialNumber, LicenseType, Notes)
			VALUES (@softwareGroupID, @numberOfLicense, @licensee, @reseller, @purchaseDate, @expireDate,
				@serialNumber, @licenseType, @notes)
		SET @licenseId = SCOPE_IDENTITY()
	END
	ELSE
		UPDATE Licenses SET SoftwareGroupID = @softwareGroupID, NumberOfLicenses = @numberOfLicense,
			Licensee = @licensee, Reseller = @reseller, PurchaseDate = @purchaseDate, ExpireDate = @expireDate,
			SerialNumber = @serialNumber, LicenseType = @licenseType, Notes = @notes
			WHERE LicenseID = @licenseId
GO

/* Deletes a scan and what it found. */
CREATE PROCEDURE procDeleteHistory
	@historyID int
AS
	DELETE FROM SInventory WHERE HistoryID = @historyID
	DELETE FROM HInventory WHERE HistoryID = @historyID
	DELETE FROM MachineStatus WHERE HistoryID = @historyID
	DELETE FROM History WHERE HistoryID = @historyID
GO

/* Migration, first step: an old database (version 150 to 200) holds its names as this one
   does, so nothing needs changing before procConvertTables copies it. */
CREATE PROCEDURE procDBAddBrackets
	@oldDatabaseName nvarchar(128)
AS
	RETURN 0
GO

/* Migration, second step: copies every table but Config from the old database, keeping ids. */
CREATE PROCEDURE procConvertTables
	@oldDatabaseName nvarchar(128)
AS
	SET NOCOUNT ON
	EXEC ('DELETE FROM GroupInfo SET IDENTITY_INSERT GroupInfo ON INSERT INTO GroupInfo (GroupID, GroupName, GroupPath, GroupDesc, GroupType, SubType, Query, Selected, EnabledFeatures) SELECT GroupID, GroupName, GroupPath, GroupDesc, GroupType, SubType, Query, Selected, EnabledFeatures FROM [' + @oldDatabaseName + '].dbo.GroupInfo SET IDENTITY_INSERT GroupInfo OFF')
	EXEC ('DELETE FROM GroupTree INSERT INTO GroupTree SELECT * FROM [' + @oldDatabaseName + '].dbo.GroupTree')
	EXEC ('DELETE FROM MachineGroup INSERT INTO MachineGroup SELECT * FROM [' + @oldDatabaseName + '].dbo.MachineGroup')
	EXEC ('DELETE FROM Machine SET IDENTITY_INSERT Machine ON INSERT INTO Machine (MachineID, MachineName, DomainName, DnsHostName, EnabledFeatures, AssociatedFeatures, Flags, OSVerInfo, OSVerMajor, OSVerMinor, OSVerBuild, OSServicePack, OSServicePackDesc, MACAddress, CreatedTime, UpdatedTime) SELECT MachineID, MachineName, DomainName, DnsHostName, EnabledFeatures, AssociatedFeatures, Flags, OSVerInfo, OSVerMajor, OSVerMinor, OSVerBuild, OSServicePack, OSServicePackDesc, MACAddress, CreatedTime, UpdatedTime FROM [' + @oldDatabaseName + '].dbo.Machine SET IDENTITY_INSERT Machine OFF')
	EXEC ('DELETE FROM MachineEx INSERT INTO MachineEx SELECT * FROM [' + @oldDatabaseName + '].dbo.MachineEx')
	EXEC ('DELETE FROM Property SET IDENTITY_INSERT Property ON INSERT INTO Property (PropID, SrcTable, SrcID, PropKey, PropType, PropAttrib, PropValue) SELECT PropID, SrcTable, SrcID, PropKey, PropType, PropAttrib, PropValue FROM [' + @oldDatabaseName + '].dbo.Property SET IDENTITY_INSERT Property OFF')
	EXEC ('DELETE FROM Software SET IDENTITY_INSERT Software ON INSERT INTO Software (SoftwareID, ProductID, Publisher, DisplayName, ProductName, VersionString, BuildNumber, MajorVersion, MinorVersion, LicenseUsage, ExclusionState, Flags, SoftwareGroupID) SELECT SoftwareID, ProductID, Publisher, DisplayName, ProductName, VersionString, BuildNumber, MajorVersion, MinorVersion, LicenseUsage, ExclusionState, Flags, SoftwareGroupID FROM [' + @oldDatabaseName + '].dbo.Software SET IDENTITY_INSERT Software OFF')
	EXEC ('DELETE FROM SoftwareEx INSERT INTO SoftwareEx SELECT * FROM [' + @oldDatabaseName + '].dbo.SoftwareEx')
	EXEC ('DELETE FROM SoftwareGroup SET IDENTITY_INSERT SoftwareGroup ON INSERT INTO SoftwareGroup (SoftwareGroupID, Name, Publisher) SELECT SoftwareGroupID, Name, Publisher FROM [' + @oldDatabaseName + '].dbo.SoftwareGroup SET IDENTITY_INSERT SoftwareGroup OFF')
	EXEC ('DELETE FROM Licenses SET IDENTITY_INSERT Licenses ON INSERT INTO Licenses (LicenseID, SoftwareGroupID, NumberOfLicenses, Licensee, Reseller, PurchaseDate, ExpireDate, SerialNumber, LicenseType, Notes) SELECT LicenseID, SoftwareGroupID, NumberOfLicenses, Licensee, Reseller, PurchaseDate, ExpireDate, SerialNumber, LicenseType, Notes FROM [' + @oldDatabaseName + '].dbo.Licenses SET IDENTITY_INSERT Licenses OFF')
	EXEC ('DELETE FROM History SET IDENTITY_INSERT History ON INSERT INTO History (HistoryID, HistoryName, TargetID, ScanDateTime) SELECT HistoryID, HistoryName, TargetID, ScanDateTime FROM [' + @oldDatabaseName + '].dbo.History SET IDENTITY_INSERT History OFF')
	EXEC ('DELETE FROM SInventory INSERT INTO SInventory SELECT * FROM [' + @oldDatabaseName + '].dbo.SInventory')
	EXEC ('DELETE FROM Hardware SET IDENTITY_INSERT Hardware ON INSERT INTO Hardware (HardwareID, Class, Manufacturer, DeviceType, FriendlyName, Description) SELECT HardwareID, Class, Manufacturer, DeviceType, FriendlyName, Description FROM [' + @oldDatabaseName + '].dbo.Hardware SET IDENTITY_INSERT Hardware OFF')
	EXEC ('DELETE FROM HInventory SET IDENTITY_INSERT HInventory ON INSERT INTO HInventory (HInventoryID, HistoryID, MachineID, HardwareID, AdditionalInfo) SELECT HInventoryID, HistoryID, MachineID, HardwareID, AdditionalInfo FROM [' + @oldDatabaseName + '].dbo.HInventory SET IDENTITY_INSERT HInventory OFF')
	EXEC ('DELETE FROM MachineStatus INSERT INTO MachineStatus SELECT * FROM [' + @oldDatabaseName + '].dbo.MachineStatus')
	EXEC ('DELETE FROM ScheduleJob SET IDENTITY_INSERT ScheduleJob ON INSERT INTO ScheduleJob (JobID, UserID, TriggerData, JobData) SELECT JobID, UserID, TriggerData, JobData FROM [' + @oldDatabaseName + '].dbo.ScheduleJob SET IDENTITY_INSERT ScheduleJob OFF')
	EXEC ('DELETE FROM ScheduleTask INSERT INTO ScheduleTask SELECT * FROM [' + @oldDatabaseName + '].dbo.ScheduleTask')
	EXEC ('DELETE FROM TaskResult INSERT INTO TaskResult SELECT * FROM [' + @oldDatabaseName + '].dbo.TaskResult')
	EXEC ('DELETE FROM SKUser SET IDENTITY_INSERT SKUser ON INSERT INTO SKUser (UserID, LogonName, ServerID) SELECT UserID, LogonName, ServerID FROM [' + @oldDatabaseName + '].dbo.SKUser SET IDENTITY_INSERT SKUser OFF')
	EXEC ('DELETE FROM Credential INSERT INTO Credential SELECT * FROM [' + @oldDatabaseName + '].dbo.Credential')
	EXEC ('DELETE FROM UserInfo INSERT INTO UserInfo SELECT * FROM [' + @oldDatabaseName + '].dbo.UserInfo')
	EXEC ('DELETE FROM MultiDBList INSERT INTO MultiDBList SELECT * FROM [' + @oldDatabaseName + '].dbo.MultiDBList')
GO
