using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SAS;
using Xunit;

namespace SAS.Tests
{
    // DoDragDrop needs a real mouse, so these raise on the page's controls what the drag and drop
    // raises there, with the data the page hands DoDragDrop.
    public class DragDropTests : TempFolderTests
    {
        const BindingFlags Inner = BindingFlags.NonPublic | BindingFlags.Instance;

        static void Raise(Control control, string onEvent, EventArgs e)
        {
            typeof(Control).GetMethod(onEvent, Inner).Invoke(control, new object[] { e });
        }

        [Fact]
        public void StampDroppedOnItselfMovesByTheMouse()
        {
            Album album = new Album();
            Page page = album.AddPage(true, false);
            page.SnapToGrid = false;
            StampRect stamp = new StampRect(album.DefaultStampRectSettings, 0, 0, 1f);
            page.AddRectObj(stamp);
            stamp.LeftMM = 40; stamp.TopMM = 40; stamp.WidthMM = 30; stamp.HeightMM = 25;
            stamp.IsSelected = true;

            // As when the stamp is pressed and moved: the page's drag list, with the mouse where it is.
            Panel drawPanel = (Panel)typeof(Page).GetField("drawPanel", Inner).GetValue(page);
            object selected = typeof(Page).GetMethod("SelectRectObjsForDragDrop", Inner).Invoke(page, null);
            DragDropList ddl = (DragDropList)typeof(Page).GetMethod("GetDragDropList", Inner)
                .Invoke(page, new object[] { drawPanel.PointToClient(Control.MousePosition), selected });
            typeof(Page).GetField("dragDropStartedOnThisPage", Inner).SetValue(page, true);
            IDataObject data = new DataObject(ddl);

            // A short move: the mouse goes 20 px right and 10 down and is let go on the stamp itself.
            Point to = Control.MousePosition + new Size(20, 10);
            DragDropEffects all = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;
            Raise(stamp, "OnDragEnter", new DragEventArgs(data, 0, to.X, to.Y, all, DragDropEffects.None));
            DragEventArgs over = new DragEventArgs(data, 0, to.X, to.Y, all, DragDropEffects.None);
            Raise(stamp, "OnDragOver", over);
            DragEventArgs drop = new DragEventArgs(data, 0, to.X, to.Y, all, over.Effect);
            Raise(stamp, "OnDragDrop", drop);

            RectObj moved = ddl.RectObjList.Single();
            Assert.Equal(DragDropEffects.Move, drop.Effect);
            Assert.False(moved.IsDragDropCopy);
            Assert.True(moved.IsSelected);
            Assert.Equal(stamp.Left + 20, moved.Left);
            Assert.Equal(stamp.Top + 10, moved.Top);
        }

        [Fact]
        public void PasteDropsWhereMonoReportsTheButtonReleased()
        {
            Page page = new Album().AddPage(true, false);
            Panel drawPanel = (Panel)typeof(Page).GetField("drawPanel", Inner).GetValue(page);
            // Mono asks with Drop when the button is let go over a place that takes the drop.
            QueryContinueDragEventArgs e = new QueryContinueDragEventArgs((int)Keys.None, false, DragAction.Drop);
            Raise(drawPanel, "OnQueryContinueDrag", e);
            Assert.Equal(DragAction.Drop, e.Action);
        }
    }
}
