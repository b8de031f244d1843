// Part of the plain DockPanelSuite theme (stand-in for its theme packages, see PlainTheme.cs): the
// outline of where a dragged pane would go. Like the library's own built-in default it draws
// nothing; the theme has no docking targets, so a dragged pane floats where it is dropped.
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    internal class PlainDockOutline : DockOutlineBase
    {
        protected override void OnShow()
        {
        }

        protected override void OnClose()
        {
        }
    }
}
