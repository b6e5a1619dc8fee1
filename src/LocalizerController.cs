/*
 * Ties the view, model and dialog helper together by subscribing to every view event and turning
 * each into model calls. Each handler asks the helper for input first, such as a file name or a
 * culture; a null answer means the user cancelled, and then the model is left untouched. After any
 * call that changes the current page, the handler rebinds the grid and then refreshes the page
 * label. Exceptions are caught in every handler and shown as error boxes, so a failure never
 * leaves a handler.
 */
using System;
using System.Globalization;
using System.IO;

namespace Localizer
{
	/// <summary>
	/// Deals with UI actions
	/// </summary>
	public class LocalizerController
	{
		private FrmLocalizer      m_frm;
		private LocalizerModel    m_model;
		private Shower            m_shower;

		#region Constructors

		public LocalizerController(FrmLocalizer frm, LocalizerModel model, Shower shower)
		{
            if ( frm == null )
            {
                throw new ArgumentNullException("frm");
            }

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (shower == null)
            {
                throw new ArgumentNullException("shower");
            }
            m_frm    = frm;
			m_model  = model;
			m_shower = shower;

			// Handlers are attached only after all three references are stored, because any click
			// may call into them.
			InitializeHandlers();
		}

		#endregion


		#region Private

		private void InitializeHandlers()
		{
            m_frm.eLoadAssembly += new FrmLocalizer.LoadAssembly(LoadAssembly);
            m_frm.eLoadXML += new FrmLocalizer.LoadXML(LoadXML);
            m_frm.eNextPage += new FrmLocalizer.NextPage(NextPage);
            m_frm.ePreviousPage += new FrmLocalizer.PreviousPage(PreviousPage);
            m_frm.eSave += new FrmLocalizer.Save(Save);
            m_frm.eSaveXML += new FrmLocalizer.SaveXML(SaveXML);
            m_frm.eWriteJunk += new FrmLocalizer.WriteJunk(WriteJunk);
		}

		private void LoadAssembly()
		{
			try 
			{
                string strFileName = m_shower.PopupOpenFileDialog("Load an Assembly", "Assembly files (*.dll;*.exe)|*.dll;*.exe");

				if(strFileName != null) 
				{
					m_model.LoadAssemblyFile(strFileName);
					// Reloading resets the model's index to -1, so advancing once lands on the
					// first page, index 0.
					NextPage();
				}
			}
			catch(Exception ex) 
			{
				m_shower.PopupErrorMessageBox(ex);
			}
		}

		private void LoadXML()
		{
			try 
			{
                string strFileName = m_shower.PopupImportFileDialog("XML files (*.xml)|*.xml", "Import XML file");

				if(strFileName != null) 
				{
					m_model.ReadXML(strFileName);
					NextPage();
				}
			}
			catch(Exception ex) 
			{
				m_shower.PopupErrorMessageBox(ex);
			}
		}

		private void NextPage()
		{
			try
			{
				m_frm.LoadDataSource(m_model.GetNextRow());
				UpdateUI();
			}
			catch (Exception ex)
			{
				m_shower.PopupErrorMessageBox(ex);
			}
		}

        private void Save()
        {
            // Declared outside the try so the finally block can see whether a culture was chosen,
            // even when saving threw.
            CultureInfo ci = null;
            try
            {
                ci = m_shower.PopupCultureChooser();
                if (ci != null)
                {
                    // Order matters: the batch run that builds the satellite assembly embeds the
                    // .resources files written by the first call. Both calls need an assembly
                    // loaded first, because every path is built from its location.
                    m_model.SaveResourceFiles(ci);
                    m_model.CreateSatelliteAssembly(ci);
                }
            }
            catch (Exception ex)
            {
                m_shower.PopupErrorMessageBox(ex);
            }
            finally 
            {
                // Cleanup runs even when generation failed, deleting the intermediate .resources
                // and .bat files. Its own error is shown separately, so it cannot hide the first
                // one.
                if (ci != null)
                {
                    try 
                    {
                        m_model.RemoveResourceFiles(ci);
                    }
                    catch(Exception ex) 
                    {
                        m_shower.PopupErrorMessageBox(ex);
                    }
                }
            }
        }

		private void SaveXML()
        {
            try 
			{
                string strFileName = m_shower.PopupExportFileDialog("XML files (*.xml)|*.xml", "Export XML File");

                if (strFileName != null) 
				{
                    m_model.SaveAsXML(strFileName);
				}
			}
			catch(Exception ex) 
			{
				m_shower.PopupErrorMessageBox(ex);
			}
		}

		private void PreviousPage()
		{
			try
			{
				m_frm.LoadDataSource(m_model.GetPreviousRow());
				UpdateUI();
			}
			catch (Exception ex)
			{
				m_shower.PopupErrorMessageBox(ex);
			}
		}

		private void UpdateUI()
		{
			String strPage = "";

			int index      = m_model.CurrentIndex;
			// The model index is zero-based and -1 means no page; for example, index 0 shows "1"
			// and -1 shows an empty label.
			if(index > -1)
			{
				strPage = (index + 1).ToString();
			}

			m_frm.SetPageNumber(strPage);
		}

		private void WriteJunk()
		{
			try
			{
				m_model.WriteJunk();
				// Junk is written into the shared row objects. The current page is rebound without
				// moving, so the new values show at once.
				m_frm.LoadDataSource(m_model.GetCurrentRow());
				UpdateUI();
			}
			catch (Exception ex)
			{
				m_shower.PopupErrorMessageBox(ex);
			}
		}

		#endregion

	}
}
