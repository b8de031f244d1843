/*
 * Adds to standard mouse event data the handle position the event came from, set once by the
 * constructor.
 */
using System.Windows.Forms;

namespace SAS {
    public class MouseHandleEventArgs : MouseEventArgs {
        public MouseHandleEnum MouseHandleType { get; set; }
        public MouseHandleEventArgs(MouseButtons button, int clicks, int x, int y, int delta, MouseHandleEnum mouseHandleType) : base(button, clicks, x, y, delta) {
            MouseHandleType = mouseHandleType;
        }
    }
}
