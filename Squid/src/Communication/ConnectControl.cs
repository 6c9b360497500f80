using System.Windows.Forms;

namespace SolvoZo.Squid.Communication
{
    /// <summary>
    /// The control a connection type shows to set up its connection.
    /// </summary>
    public class ConnectControl : UserControl
    {
    }
}
