// Stand-in for DevExpress.Utils, which no package registry serves: only the tooltip controller's
// appearance settings that this program sets.
using System.Drawing;

namespace DevExpress.Utils
{
    public class ToolTipController
    {
        public ToolTipController()
        {
            Appearance = new AppearanceObject();
        }

        public AppearanceObject Appearance { get; private set; }
    }

    public class AppearanceObject
    {
        public AppearanceObject()
        {
            Options = new AppearanceOptions();
        }

        public Font Font { get; set; }

        public AppearanceOptions Options { get; private set; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
    }
}
