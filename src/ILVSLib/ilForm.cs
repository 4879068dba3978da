using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace ILVSLib
{
    /// <summary>
    /// Base form of the application's windows.
    /// </summary>
    public class ilForm : XtraForm
    {
        protected ToolTipController ttcCommon = new ToolTipController();

        /// <summary>
        /// Gives each control whose name has a string resource that resource as its text.
        /// </summary>
        protected void PrepareControls()
        {
            PrepareControls(Controls);
        }

        void PrepareControls(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                string text = ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc(control.Name);
                if (text != null)
                    control.Text = text;
                PrepareControls(control.Controls);
            }
        }
    }
}
