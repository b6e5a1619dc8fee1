using System;
using System.Globalization;
using System.Windows.Forms;

namespace Localizer
{
	/// <summary>
	/// Popups up all dialogs and messages and handles the filters to be applied
	/// </summary>
	public class Shower 
	{
		/// <summary>
		/// Owner of every dialog and message box, so they open modal over it.
		/// </summary>
		protected Form m_parent;

		public Shower(Form parent)	
		{
			m_parent = parent;
		}

		/// <summary>
		/// Returns null when the user cancels; callers test for null before using the name.
		/// </summary>
		public virtual String PopupFileDialog(FileDialog dialog, String fileFilter)
		{
			dialog.Filter = fileFilter;
			// Restores the process's current directory after the dialog closes, so browsing does
			// not change where relative paths resolve.
			dialog.RestoreDirectory = true;

			String strFileName = null;

			if(dialog.ShowDialog(m_parent) == DialogResult.OK) 
			{
				strFileName = dialog.FileName;
			}

			return strFileName;
		}
		public virtual String PopupOpenFileDialog(String strTitle, String strFileFilter)
		{
			OpenFileDialog dialog   = new OpenFileDialog();
			dialog.Title            = strTitle;
			return PopupFileDialog(dialog, strFileFilter);
		}

        public virtual CultureInfo PopupCultureChooser()
        {
            using (DlgCultureSelect dlg = new DlgCultureSelect())
            {
                // Blocks until the dialog closes; the result is null unless Generate was clicked.
                dlg.ShowDialog(m_parent);
                return dlg.GetSelectedCulture();
            }
        }

		/// <summary>
		/// Popsup a save file dialog with the given filter
		/// </summary>
		/// <returns>Selected file - null if none</returns>
		public virtual String PopupExportFileDialog(String fileFilter, String title)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Title          = title;
			return PopupFileDialog(dialog, fileFilter);
		}

		/// <summary>
		/// Popups an open file dialog with the given filter
		/// </summary>
		/// <returns>Selected file - null if none</returns>
		public virtual String PopupImportFileDialog(String fileFilter, String title)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Title          = title;
			return PopupFileDialog(dialog, fileFilter);
		}

        public virtual void PopupMessageBox(String message)
		{
			MessageBox.Show(m_parent,message);
		}

        public virtual void PopupMessageBoxWithTitle(String strMessage, String strTitle)
        {
            MessageBox.Show(m_parent, strMessage, strTitle);
        }

        public virtual void PopupErrorMessageBox(Exception ex)
		{
			// Shows only the exception message, under the title "ERROR", without type or stack
			// trace.
			MessageBox.Show(m_parent, ex.Message, "ERROR");
		}
	}
}
