using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace ILVSLib
{
    /// <summary>
    /// Application flags, language and message boxes.
    /// </summary>
    public static class ilLIB
    {
        public static class AppFlags
        {
            public static bool Development { get; set; }
        }

        /// <summary>
        /// Development mode, as AppFlags.Development sets it.
        /// </summary>
        public static bool DevMode
        {
            get { return AppFlags.Development; }
        }

        /// <summary>
        /// Sets the language of the string resources by culture name or LCID; "" and -1 keep the
        /// system's language.
        /// </summary>
        public static void SetLanguage(string cultureName, int lcid)
        {
            if (lcid != -1)
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcid);
            else if (cultureName != "")
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureName);
        }

        public static void MsgBox(string text)
        {
            MessageBox.Show(text, ILStandardLIB.ilStandardLIB.ApplicationName);
        }

        /// <summary>
        /// Shows the string resource of that name.
        /// </summary>
        public static void MsgBoxRsrc(string resourceName, bool isError)
        {
            MessageBox.Show(ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc(resourceName), ILStandardLIB.ilStandardLIB.ApplicationName,
                MessageBoxButtons.OK, isError ? MessageBoxIcon.Error : MessageBoxIcon.None);
        }
    }
}
