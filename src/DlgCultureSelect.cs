/*
 * A dialog that lists every culture the runtime reports, with the current culture preselected, and
 * lets the caller read back the chosen culture after the modal dialog closes. The choice counts
 * only when the Generate button closed the dialog; closing it any other way makes
 * GetSelectedCulture return null, which callers treat as cancel.
 */
using System.Globalization;
using System.Windows.Forms;

namespace Localizer
{
	/// <summary>
	/// Asks the user which culture they want to translate to
	/// </summary>
	public class DlgCultureSelect : Form
	{
		private System.Windows.Forms.Button m_btnGenerate;
		private System.Windows.Forms.ComboBox m_cbCultures;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set only by the Generate click, so it tells a real choice apart from closing the window.
		/// </summary>
		private bool m_bSelected = false;

		public DlgCultureSelect()
		{
			InitializeComponent();

			m_cbCultures.DataSource = CultureInfo.GetCultures(CultureTypes.AllCultures);
			m_cbCultures.SelectedItem = CultureInfo.CurrentCulture;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_btnGenerate = new System.Windows.Forms.Button();
            this.m_cbCultures = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_btnGenerate
            // 
            this.m_btnGenerate.Location = new System.Drawing.Point(72, 48);
            this.m_btnGenerate.Name = "m_btnGenerate";
            this.m_btnGenerate.Size = new System.Drawing.Size(88, 40);
            this.m_btnGenerate.TabIndex = 0;
            this.m_btnGenerate.Text = "Generate";
            this.m_btnGenerate.Click += new System.EventHandler(this.m_btnGenerate_Click);
            // 
            // m_cbCultures
            // 
            this.m_cbCultures.Location = new System.Drawing.Point(8, 16);
            this.m_cbCultures.Name = "m_cbCultures";
            this.m_cbCultures.Size = new System.Drawing.Size(208, 21);
            this.m_cbCultures.TabIndex = 1;
            // 
            // DlgCultureSelect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(224, 94);
            this.Controls.Add(this.m_cbCultures);
            this.Controls.Add(this.m_btnGenerate);
            this.Name = "DlgCultureSelect";
            this.Text = "Select a culture";
            this.ResumeLayout(false);

		}
		#endregion

		private void m_btnGenerate_Click(object sender, System.EventArgs e)
		{
			m_bSelected = true;
			Close();	
		}

		/// <summary>
		/// Returns the combo box selection only after Generate was pressed, and null otherwise.
		/// </summary>
		public CultureInfo GetSelectedCulture()
		{
			if(m_bSelected) {
				return ((CultureInfo)m_cbCultures.SelectedItem);
			}

			return null;
		}
	}
}
