using System.Resources;

namespace ILStandardLIB
{
    /// <summary>
    /// Looks up the program's string resources in the language that ilLIB.SetLanguage set.
    /// </summary>
    public class RsrcMngrStndrd
    {
        static readonly ResourceManager strings = new ResourceManager("exnAuthorizeApp.ILStandardLIB.Strings", typeof(RsrcMngrStndrd).Assembly);

        /// <summary>
        /// Returns the string resource of that name, or null when there is none.
        /// </summary>
        public string GetStrRsrc(string name)
        {
            return strings.GetString(name);
        }
    }
}
