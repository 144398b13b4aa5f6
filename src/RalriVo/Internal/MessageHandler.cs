using System.Windows.Forms;

namespace RalriVo.Internal
{
    /// <summary>
    /// Receives a message that a MessageInterceptor has let through.
    /// </summary>
    public delegate void MessageHandler(ref Message m);
}
