/*
 * Lets the user browse Unicode characters by subset in a grid, pick a font, or type a hex code,
 * and then insert the current character by raising OnInsertCharacter. Each inserted character is
 * also added to a second panel of recent characters, which is saved to a text file. The hex text
 * box is both the display and the input for the current code, and the panel event handlers keep it
 * in step with the selected panel. LastPanel records which of the two panels keyboard navigation
 * acts on. The constructor fills the font list before loading recent characters, because loading
 * drops entries whose font is not in that list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SAS {
    public partial class SymbolForm : Form {
        /// <summary>
        /// Raised with a null sender, carrying the current font name and the numeric code.
        /// </summary>
        public event EventHandler<SymbolEventArgs> OnInsertCharacter;
        /// <summary>
        /// Shared by every instance of the form; cbSubset is filled from this list in the same
        /// order, so a combo index is also a list index.
        /// </summary>
        protected static List<UnicodeSubSet> unicodeSubSets = InitSubSets();
        protected static List<UnicodeSubSet> InitSubSets() {
            // Bounds are inclusive at both ends, as CharacterCode tests them with <=. Codes in the
            // gaps between ranges, for example 128 to 160, match no subset.
            return new List<UnicodeSubSet>() {
                new UnicodeSubSet("Basic Latin", 32, 127),
                new UnicodeSubSet("Latin-1 Supplement", 161, 255),
                new UnicodeSubSet("Latin Extended-A", 256, 383),
                new UnicodeSubSet("Latin Extended-B", 384, 591),
                new UnicodeSubSet("IPA Extensions", 592, 687),
                new UnicodeSubSet("Spacing Modifier Letters", 688, 767),
                new UnicodeSubSet("Combining Diacritical Marks", 768, 879),
                new UnicodeSubSet("Greek and Coptic", 880, 1023),
                new UnicodeSubSet("Currency Symbols", 0x20A0, 0x20CF),
            };
        }
        protected SymbolPanel lastPanel;
        /// <summary>
        /// The setter only deactivates the other panel and never activates the new one. Any value
        /// other than pnlSymbol, including null, deactivates pnlSymbol.
        /// </summary>
        protected SymbolPanel LastPanel {
            get { return lastPanel; }
            set {
                lastPanel = value;
                if (lastPanel == pnlSymbol) {
                    pnlRecent.Active = false;
                }
                else {
                    pnlSymbol.Active = false;
                }
            }
        }
        /// <summary>
        /// Names not in the list are ignored without error, leaving the current selection
        /// unchanged.
        /// </summary>
        public string FontFamilyName {
            get { return cbFontFamily.Text; }
            set {
                if (cbFontFamily.Items.Contains(value)) {
                    cbFontFamily.SelectedIndex = cbFontFamily.Items.IndexOf(value);
                }
            }
        }
        /// <summary>
        /// The setter selects the first subset containing the code and the offset within it. For
        /// example, 233 falls in 161 to 255, so subset index 1 is selected and
        /// pnlSymbol.SelectedIndex becomes 233 - 161 = 72. Codes outside every range change
        /// nothing.
        /// </summary>
        public int CharacterCode {
            get { return int.Parse(txtCharacterCode.Text, NumberStyles.HexNumber); }
            set {
                foreach (UnicodeSubSet subSet in unicodeSubSets) {
                    if (subSet.RangeFrom <= value && value <= subSet.RangeTo) {
                        cbSubset.SelectedIndex = unicodeSubSets.IndexOf(subSet);
                        pnlSymbol.SelectedIndex = value - subSet.RangeFrom;
                        break;
                    }
                }
            }
        }
        protected string recentFullPath = Path.Combine(Constants.SAS_PATH, "SASRecentCharacters.txt");
        public SymbolForm() {
            InitializeComponent();
            pnlSymbol.OnCharacterChanged += pnlSymbol_OnCharacterChanged;
            pnlSymbol.OnFocus += pnl_OnFocus;

            // Only families that offer all five styles are listed.
            foreach (FontFamily ff in FontFamily.Families) {
                if (ff.IsStyleAvailable(FontStyle.Bold) && ff.IsStyleAvailable(FontStyle.Italic) && ff.IsStyleAvailable(FontStyle.Regular) && ff.IsStyleAvailable(FontStyle.Strikeout) && ff.IsStyleAvailable(FontStyle.Underline)) {
                    cbFontFamily.Items.Add(ff.Name);
                }
            }
            // Setting SelectedIndex raises cbFontFamily_SelectedIndexChanged, which passes the
            // font to pnlSymbol.
            if (cbFontFamily.Items.Contains("Times New Roman")) {
                cbFontFamily.SelectedIndex = cbFontFamily.Items.IndexOf("Times New Roman");
            }
            else {
                cbFontFamily.SelectedIndex = 0;
            }

            cbSubset.Items.AddRange(unicodeSubSets.Select(s => s.Name).ToArray());
            // This raises cbSubset_SelectedIndexChanged, which loads Basic Latin into pnlSymbol
            // and fills the code box.
            cbSubset.SelectedIndex = 0;

            InitRecentSymbols();
            // Runs last, so pnlRecent starts deactivated and keys act on pnlSymbol.
            LastPanel = pnlSymbol;
        }

        protected void pnl_OnFocus(object sender, EventArgs e) {
            // The as cast yields null when the sender is not a SymbolPanel.
            LastPanel = sender as SymbolPanel;
        }

        protected void InitRecentSymbols() {
            List<UnicodeCharacter> list = new List<UnicodeCharacter>();
            // Default recent entries, all in Times New Roman; saved entries are then added on top
            // of these by LoadCharacters.
            foreach (int ch in new int[] { 8364, 163, 224, 225, 232, 233, 234, 235, 237, 239, 242, 243, 252, 188, 189, 190 }) {
                list.Add(new UnicodeCharacter(ch, "Times New Roman"));
            }
            pnlRecent.UnicodeCharacters = list;
            LoadCharacters();
            pnlRecent.OnCharacterChanged += pnlRecent_OnCharacterChanged;
            pnlRecent.OnFocus += pnl_OnFocus;
        }

        protected void pnlRecent_OnCharacterChanged(object sender, EventArgs e) {
            InitCharacterCode(pnlRecent);
        }

        protected void pnlSymbol_OnCharacterChanged(object sender, EventArgs e) {
            InitCharacterCode(pnlSymbol);
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            // Hides rather than closes, so the same instance keeps its state and can be shown
            // again.
            Hide();
        }

        private void cbSubset_SelectedIndexChanged(object sender, EventArgs e) {
            UnicodeSubSet subSet = unicodeSubSets[cbSubset.SelectedIndex];
            pnlSymbol.SubSet = subSet;
            InitCharacterCode(pnlSymbol);
        }

        private void InitCharacterCode(SymbolPanel pnl) {
            // Lowercase hex padded to at least four digits, for example 233 becomes "00e9" and
            // 8364 becomes "20ac".
            txtCharacterCode.Text = string.Format("{0:x4}", pnl.CharacterCode);
        }

        private void txtCharacterCode_Leave(object sender, EventArgs e) {
            ParseCharacterCode();
        }

        private void ParseCharacterCode() {
            int result;
            // HexNumber accepts bare hex digits only. If parsing fails, the box is restored from
            // pnlSymbol's current code.
            if (int.TryParse(txtCharacterCode.Text, NumberStyles.HexNumber, null, out result)) {
                CharacterCode = result;
            }
            else {
                InitCharacterCode(pnlSymbol);
            }
            // A typed code is always applied to pnlSymbol, so the recent panel is deactivated.
            pnlRecent.Active = false;
        }

        private void txtCharacterCode_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                ParseCharacterCode();
            }
        }

        private void SymbolForm_KeyDown(object sender, KeyEventArgs e) {
            SymbolPanel pnl = LastPanel;
            // KeyPreview lets the form see keys first. Marking navigation keys as handled stops
            // the focused control from also acting on them, and the default case clears the flag
            // again.
            e.Handled = true;
            switch (e.KeyCode) {
                case Keys.Left:
                    pnl.SelectedIndex -= 1;
                    break;
                case Keys.Right:
                    pnl.SelectedIndex += 1;
                    break;
                case Keys.Up:
                    // A step of 16 moves one row, which implies a grid 16 cells wide.
                    pnl.SelectedIndex -= 16;
                    break;
                case Keys.Down:
                    pnl.SelectedIndex += 16;
                    break;
                case Keys.PageUp:
                    // Four steps of 16, so a page moves 64 cells.
                    for (int i = 0; i <= 3; i++) {
                        pnl.SelectedIndex -= 16;
                    }
                    break;
                case Keys.PageDown:
                    for (int i = 0; i <= 3; i++) {
                        pnl.SelectedIndex += 16;
                    }
                    break;
                case Keys.Home:
                    pnl.SelectedIndex = 0;
                    break;
                case Keys.End:
                    // Jumps to the last item of whichever panel is in LastPanel.
                    pnl.SelectedIndex = pnl.UnicodeCharacters.Count - 1;
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        private void cbFontFamily_SelectedIndexChanged(object sender, EventArgs e) {
            // Only pnlSymbol follows the combo; recent entries keep the font each was stored with.
            pnlSymbol.FontFamilyName = cbFontFamily.Text;
        }

        private void pnlSymbol_MouseDoubleClick(object sender, MouseEventArgs e) {
            InsertCharacter();
        }

        private void btnOk_Click(object sender, EventArgs e) {
            InsertCharacter();
        }

        protected void InsertCharacter() {
            // The code comes from the text box, which the handlers keep in step with the selected
            // panel, and the font comes from the combo.
            int charCode = int.Parse(txtCharacterCode.Text, NumberStyles.HexNumber);
            OnInsertCharacter?.Invoke(null, new SymbolEventArgs(cbFontFamily.Text, charCode));
            pnlRecent.AddCharacter(new UnicodeCharacter(charCode, cbFontFamily.Text));
            // Written at once, so the recent list survives even if the form is later discarded.
            SaveCharacters();
            BringToFront();
        }

        private void pnlRecent_MouseDoubleClick(object sender, MouseEventArgs e) {
            InsertCharacter();
        }

        protected void LoadCharacters() {
            try {
                // Entries are separated by ';' and fed to AddCharacter in reverse of file order. A
                // missing or unreadable file is logged and leaves only the default entries.
                foreach (string item in File.ReadAllText(recentFullPath).Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).AsEnumerable().Reverse()) {
                    string[] items = item.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    int cc;
                    // An entry needs a decimal code and a font present in the combo, or it is
                    // skipped.
                    if (items.Length >= 2 && int.TryParse(items[0], out cc) && cbFontFamily.Items.Contains(items[1])) {
                        pnlRecent.AddCharacter(new UnicodeCharacter(cc, items[1]));
                    }
                }
            }
            catch (Exception ex) {
                Util.WriteToLog(ex);
            }
        }

        protected void SaveCharacters() {
            try {
                // Each entry is "decimal code|font", for example "8364|Times New Roman", joined
                // with ';' so that LoadCharacters can read it back.
                string file = string.Join(";", pnlRecent.UnicodeCharacters.Select(u => string.Format("{0}|{1}", u.CharacterCode, u.FontFamilyName)));
                File.WriteAllText(recentFullPath, file);
            }
            catch (Exception ex) {
                Util.WriteToLog(ex);
            }
        }
    }
}
