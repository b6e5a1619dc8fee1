using System;
using System.Windows.Forms;

namespace Localizer
{
    /// <summary>
    /// The entry point of the application
    /// </summary>
    public class LocalizerMain
    {
        /// <summary>
        /// Windows Forms and the common file dialogs need a single-threaded apartment.
        /// </summary>
        [System.STAThread]
        static void Main()
        {
            LocalizerModel model = new LocalizerModel();
            FrmLocalizer frm = new FrmLocalizer();
            Shower shower = new Shower(frm);
            LocalizerController controller = new LocalizerController(frm, model, shower);
            // Mono's DataGrid ends the current edit when it loses focus and throws without a data
            // source, which would end the program at the first button click: bind an empty list.
            frm.LoadDataSource(new System.Collections.ArrayList());

            // Any exception that escapes the message loop is shown in a message box before Main
            // returns.
            try {
                Application.Run(frm);
            }
            catch (Exception ex)
            {
                shower.PopupErrorMessageBox(ex);
            }
        }
    }
}
