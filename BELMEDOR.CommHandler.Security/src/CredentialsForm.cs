/*
 * Shows a Windows Forms dialog that displays the product and machine names given to the
 * constructor and collects a user name, domain name and password. The caller reads the three
 * public text boxes after the dialog closes. The Ok button's DialogResult is OK, so under
 * ShowDialog a click closes the form and returns OK.
 */
namespace BELMEDOR.CommHandler.Security
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	
	/// <summary>
	/// This is the Credentials form used to retrieve credentials.
	/// </summary>
	public class CredentialsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblProductName;
		private System.Windows.Forms.Label lblProductNameText;
		private System.Windows.Forms.Label lblMachineName;
		private System.Windows.Forms.Label lblMachineNameText;
		private System.Windows.Forms.Label lblUserName;
		public System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label lblDomainName;
		public System.Windows.Forms.TextBox txtDomainName;
		private System.Windows.Forms.Label lblPassword;
		/// <summary>
		/// The box displays '*' for each typed character, but its Text property still holds the
		/// password as typed.
		/// </summary>
		public System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button btnOk;

		public CredentialsForm(String machineName,String productName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// These must run after InitializeComponent, which sets the same labels to placeholder
			// text and would overwrite the caller's values.
			lblMachineNameText.Text=machineName;
			lblProductNameText.Text=productName;
		}
				
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Nothing in this class assigns components, so it stays null here; it is released only
			// when disposing is true.
			if (disposing && ( components  != null ) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lblProductName=new Label();
			lblMachineName=new Label();
			lblMessage=new Label();
			lblUserName=new Label();
			lblDomainName=new Label();
			lblPassword=new Label();			
			txtUserName=new TextBox();
			txtPassword=new TextBox();
			btnOk=new Button();
			txtDomainName=new TextBox();
			lblProductNameText=new Label();
			lblMachineNameText=new Label();

			SuspendLayout();
			// 
			// lblProductName
			// 
			lblProductName.Font =new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular,GraphicsUnit.Point,((Byte)(0)));
			lblProductName.Location =new Point(48, 60);
			lblProductName.Name ="lblProductName";
			lblProductName.Size =new Size(112, 23);
			lblProductName.TabIndex =1;
			lblProductName.Text ="Product Name";
			// 
			// lblMachineName
			// 
			lblMachineName.Font =new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			lblMachineName.Location =new Point(48, 96);
			lblMachineName.Name ="lblMachineName";
			lblMachineName.Size =new Size(104, 23);
			lblMachineName.TabIndex =3;
			lblMachineName.Text ="Machine Name";
			// 
			// lblMessage
			// 
			lblMessage.Font =new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			lblMessage.Location =new Point(48, 24);
			lblMessage.Name ="lblMessage";
			lblMessage.Size =new Size(304, 23);
			lblMessage.TabIndex =0;
			lblMessage.Text ="Please provide credentials to access the following resource:";
			// 
			// lblUserName
			// 
			lblUserName.Font =new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			lblUserName.Location =new Point(48, 132);
			lblUserName.Name ="lblUserName";
			lblUserName.TabIndex =5;
			lblUserName.Text ="User Name";
			// 
			// lblDomainName
			// 
			lblDomainName.Font =new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			lblDomainName.Location =new Point(48, 168);
			lblDomainName.Name ="lblDomainName";
			lblDomainName.TabIndex =7;
			lblDomainName.Text ="Domain Name";
			// 
			// lblPassword
			// 
			lblPassword.Font =new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			lblPassword.Location =new Point(48, 204);
			lblPassword.Name ="lblPassword";
			lblPassword.TabIndex =9;
			lblPassword.Text ="Password";
			// 
			// txtUserName
			// 
			txtUserName.Location =new Point(168, 132);
			txtUserName.Name ="txtUserName";
			txtUserName.Size =new Size(120, 21);
			txtUserName.TabIndex =6;
			txtUserName.Text ="";
			// 
			// txtPassword
			// 
			txtPassword.Location =new Point(168, 204);
			txtPassword.Name ="txtPassword";
			txtPassword.PasswordChar ='*';
			txtPassword.Size =new Size(120, 21);
			txtPassword.TabIndex =10;
			txtPassword.Text ="";
			// 
			// btnOk
			// 
			btnOk.DialogResult =DialogResult.OK;
			btnOk.Location =new Point(168, 248);
			btnOk.Name ="btnOk";
			btnOk.Size =new Size(120, 24);
			btnOk.TabIndex =11;
			btnOk.Text ="Ok";
			btnOk.Click +=new System.EventHandler(this.btnOk_Click);
			// 
			// txtDomainName
			// 
			txtDomainName.Location =new Point(168, 168);
			txtDomainName.Name ="txtDomainName";
			txtDomainName.Size =new Size(120, 21);
			txtDomainName.TabIndex =8;
			txtDomainName.Text ="";
			// 
			// lblProductNameText
			// 
			lblProductNameText.Font =new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			lblProductNameText.Location =new Point(168, 56);
			lblProductNameText.Name ="lblProductNameText";
			lblProductNameText.Size =new Size(176, 23);
			lblProductNameText.TabIndex =1;
			lblProductNameText.Text ="Product Name";
			// 
			// lblMachineNameText
			// 
			lblMachineNameText.Font =new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			lblMachineNameText.Location =new Point(168, 96);
			lblMachineNameText.Name ="lblMachineNameText";
			lblMachineNameText.Size =new Size(176, 23);
			lblMachineNameText.TabIndex =3;
			lblMachineNameText.Text ="Machine Name";
			// 
			// CredentialsForm
			// 
			AutoScaleBaseSize =new Size(6, 14);
			ClientSize =new Size(400, 302);
			Controls.Add(btnOk);
			Controls.Add(txtUserName);
			Controls.Add(txtPassword);
			Controls.Add(txtDomainName);
			Controls.Add(lblUserName);
			Controls.Add(lblProductName);
			Controls.Add(lblMachineName);
			Controls.Add(lblMessage);
			Controls.Add(lblDomainName);
			Controls.Add(lblPassword);
			Controls.Add(lblProductNameText);
			Controls.Add(lblMachineNameText);
			Font =new Font("Microsoft Sans Serif", 8.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			Name ="CredentialsForm";
			Text ="Custom Credentials Form";
			Load +=new EventHandler(CredentialsForm_Load);
			ResumeLayout(false);
		}
		#endregion
		private void CredentialsForm_Load(object sender, System.EventArgs e)		{

		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{

		}			
	}
}
