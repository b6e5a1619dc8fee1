/*
 * The main window is a passive view: each button click raises one matching public event and does
 * nothing else, so all behaviour lives in whichever object subscribes. Data goes the other way
 * through LoadDataSource, which binds any object to the grid, and SetPageNumber, which writes the
 * page label. Each On... helper checks for subscribers before raising, so a click with no handler
 * attached is a no-op. The protected constructor can skip building the controls. In that case
 * every control field stays null, and the public methods that touch them cannot be used.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Localizer
{
	/// <summary>
	/// Contains the Main Form and it's associated classes.
	/// </summary>
	public class FrmLocalizer : System.Windows.Forms.Form
    {
        #region Member Variables

        /// <summary>
        /// The grid shows whatever LoadDataSource binds; with a list of objects, their public
        /// properties become the columns.
        /// </summary>
        private System.Windows.Forms.DataGrid m_dg;
		private System.Windows.Forms.Button m_btnLoadAss;
		private System.Windows.Forms.Button m_btnLoadXML;
		private System.Windows.Forms.Button m_btnSaveXML;
		private System.Windows.Forms.Button m_btnSave;
		private System.Windows.Forms.Button m_btnNext;
		private System.Windows.Forms.Button m_btnPrevious;
		/// <summary>
		/// Shows the one-based page number pushed in by SetPageNumber; an empty string clears it.
		/// </summary>
		private System.Windows.Forms.Label m_lblPage;
		private System.Windows.Forms.Button m_btnOverwriteWithJunk;
		private System.ComponentModel.Container components = null;

        #endregion

        #region Delegates

        public delegate void LoadAssembly();

        public event LoadAssembly eLoadAssembly;

        private void OnLoadAssembly()
        {
            // Without this null check, raising an event that has no subscribers would throw a
            // NullReferenceException.
            if (eLoadAssembly != null)
            {
                eLoadAssembly();
            }
        }

        public delegate void LoadXML();

        public event LoadXML eLoadXML;

        private void OnLoadXML()
        {
            if (eLoadXML != null)
            {
                eLoadXML();
            }
        }

        public delegate void NextPage();

        public event NextPage eNextPage;

        private void OnNextPage()
        {
            if (eNextPage != null)
            {
                eNextPage();
            }
        }

        public delegate void Save();

        public event Save eSave;

        private void OnSave()
        {
            if (eSave != null)
            {
                eSave();
            }
        }

        public delegate void SaveXML();

        public event SaveXML eSaveXML;

        private void OnSaveXML()
        {
            if (eSaveXML != null)
            {
                eSaveXML();
            }
        }

        public delegate void PreviousPage();

        public event PreviousPage ePreviousPage;

        private void OnPreviousPage()
        {
            if (ePreviousPage != null)
            {
                ePreviousPage();
            }
        }


        public delegate void WriteJunk();

        public event WriteJunk eWriteJunk;

        private void OnWriteJunk()
        {
            if (eWriteJunk != null)
            {
                eWriteJunk();
            }
        }

        #endregion

        #region Methods

        #region Constructors

		/// <summary>
		/// The public constructor always builds the controls; only derived classes can pass false.
		/// </summary>
		public FrmLocalizer() : this(true) {}

		/// <summary>
		/// When bBuildUI is false, InitializeComponent is skipped, so no controls exist and no
		/// click handlers are wired.
		/// </summary>
		protected FrmLocalizer(bool bBuildUI)
        {
            if (bBuildUI)
            {
                InitializeComponent();
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.m_dg = new System.Windows.Forms.DataGrid();
			this.m_btnLoadAss = new System.Windows.Forms.Button();
			this.m_btnLoadXML = new System.Windows.Forms.Button();
			this.m_btnSaveXML = new System.Windows.Forms.Button();
			this.m_btnSave = new System.Windows.Forms.Button();
			this.m_btnNext = new System.Windows.Forms.Button();
			this.m_btnPrevious = new System.Windows.Forms.Button();
			this.m_lblPage = new System.Windows.Forms.Label();
			this.m_btnOverwriteWithJunk = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_dg)).BeginInit();
			this.SuspendLayout();
			// 
			// m_dg
			// 
			this.m_dg.DataMember = "";
			this.m_dg.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_dg.Location = new System.Drawing.Point(8, 56);
			this.m_dg.Name = "m_dg";
			this.m_dg.PreferredColumnWidth = 350;
			this.m_dg.Size = new System.Drawing.Size(776, 456);
			this.m_dg.TabIndex = 0;
			// 
			// m_btnLoadAss
			// 
			this.m_btnLoadAss.Location = new System.Drawing.Point(16, 8);
			this.m_btnLoadAss.Name = "m_btnLoadAss";
			this.m_btnLoadAss.Size = new System.Drawing.Size(104, 40);
			this.m_btnLoadAss.TabIndex = 1;
			this.m_btnLoadAss.Text = "Load Assembly...";
			this.m_btnLoadAss.Click += new System.EventHandler(this.m_btnLoadAss_Click);
			// 
			// m_btnLoadXML
			// 
			this.m_btnLoadXML.Location = new System.Drawing.Point(136, 8);
			this.m_btnLoadXML.Name = "m_btnLoadXML";
			this.m_btnLoadXML.Size = new System.Drawing.Size(104, 40);
			this.m_btnLoadXML.TabIndex = 2;
			this.m_btnLoadXML.Text = "Load XML...";
			this.m_btnLoadXML.Click += new System.EventHandler(this.m_btnLoadXML_Click);
			// 
			// m_btnSaveXML
			// 
			this.m_btnSaveXML.Location = new System.Drawing.Point(680, 520);
			this.m_btnSaveXML.Name = "m_btnSaveXML";
			this.m_btnSaveXML.Size = new System.Drawing.Size(104, 40);
			this.m_btnSaveXML.TabIndex = 3;
			this.m_btnSaveXML.Text = "Save XML...";
			this.m_btnSaveXML.Click += new System.EventHandler(this.m_btnSaveXML_Click);
			// 
			// m_btnSave
			// 
			this.m_btnSave.Location = new System.Drawing.Point(560, 520);
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.Size = new System.Drawing.Size(104, 40);
			this.m_btnSave.TabIndex = 4;
			this.m_btnSave.Text = "Generate...";
			this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
			// 
			// m_btnNext
			// 
			this.m_btnNext.Location = new System.Drawing.Point(432, 520);
			this.m_btnNext.Name = "m_btnNext";
			this.m_btnNext.Size = new System.Drawing.Size(104, 40);
			this.m_btnNext.TabIndex = 6;
			this.m_btnNext.Text = ">";
			this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
			// 
			// m_btnPrevious
			// 
			this.m_btnPrevious.Location = new System.Drawing.Point(264, 520);
			this.m_btnPrevious.Name = "m_btnPrevious";
			this.m_btnPrevious.Size = new System.Drawing.Size(104, 40);
			this.m_btnPrevious.TabIndex = 7;
			this.m_btnPrevious.Text = "<";
			this.m_btnPrevious.Click += new System.EventHandler(this.m_btnPrevious_Click);
			// 
			// m_lblPage
			// 
			this.m_lblPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblPage.Location = new System.Drawing.Point(376, 528);
			this.m_lblPage.Name = "m_lblPage";
			this.m_lblPage.Size = new System.Drawing.Size(48, 16);
			this.m_lblPage.TabIndex = 8;
			this.m_lblPage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_btnOverwriteWithJunk
			// 
			this.m_btnOverwriteWithJunk.Location = new System.Drawing.Point(16, 520);
			this.m_btnOverwriteWithJunk.Name = "m_btnOverwriteWithJunk";
			this.m_btnOverwriteWithJunk.Size = new System.Drawing.Size(104, 40);
			this.m_btnOverwriteWithJunk.TabIndex = 9;
			this.m_btnOverwriteWithJunk.Text = "Translate with junk";
			this.m_btnOverwriteWithJunk.Click += new System.EventHandler(this.m_btnOverwriteWithJunk_Click);
			// 
			// FrmLocalizer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.Controls.Add(this.m_btnOverwriteWithJunk);
			this.Controls.Add(this.m_lblPage);
			this.Controls.Add(this.m_btnPrevious);
			this.Controls.Add(this.m_btnNext);
			this.Controls.Add(this.m_btnSave);
			this.Controls.Add(this.m_btnSaveXML);
			this.Controls.Add(this.m_btnLoadXML);
			this.Controls.Add(this.m_btnLoadAss);
			this.Controls.Add(this.m_dg);
			this.Name = "FrmLocalizer";
			this.Text = "Localizer";
			((System.ComponentModel.ISupportInitialize)(this.m_dg)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        #endregion

        #region Public

        /// <summary>
        /// Replaces the grid's binding outright; the grid keeps no state from the previous page.
        /// </summary>
        public virtual void LoadDataSource(Object obj)
        {
            m_dg.DataSource = obj;
        }

        public virtual void SetPageNumber(string strPageNumber)
        {
            m_lblPage.Text = strPageNumber;
        }

        #endregion

        #region Private


        #region EventHandlers

        /// <summary>
        /// Each click handler only forwards to its event, so the controller decides what the button
        /// does.
        /// </summary>
        private void m_btnLoadAss_Click(object sender, System.EventArgs e)
        {
            OnLoadAssembly();
        }

        private void m_btnLoadXML_Click(object sender, System.EventArgs e)
        {
            OnLoadXML();
        }

        private void m_btnNext_Click(object sender, System.EventArgs e)
        {
            OnNextPage();
        }

        private void m_btnSave_Click(object sender, System.EventArgs e)
        {
            OnSave();
        }

        private void m_btnSaveXML_Click(object sender, System.EventArgs e)
        {
            OnSaveXML();
        }

        private void m_btnPrevious_Click(object sender, System.EventArgs e)
        {
            OnPreviousPage();
        }

        private void m_btnOverwriteWithJunk_Click(object sender, System.EventArgs e)
        {
            OnWriteJunk();
        }

        #endregion

        #endregion

        #endregion
    }
}
