/*
 * Acts as a small square resize grip: the constructor gives it a fixed HANDLE_SIZE square, a
 * location and a resize cursor that matches its handle position. It paints a black outline with a
 * lime fill. The designer's InitializeComponent wires the mouse handlers, so the constructor calls
 * it first. On mouse down it records a drag-threshold box around the press point and raises
 * OnMouseHandleMouseDown. Later moves with the left button held outside that box raise
 * OnMouseHandleDragDrop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAS {
    public partial class MouseHandle : Panel {
        public event EventHandler<MouseEventArgs> OnMouseHandleMouseDown;
        public event EventHandler<MouseEventArgs> OnMouseHandleDragDrop;

        public MouseHandleEnum MouseHandleType { get; set; }

        /// <summary>
        /// Stays Empty until the first press, so MouseMove cannot raise the drag event before any
        /// mouse down.
        /// </summary>
        private Rectangle dragBoxFromMouseDown = Rectangle.Empty;

        public MouseHandle(MouseHandleEnum mouseHandleType, System.Drawing.Point location) {
            InitializeComponent();

            Location = location;

            Size = new System.Drawing.Size(Constants.HANDLE_SIZE, Constants.HANDLE_SIZE);

            MouseHandleType = mouseHandleType;

            // Diagonal handles get diagonal cursors (TopLeft and BottomRight NWSE, TopRight and
            // BottomLeft NESW); any value not listed falls to the horizontal cursor.
            switch (mouseHandleType) {
                case MouseHandleEnum.TopLeft:
                    Cursor = Cursors.SizeNWSE;
                    break;
                case MouseHandleEnum.Top:
                    Cursor = Cursors.SizeNS;
                    break;
                case MouseHandleEnum.TopRight:
                    Cursor = Cursors.SizeNESW;
                    break;
                case MouseHandleEnum.Right:
                    Cursor = Cursors.SizeWE;
                    break;
                case MouseHandleEnum.BottomRight:
                    Cursor = Cursors.SizeNWSE;
                    break;
                case MouseHandleEnum.Bottom:
                    Cursor = Cursors.SizeNS;
                    break;
                case MouseHandleEnum.BottomLeft:
                    Cursor = Cursors.SizeNESW;
                    break;
                default:
                    Cursor = Cursors.SizeWE;
                    break;
            }
        }

        protected override void OnPaint(PaintEventArgs pe) {
            Rectangle rect = this.ClientRectangle;
            // DrawRectangle draws one pixel past the width and height, so shrinking by one keeps
            // the outline inside; for an 8x8 handle the outline spans 0..7.
            rect.Width -= 1;
            rect.Height -= 1;
            Pen brush = new Pen(Color.Black);
            pe.Graphics.DrawRectangle(brush, rect);
            // Insets one pixel inside the border; FillRectangle covers exactly its size, so for an
            // 8x8 handle the lime fill spans 1..6.
            rect.X += 1;
            rect.Y += 1;
            rect.Width -= 1;
            rect.Height -= 1;
            SolidBrush brush1 = new SolidBrush(Color.Lime);
            pe.Graphics.FillRectangle(brush1, rect);
            brush1.Dispose();
            brush.Dispose();
        }
        private void MouseHandle_MouseDown(object sender, MouseEventArgs e) {
            // Centers the system drag threshold on the press point; a 4x4 size pressed at (10,10)
            // gives a box at (8,8), so the pointer must leave x 8..11 or y 8..11.
            Size dragSize = SystemInformation.DragSize;
            dragBoxFromMouseDown = new Rectangle(new Point(
                    e.X - dragSize.Width / 2,
                    e.Y - dragSize.Height / 2),
                dragSize);

            // Forwards the incoming sender unchanged, whereas the drag event passes this handle.
            if (OnMouseHandleMouseDown != null) {
                OnMouseHandleMouseDown(sender, e);
            }

        }

        private void MouseHandle_MouseMove(object sender, MouseEventArgs e) {
            // The box is not cleared on move, so every further move outside it with the left
            // button held raises the event again.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && dragBoxFromMouseDown != Rectangle.Empty && !(dragBoxFromMouseDown.Contains(e.X, e.Y))) {
                if (OnMouseHandleDragDrop != null) {
                    OnMouseHandleDragDrop(this, e);
                }
            }
        }
    }
}
