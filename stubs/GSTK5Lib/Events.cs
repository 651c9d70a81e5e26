// Stand-in for the event delegates of the COM type library GSTK5Lib (IGSCmdEvents); same names
// and signatures as the embedded copies in BRARETEC.WelleNo src/GSTK5Lib.
using System.Runtime.InteropServices;

namespace GSTK5Lib
{
    public delegate void IGSCmdEvents_onCommandEventHandler([In] int cmd);

    public delegate void IGSCmdEvents_onDisconnectEventHandler();
}
