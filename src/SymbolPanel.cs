/*
 * Lays out a list of characters in a grid 16 cells wide and paints each glyph centred in its own
 * font, with the selected cell filled blue and given a dotted border. Selection always flows
 * through SelectedIndex into the SelectedCell setter. That setter repaints the old and new cells,
 * raises OnCharacterChanged, scrolls a parent Panel to the cell through a hidden label, and takes
 * focus. Assigning SubSet or UnicodeCharacters rebuilds the list and sets the panel height from
 * its row count. AddCharacter keeps a fixed-length, most-recent-first list.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Microsoft.VisualBasic.PowerPacks;

namespace SAS
{
    /// <summary>
    /// Event data carrying a font family and a character code
    /// </summary>
    public class SymbolEventArgs : EventArgs
    {
        public string FontFamily { get; set; }
        public int CharacterCode { get; set; }
        public SymbolEventArgs(string fontFamily, int characterCode)
        {
            FontFamily = fontFamily;
            CharacterCode = characterCode;
        }
    }

    /// <summary>
    /// A subclass of Panel to display characters interactively, showing the cuadricule.
    /// </summary>
    public class SymbolPanel : Panel
    {
        /// <summary>
        /// Shared by painting, selection and AddCharacter; item i sits at column i % 16, row i /
        /// 16.
        /// </summary>
        protected List<UnicodeCharacter> unicodeCharacters;
        /// <summary>
        /// Cell size in pixels; 16 columns of 32 give the 512-pixel width set in the constructor.
        /// </summary>
        public const int CELL_WIDTH = 32, CELL_HEIGHT = 36;
        /// <summary>
        /// Holds column and row, not a list index.
        /// </summary>
        protected Point selectedCell = new Point(0, 0);
        /// <summary>
        /// Never shown; its bounds are moved onto the selected cell so the parent panel has a
        /// control to scroll into view.
        /// </summary>
        protected Control dummyControl = new Label();
        /// <summary>
        /// Font given to characters that the SubSet setter creates.
        /// </summary>
        protected string fontFamilyName = "Times New Roman";
        private System.ComponentModel.IContainer components;

        public event EventHandler OnCharacterChanged;
        public event EventHandler OnFocus;

        protected bool active = true;
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                // Only the selected cell is repainted, since that is the only cell whose look
                // depends on this flag.
                active = value;
                Invalidate(GetCellRect(selectedCell.X, selectedCell.Y));
            }
        }


        public UnicodeSubSet SubSet
        {
            get
            {
                return null;
            }
            set
            {
                // A null subset leaves the list as it is. Otherwise one character is made per code
                // from RangeFrom to RangeTo inclusive, so a range of 96 codes gives 6 rows.
                if (value != null)
                {
                    unicodeCharacters = new List<UnicodeCharacter>();
                    for (int i = value.RangeFrom; i <= value.RangeTo; i++)
                    {
                        unicodeCharacters.Add(new UnicodeCharacter(i, fontFamilyName));
                    }
                    // Routed through the property setter so the height is recomputed.
                    UnicodeCharacters = unicodeCharacters;
                }
            }
        }

        public string FontFamilyName
        {
            get
            {
                return fontFamilyName;
            }
            set
            {
                // Stored before the loop so later SubSet assignments use the new font even when no
                // list exists yet.
                fontFamilyName = value;
                if (unicodeCharacters != null)
                {
                    foreach (UnicodeCharacter uc in unicodeCharacters)
                    {
                        uc.FontFamilyName = value;
                    }
                    this.Invalidate();
                }
            }
        }

        public List<UnicodeCharacter> UnicodeCharacters
        {
            get
            {
                return unicodeCharacters;
            }
            set
            {
                unicodeCharacters = value;
                if (unicodeCharacters != null)
                {
                    // 17 characters give Ceiling(1.0625) = 2 rows and a height of 72; an empty
                    // list gives height 0. Width is kept.
                    int numberOfRows = (int)Math.Ceiling((float)unicodeCharacters.Count / 16);
                    this.ClientSize = new Size(this.ClientSize.Width, numberOfRows * CELL_HEIGHT);
                    this.Invalidate();
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Row-major index at 16 per row, so cell (3, 2) is index 35.
                return SelectedCell.Y * 16 + SelectedCell.X;
            }
            set
            {
                // Indexes outside the list, or a missing list, are ignored with no event, which is
                // how clicks on empty cells are dropped.
                if (UnicodeCharacters != null && (value >= 0 && value <= UnicodeCharacters.Count - 1))
                {
                    SelectedCell = new Point(value % 16, value / 16);
                }
            }
        }

        // The property fires an event or changes the display
        protected Point SelectedCell
        {
            get
            {
                return selectedCell;
            }
            set
            {
                // The Active setter also repaints the cell that is about to be left.
                Active = true;

                // We remove the dotted line in the current cell
                if (selectedCell.X != -1)
                {
                    Invalidate(GetCellRect(selectedCell.X, selectedCell.Y));
                }

                selectedCell = value;

                Rectangle rect = GetCellRect(selectedCell.X, selectedCell.Y);

                // We add the dotted line to the new cell
                this.Invalidate(rect);

                if (OnCharacterChanged != null)
                {
                    // Raised with null sender and arguments on every assignment, even when the
                    // cell does not change.
                    OnCharacterChanged(null, null);
                }

                // We center the viewport on the selected cell
                Panel parent = this.Parent as Panel;
                // Scrolling happens only when the parent is a Panel; the label's bounds are set to
                // the cell rectangle first.
                if (parent != null)
                {
                    dummyControl.Bounds = rect;
                    parent.ScrollControlIntoView(dummyControl);
                }

                this.Focus();
            }
        }

        public int CharacterCode
        {
            get
            {
                // Requires a list with an item at SelectedIndex; otherwise the list indexer
                // throws.
                return UnicodeCharacters[SelectedIndex].CharacterCode;
            }
            set
            {
                if (UnicodeCharacters != null)
                {
                    // The loop does not stop at a match, so if a code appears twice the later one
                    // ends up selected; no match leaves the selection unchanged.
                    foreach (UnicodeCharacter uc in UnicodeCharacters)
                    {
                        if (uc.CharacterCode == value)
                        {
                            SelectedIndex = UnicodeCharacters.IndexOf(uc);
                        }
                    }
                }
            }
        }

        public SymbolPanel()
        {
            InitializeComponent();
            this.ClientSize = new Size(512, 500);
            // Added as a child so it has a place in this panel for the parent to scroll to.
            this.Controls.Add(dummyControl);
            dummyControl.Visible = false;
        }

        public void AddCharacter(UnicodeCharacter ch)
        {
            // Keeps the list length fixed. If the list is [A, B, C], adding B gives [B, A, C], and
            // adding D gives [D, A, B]. An empty list makes the RemoveAt below throw.
            bool moved = false;
            for (int i = 0; i < UnicodeCharacters.Count; i++)
            {
                // Both code and font must match, so the same code in another font counts as a new
                // entry.
                if (UnicodeCharacters[i].CharacterCode == ch.CharacterCode
                    && UnicodeCharacters[i].FontFamilyName == ch.FontFamilyName)
                {
                    // Move the unicode to the begining
                    UnicodeCharacters.RemoveAt(i);
                    moved = true;
                    break;
                }
            }

            // This method asumes that there is room in the UnicodeCharacter List
            // (The caller method should take care of expanding it)
            if (!moved)
            {
                UnicodeCharacters.RemoveAt(UnicodeCharacters.Count - 1);
            }

            UnicodeCharacters.Insert(0, ch);

            // Selects the first cell, which raises OnCharacterChanged and takes focus.
            SelectedCell = new Point(0, 0);
            // The whole panel is repainted because every cell may have shifted.
            this.Invalidate();
        }

        private Rectangle GetCellRect(int col, int row)
        {
            // Column 3, row 2 maps to x 96, y 72.
            return new Rectangle(col * CELL_WIDTH, row * CELL_HEIGHT, CELL_WIDTH, CELL_HEIGHT);
        }

        private void SymbolPanel_Paint(object sender, PaintEventArgs e)
        {
            if (UnicodeCharacters != null)
            {
                int numberOfRows = (int)Math.Ceiling((float)unicodeCharacters.Count / 16);
                using (Pen p = new Pen(Color.Black))
                {
                    // The vertical lines
                    for (int col = 1; col <= 15; col++)
                    {
                        // Fifteen interior lines at x = 32 to 480; the outer edges are not drawn.
                        e.Graphics.DrawLine(p, col * CELL_WIDTH, 1, col * CELL_WIDTH, this.ClientSize.Height - 2);
                    }
                    // And the horizontal ones
                    for (int row = 1; row < numberOfRows; row++)
                    {
                        // Only the lines between rows are drawn, numberOfRows - 1 of them.
                        e.Graphics.DrawLine(p, 1, row * CELL_HEIGHT, this.ClientSize.Width - 1, row * CELL_HEIGHT);
                    }
                }

                int index = 0;
                foreach (UnicodeCharacter uc in UnicodeCharacters)
                {
                    int row = index / 16, col = index % 16;
                    using (SolidBrush b = new SolidBrush(Color.Black))
                    {
                        // A size-18 font is created and disposed for each cell, in that cell's own
                        // font family.
                        using (Font font = new Font(uc.FontFamilyName, 18))
                        {
                            String chSt = ((char)uc.CharacterCode).ToString();

                            //We align de caracter to the center of the symbol cell
                            SizeF chSize = e.Graphics.MeasureString(chSt, font);
                            // A glyph 20 pixels wide gets an offset of (32 - 20) / 2 = 6.
                            SizeF align = new SizeF((CELL_WIDTH - chSize.Width) / 2, (CELL_HEIGHT - chSize.Height) / 2);

                            // If the cell is selected, we paint the dotted border
                            if (SelectedCell.X == col && SelectedCell.Y == row && Active)
                            {
                                Rectangle cellRect = GetCellRect(col, row);

                                // The rectangle is moved in by one pixel so the fill does not
                                // cover the grid lines on its top and left.
                                cellRect.Offset(1, 1);
                                cellRect.Width--;
                                cellRect.Height--;
                                using (SolidBrush b2 = new SolidBrush(Color.FromArgb(51, 153, 255)))
                                {
                                    using (Pen fp = new Pen(Color.Black))
                                    {
                                        fp.DashStyle = DashStyle.Dot;
                                        e.Graphics.FillRectangle(b2, cellRect);
                                        // DrawRectangle covers one pixel more than its width and
                                        // height, so shrinking again keeps the border inside the
                                        // fill.
                                        cellRect.Width--;
                                        cellRect.Height--;
                                        e.Graphics.DrawRectangle(fp, cellRect);
                                    }
                                }
                                // White text stands out on the blue fill.
                                b.Color = Color.White;
                            }
                            e.Graphics.DrawString(chSt, font, b, col * CELL_WIDTH + align.Width, row * CELL_HEIGHT + align.Height);
                        }
                    }
                    ++index;
                }
            }
        }

        private void SymbolPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicks are mapped to a cell by integer division; a click on an empty cell past the
            // characters leaves the selection where it is.
            int row = e.Y / CELL_HEIGHT;
            int col = e.X / CELL_WIDTH;

            SelectedIndex = row * 16 + col;
            // Raised after every click, even when the click changed nothing, with this panel as
            // sender and null arguments.
            if (OnFocus != null)
            {
                OnFocus(this, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, not during
            // finalisation.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SymbolPanel
            // 
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SymbolPanel_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SymbolPanel_MouseDown);
            this.ResumeLayout(false);

        }
    }
    /// <summary>
    /// A named, inclusive range of character codes, which the SubSet setter expands into cells.
    /// </summary>
    public class UnicodeSubSet
    {
        public UnicodeSubSet(String name, int rangeFrom, int rangeTo)
        {
            Name = name;
            RangeFrom = rangeFrom;
            RangeTo = rangeTo;
        }
        public String Name { get; set; }
        public int RangeFrom { get; set; }
        public int RangeTo { get; set; }
    }
    /// <summary>
    /// A code paired with a font; AddCharacter treats both values together as its identity.
    /// </summary>
    public class UnicodeCharacter
    {
        public int CharacterCode { get; set; }
        public String FontFamilyName { get; set; }
        public UnicodeCharacter(int characterCode, String fontFamilyName)
        {
            this.CharacterCode = characterCode;
            this.FontFamilyName = fontFamilyName;
        }
    }
}
