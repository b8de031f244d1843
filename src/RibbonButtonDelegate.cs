/*
 * Declares a handler signature taking a sender and RibbonLib's ExecuteEventArgs.
 */
using RibbonLib.Controls.Events;

namespace SAS
{
    public delegate void RibbonButtonDelegate(object sender, ExecuteEventArgs e);
}
