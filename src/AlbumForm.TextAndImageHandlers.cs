/*
 * Handles the ribbon commands of the album editor for groups, stamp labels, text formatting,
 * symbols and fields, find and replace, copied properties, default settings and images. Most
 * handlers forward to CurrentPage and then call InitRibbonState, so the ribbon's enabled and
 * checked states follow the change. Several commands call CurrentPage.EndEdit first, so any text
 * being edited is finished before they act. The font control's values are turned into a Font and a
 * character offset here, and the symbol form inserts characters into the text that is being
 * edited.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RibbonLib.Controls.Events;
using RibbonLib.Interop;
using SAS.Properties;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        /// <summary>
        /// Step of the increase and decrease indent commands, in pixels of the text box
        /// (RichTextBox.SelectionIndent).
        /// </summary>
        protected const int TEXT_INDENT_SIZE = 20;

        #region Groups

        protected void groupRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Acts through the current page; like the other page commands here it expects
            // CurrentPage to be set when the command runs.
            CurrentPage.Group();
            InitRibbonState();
        }

        protected void ungroupRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Ungroup();
            InitRibbonState();
        }

        protected void addToGroupRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.AddToGroup();
            InitRibbonState();
        }

        protected void removeFromGroupRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.RemoveFromGroup();
            InitRibbonState();
        }

        protected void selectGroupRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SelectGroup();
            InitRibbonState();
        }

        #endregion

        #region Labels

        /// <summary>
        /// Adds a label with the given settings to the first selected stamp and starts editing it;
        /// a stamp that already has a label at that place gets that label edited instead. The new
        /// label is recorded when its edit ends (Page_OnEndEdit).
        /// </summary>
        protected void AddLabel(TextSettings textSettings)
        {
            // Only the first selected stamp counts; other objects and further stamps are ignored,
            // and with no stamp selected only the ribbon is refreshed.
            Stamp stamp = CurrentPage.GetSelected().OfType<Stamp>().FirstOrDefault();
            if (stamp != null)
            {
                // Ends any edit in progress before another text is put into edit mode.
                CurrentPage.EndEdit();
                // Looks up an existing label by the vertical position in the settings, so top,
                // middle and bottom labels are found separately.
                Text label = stamp.GetStampLabel(textSettings.TextPositionVert);
                if (label != null)
                {
                    label.SetEnabled(true);
                    // Passes TextString.Length and 0, so the edit starts after the existing text
                    // with nothing selected.
                    label.StartEdit(label.TextString.Length, 0);
                }
                else
                {
                    CurrentPage.AddStampLabel(textSettings, stamp, false, true);
                }
            }
            InitRibbonState();
        }

        protected void labelTopRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // The three label commands differ only in which of the album's default label settings
            // they pass.
            AddLabel(Album.DefaultLabelTopSettings);
        }

        protected void labelCenterRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            AddLabel(Album.DefaultLabelMiddleSettings);
        }

        protected void labelBottomRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            AddLabel(Album.DefaultLabelBottomSettings);
        }

        protected void labelPositionLeftRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // The three commands below this one pick left, centre and right; the three after them
            // set the vertical position in the same way.
            CurrentPage.SetTextPositionHorz(TextPositionHorzEnum.phLeft);
            InitRibbonState();
        }

        protected void labelPositionCenterHorzRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetTextPositionHorz(TextPositionHorzEnum.phCenter);
            InitRibbonState();
        }

        protected void labelPositionRightRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetTextPositionHorz(TextPositionHorzEnum.phRight);
            InitRibbonState();
        }

        protected void labelPositionTopRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetTextPositionVert(TextPositionVertEnum.pvTop);
            InitRibbonState();
        }

        protected void labelPositionCenterVertRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetTextPositionVert(TextPositionVertEnum.pvCenter);
            InitRibbonState();
        }

        protected void labelPositionBottomRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetTextPositionVert(TextPositionVertEnum.pvBottom);
            InitRibbonState();
        }

        #endregion

        #region Text

        protected void editTextRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Edit mode is started through the page, and the ribbon is then refreshed to match.
            CurrentPage.StartEdit();
            InitRibbonState();
        }

        /// <summary>
        /// Applies the font chosen in the font control (family, size, styles, colours and super- or
        /// subscript) to the text being edited, or to the whole of the selected texts, as one step.
        /// Nothing happens while the control shows no font (no text, or mixed fonts).
        /// </summary>
        protected void richFont_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (string.IsNullOrEmpty(richFont.Family) || richFont.Size <= 0)
            {
                return;
            }
            // A style flag is added only when the control reports it as Set, and any other value
            // leaves it off; for example Bold and Italic set give Bold | Italic.
            FontStyle style = FontStyle.Regular;
            if (richFont.Bold == FontProperties.Set)
                style |= FontStyle.Bold;
            if (richFont.Italic == FontProperties.Set)
                style |= FontStyle.Italic;
            if (richFont.Underline == FontUnderline.Set)
                style |= FontStyle.Underline;
            if (richFont.Strikethrough == FontProperties.Set)
                style |= FontStyle.Strikeout;

            // The offsets are the ones InitRibbonFontControl reads back; any other position keeps
            // the offset the text has.
            int charOffset = CurrentPage.GetCurrentRichTextBox().SelectionCharOffset;
            // In a RichTextBox a positive SelectionCharOffset raises text and a negative one
            // lowers it. SuperScript therefore raises by 10, SubScript lowers by 10, and NotSet
            // returns to the baseline.
            switch (richFont.VerticalPositioning)
            {
                case FontVerticalPosition.SuperScript:
                    charOffset = 10;
                    break;
                case FontVerticalPosition.SubScript:
                    charOffset = -10;
                    break;
                case FontVerticalPosition.NotSet:
                    charOffset = 0;
                    break;
            }

            try
            {
                // Size is cast to float for the Font constructor, which reads it as points. The
                // colours and the offset travel in the same call as the font.
                CurrentPage.SetFont(new Font(richFont.Family, (float)richFont.Size, style), richFont.ForegroundColor, richFont.BackgroundColor, charOffset);
            }
            catch (ArgumentException ex)
            {
                // A family that does not offer the chosen style leaves the text as it was.
                Util.WriteToLog(ex);
            }
            // Runs even after a rejected font, so the control again shows the text as it is.
            InitRibbonState();
        }

        protected void decreaseIndentRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Both indent commands pass the same TEXT_INDENT_SIZE of 20, so an increase followed
            // by a decrease uses equal steps.
            CurrentPage.DecreaseTextIndent(TEXT_INDENT_SIZE);
            InitRibbonState();
        }

        protected void increaseIndentRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.IncreaseTextIndent(TEXT_INDENT_SIZE);
            InitRibbonState();
        }

        protected void textAlignLeftRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // The three alignment commands differ only in the HorizontalAlignment value they pass.
            CurrentPage.SetTextAlign(HorizontalAlignment.Left);
            InitRibbonState();
        }

        protected void textAlignCenterRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetTextAlign(HorizontalAlignment.Center);
            InitRibbonState();
        }

        protected void textAlignRightRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetTextAlign(HorizontalAlignment.Right);
            InitRibbonState();
        }

        /// <summary>
        /// Wires the symbol form (created by the constructor) to the text being edited.
        /// </summary>
        protected void InitSymbolForm()
        {
            // Must run only once, because each further call would add another subscription and
            // each chosen character would be inserted again.
            symbolForm.Owner = this;
            symbolForm.OnInsertCharacter += new EventHandler<SymbolEventArgs>(symbolForm_OnInsertCharacter);
        }

        protected void insertSymbolRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // With mixed fonts in the selection, SelectionFont is null, and the symbol form keeps
            // the family it had before.
            RichTextBox rtb = CurrentPage.GetCurrentRichTextBox();
            if (rtb.SelectionFont != null)
            {
                symbolForm.FontFamilyName = rtb.SelectionFont.FontFamily.Name;
            }
            // Show keeps the form modeless, and BringToFront raises it when it is already open.
            symbolForm.Show();
            symbolForm.BringToFront();
        }

        /// <summary>
        /// Inserts the character chosen in the symbol form, in its font, where the caret of the
        /// text being edited was when the form took the focus.
        /// </summary>
        protected void symbolForm_OnInsertCharacter(object sender, SymbolEventArgs e)
        {
            List<Text> textList;
            // A negative index means there is no current text. Characters go only into a text that
            // is being edited, and otherwise the choice is dropped.
            int index = CurrentPage.GetCurrentText(out textList);
            if (index >= 0 && textList[index].IsEditing)
            {
                Text text = textList[index];
                // ConvertFromUtf32 gives two UTF-16 chars for codes above U+FFFF, which is why the
                // lengths below come from s instead of being taken as 1.
                string s = char.ConvertFromUtf32(e.CharacterCode);
                text.SelectedText = s;
                // Replacing the selection leaves the caret after the inserted text. For example,
                // inserting one char at 5 gives end 6, so 5..6 is selected.
                int end = text.Rtb.SelectionStart;
                text.Rtb.Select(end - s.Length, s.Length);
                // The symbol's font family goes only on the newly inserted chars, and the
                // selection then collapses to the caret after them.
                text.FontFamily = e.FontFamily;
                text.Rtb.Select(end, 0);
            }
        }

        protected void InsertField(FieldTypeEnum fieldType, string value)
        {
            // Ends any edit first, then inserts a field of the given type that holds the album
            // value passed in by the command.
            CurrentPage.EndEdit();
            CurrentPage.InsertField(fieldType, value);
            InitRibbonState();
        }

        protected void insertTitleRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            InsertField(FieldTypeEnum.Title, Album.Title);
        }

        protected void insertSubjectRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            InsertField(FieldTypeEnum.Subject, Album.Subject);
        }

        protected void insertAuthorRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            InsertField(FieldTypeEnum.Author, Album.Author);
        }

        protected void insertDescriptionRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            InsertField(FieldTypeEnum.Description, Album.Description);
        }

        #endregion

        #region Find and replace

        protected void findRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Unlike most handlers here, the three search commands do not call InitRibbonState.
            Find();
        }

        protected void replaceRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Replace();
        }

        protected void findNextRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            FindNext();
        }

        #endregion

        #region Properties and settings

        /// <summary>
        /// Keeps a copy of the first selected object, whose look assign properties copies onto
        /// other objects.
        /// </summary>
        protected void storePropertiesRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // With nothing selected, the object stored earlier stays as it was.
            List<RectObj> rectObjList = CurrentPage.GetSelected();
            if (rectObjList.Count > 0)
            {
                CurrentPage.EndEdit();
                // Only the first selected object is used, and it is taken after the edit has
                // ended.
                Album.PropertiesRectObj = rectObjList[0].CreateCopy(false, RectObjCopyEnum.cpNormal, true);
            }
            InitRibbonState();
        }

        protected void assignPropertiesRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.AssignProperties(Album.PropertiesRectObj);
            InitRibbonState();
        }

        /// <summary>
        /// Gives the objects the album's default settings: those of every page (one step to undo),
        /// or, when the user declines that, those of the current page.
        /// </summary>
        protected void assignSettingsRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            // With a single page, the all-pages question is skipped. Answering No to it also falls
            // through to the current-page question.
            if (Album.PageList.Count > 1 &&
                MessageBox.Show(Resources.AlbumForm_MsgApplySettings2, Constants.APPLICATION_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The first page starts a new undo step (false) and every later page appends to
                // it; three pages, for example, pass false, true, true.
                bool append = false;
                foreach (Page page in Album.PageList)
                {
                    page.ApplySettings(append);
                    append = true;
                }
            }
            else if (MessageBox.Show(Resources.AlbumForm_MsgApplySettings, Constants.APPLICATION_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                CurrentPage.ApplySettings(false);
            }
            InitRibbonState();
        }

        #endregion

        #region Images

        protected void addImageFromFileRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            this.openImageDialog1.Title = Resources.AlbumForm_OpenImageFileTitle;
            this.openImageDialog1.Filter = Resources.AlbumForm_ImageFileOpenFilter;
            this.openImageDialog1.InitialDirectory = this.ProgramSettings.ImagePath;
            if (this.openImageDialog1.ShowDialog() == DialogResult.OK)
            {
                // The chosen file's folder becomes the start folder for the next image dialog;
                // Cancel leaves the stored folder unchanged.
                CurrentPage.SetImage(this.openImageDialog1.FileName);
                this.ProgramSettings.ImagePath = Path.GetDirectoryName(this.openImageDialog1.FileName);
            }
            InitRibbonState();
        }

        protected void addImageFromClipboardRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetImageFromClipboard();
            InitRibbonState();
        }

        protected void removeImageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.RemoveImage();
            InitRibbonState();
        }

        protected void showImageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Passes the toggle's new checked state, so one command both shows and hides the
            // image.
            CurrentPage.ShowImage(showImageRibbonButton.BooleanValue);
            InitRibbonState();
        }

        protected void grayscaleRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Grayscale();
            InitRibbonState();
        }

        protected void changeIntoStampRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.ChangeIntoStamp();
            InitRibbonState();
        }

        /// <summary>
        /// Saves the image of the first selected stamp or picture, in the format of the file type
        /// chosen.
        /// </summary>
        protected void saveImageToFileRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            // Picks the first selected stamp or picture that has an image. With none found,
            // nothing happens and the ribbon is not refreshed.
            RectObj rectObj = CurrentPage.GetSelected().Where(r => (r is Stamp || r is Picture) && r.Image != null).FirstOrDefault();
            if (rectObj != null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Title = Resources.AlbumForm_SaveImageFileTitle;
                    dialog.Filter = Resources.AlbumForm_ImageFileSaveFilter;
                    dialog.InitialDirectory = this.ProgramSettings.ImagePath;
                    dialog.AddExtension = true;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // The filter's order: png, jpg, bmp, gif, tif.
                            ImageFormat[] formats = { ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Tiff };
                            // FilterIndex is 1-based, so it is clamped to 1..5 and then shifted
                            // down. Index 2 gives Jpeg, 0 gives Png and 9 gives Tiff.
                            rectObj.Image.Save(dialog.FileName, formats[Math.Max(0, Math.Min(formats.Length, dialog.FilterIndex) - 1)]);
                            // Reached only after a successful save, so a failed save leaves the
                            // stored folder as it was.
                            this.ProgramSettings.ImagePath = Path.GetDirectoryName(dialog.FileName);
                        }
                        catch (Exception ex)
                        {
                            // Any exception from saving is logged and then reported to the user in
                            // a message box.
                            Util.WriteToLog(ex);
                            MessageBox.Show(Resources.AlbumForm_MsgImageSaveError, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        protected void copyImageToClipboarRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.CopyImageToClipboard();
            InitRibbonState();
        }

        protected void resizeImageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            ResizeImage();
            // The command is a toggle on the ribbon; it only stands for the open dialog.
            resizeImageRibbonButton.BooleanValue = false;
            InitRibbonState();
        }

        protected void styleCenterRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // The four style commands differ only in the ImageStyleEnum value they pass.
            CurrentPage.SetImageStyle(ImageStyleEnum.psCenter);
            InitRibbonState();
        }

        protected void styleClipRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetImageStyle(ImageStyleEnum.psClip);
            InitRibbonState();
        }

        protected void styleStretchRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetImageStyle(ImageStyleEnum.psStretch);
            InitRibbonState();
        }

        protected void styleTileRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetImageStyle(ImageStyleEnum.psTile);
            InitRibbonState();
        }

        protected void rotateLeftRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // RotateFlipType turns clockwise, so a left turn is a 270-degree rotation.
            CurrentPage.Rotate(RotateFlipType.Rotate270FlipNone);
            InitRibbonState();
        }

        protected void rotateRightRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Rotate(RotateFlipType.Rotate90FlipNone);
            InitRibbonState();
        }

        protected void flipHorizontalRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // FlipX mirrors the image left to right, and FlipY below mirrors it top to bottom.
            CurrentPage.Flip(RotateFlipType.RotateNoneFlipX);
            InitRibbonState();
        }

        protected void flipVerticalRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Flip(RotateFlipType.RotateNoneFlipY);
            InitRibbonState();
        }

        #endregion
    }
}
