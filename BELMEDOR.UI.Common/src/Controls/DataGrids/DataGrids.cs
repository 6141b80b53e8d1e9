/*
 * Numbers the columns of several data grids. Every enum starts at 1, and each later member is one
 * higher than the one before it.
 */
using System;
using System.Resources;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Grid;

using BELMEDOR;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;


namespace BELMEDOR.UI.Common.Controls.DataGrids
{
    /// <summary>
    /// PercentOfSuccess comes out as 5 under this numbering.
    /// </summary>
    public enum HistoryGridColumn
    {
        Id = 1,
        AllowDeletion,
        ScanName,
        LastUpdateTime,
        PercentOfSuccess
    }

    /// <summary>
    /// By the same counting, Status is 11 and NextRunTime is 9.
    /// </summary>
    public enum JobQueueGridColumn
    {
        Id = 1,
        AdditionalInfo,
        TargetId,
        JobName,
        Type,
        TypeName,
        CurrentStateInt,
        CurrentState,
        NextRunTime,
        LastRunTime,
        Status
    }

	/// <summary>
	/// ChildGridDropDown is 3, and NumOfLicenses ends the list at 10.
	/// </summary>
	public enum LicenseComplianceGridColumn
	{
		Id = 1,
		Publisher,
		ChildGridDropDown,
		Software,
		Version,
		SoftwareGroupId,
		LicenseDifference,
		LicensesUsed,
		LicensesInfo,
		NumOfLicenses
	}

	public enum LicenseComplianceChildGridColumn
	{
		Id = 1,
		Licensee,
		NumOfLicenses,
		SerialNumber,
		LicenseType,
		PurchaseDate,
		ExpireDate,
		Notes
	}

    public enum PermissionGridColumn
    {
        Id = 1,
        DomainName,
        DomainType,
        UserName,
        Password
    }
}
