/*
 * Runs the edits, clipboard transfers and drag-and-drop handling that act on the objects selected
 * on a page. Each modifying operation takes the current selection, filtered to the type it applies
 * to, as a list. It calls OperationModifyStart with that list and the new value before any change,
 * and OperationModifyDone after the change. Copying serializes objects or the whole page to XML in
 * custom clipboard formats, and also adds a bitmap and, for one text, RTF and plain text. Pasting
 * and redo both start drawPanel.DoDragDrop after setting the drawAction field. The drag-enter and
 * effect handlers read drawAction, and build the dragDropList field from the data and place its
 * objects at the mouse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using TwainDotNet;
using WeifenLuo.WinFormsUI.Docking;

namespace SAS
{
    public partial class Page : System.Windows.Forms.UserControl, IXmlSerializable
    {
        #region Operations
        /// <summary>
        /// Besides setting the alignment flag, a text that has a parent rectangle is moved so its
        /// left edge, centre or right edge lines up with the parent's. A text without a parent only
        /// gets the flag.
        /// </summary>
        public void SetTextAlign( HorizontalAlignment horizontalAlignment )
        {
            // The selection is turned into a list once, so OperationModifyStart, the loop and
            // OperationModifyDone all see the same objects, even if the selection changes.
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opTextAlign, textList, horizontalAlignment );

            foreach ( var text in textList )
            {
                text.HorizontalAlignment = horizontalAlignment;
                switch ( horizontalAlignment )
                {
                    case HorizontalAlignment.Left:
                        if ( text.ParentRectObj != null ) text.LeftMM = text.ParentRectObj.LeftMM;
                        break;
                    case HorizontalAlignment.Center:
                        if ( text.ParentRectObj != null ) text.CenterHorzMM = text.ParentRectObj.CenterHorzMM;
                        break;
                    case HorizontalAlignment.Right:
                        if ( text.ParentRectObj != null ) text.RightMM = text.ParentRectObj.RightMM;
                        break;
                }
            }

            OperationModifyDone(OperationEnum.opTextAlign, textList );
        }

        /// <summary>
        /// Toggles bold as a group: with one bold and one plain text selected, hasFalse is true and
        /// both become bold. With an empty selection hasFalse is false and the loop does nothing.
        /// </summary>
        public void SetBold()
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opBold, textList );

            // only turn off the bold property when it is true for all selected texts
            var hasFalse = ( textList.FirstOrDefault( txt => !txt.Bold ) != null );

            foreach ( var text in textList )
            {
                text.Bold = hasFalse;
            }

            OperationModifyDone(OperationEnum.opBold, textList );
        }

        /// <summary>
        /// Same group toggle as SetBold, applied to italic.
        /// </summary>
        public void SetItalic()
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opItalic, textList);

            // only turn off the italic property when it is true for all selected texts
            var hasFalse = ( textList.FirstOrDefault( txt => !txt.Italic ) != null );

            foreach ( var text in textList )
            {
                text.Italic = hasFalse;
            }

            OperationModifyDone(OperationEnum.opItalic, textList);
        }

        /// <summary>
        /// Same group toggle as SetBold, applied to underline.
        /// </summary>
        public void SetUnderline()
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opUnderline, textList );

            // only turn off the underline property when it is true for all selected texts
            var hasFalse = ( textList.FirstOrDefault( txt => !txt.Underline ) != null );

            foreach ( var text in textList )
            {
                text.Underline = hasFalse;
            }

            OperationModifyDone(OperationEnum.opUnderline, textList );
        }

        /// <summary>
        /// Same group toggle as SetBold, applied to strikeout.
        /// </summary>
        public void SetStrikeout()
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opStrikeout, textList );

            // only turn off the strikeout property when it is true for all selected texts
            var hasFalse = ( textList.FirstOrDefault( txt => !txt.Strikeout ) != null );

            foreach ( var text in textList )
            {
                text.Strikeout = hasFalse ;
            }

            OperationModifyDone(OperationEnum.opStrikeout, textList );
        }

        /// <summary>
        /// Sets one absolute size on every selected text, whatever size each one had before.
        /// </summary>
        public void SetFontSize( float fontSize )
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opFontSize, textList, fontSize);

            foreach ( var text in textList )
            {
                text.FontSize = fontSize;
            }

            OperationModifyDone(OperationEnum.opFontSize, textList );
        }

        public void SetFontFamily( string fontFamily )
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opFontFamily, textList, fontFamily );

            foreach ( var text in textList )
            {
                text.FontFamily = fontFamily;
            }

            OperationModifyDone(OperationEnum.opFontFamily, textList );
        }

        public void SetFontColor( Color fontColor )
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opFontColor, textList, fontColor);

            foreach ( var text in textList )
            {
                text.FontColor = fontColor;
            }

            OperationModifyDone(OperationEnum.opFontColor, textList );
        }

        public void SetFontBackgroundColor( Color color )
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opFontBackgroundColor, textList, color);

            foreach ( var text in textList )
            {
                text.FontBackgroundColor = color;
            }

            OperationModifyDone(OperationEnum.opFontColor, textList);
        }

        /// <summary>
        /// The four font values go to OperationModifyStart together as one object array, and each
        /// text then applies them through its own SetFont.
        /// </summary>
        public void SetFont( Font font, Color foregroundColor, Color backgroundColor, int selectionCharOffset )
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opFont, textList, new object[] {font, foregroundColor, backgroundColor, selectionCharOffset} );

            foreach ( var text in textList )
            {
                text.SetFont( font, foregroundColor, backgroundColor, selectionCharOffset );
            }

            OperationModifyDone(OperationEnum.opFont, textList );
        }

        /// <summary>
        /// Sets an absolute character offset on each selected text, rather than changing the
        /// current offset.
        /// </summary>
        public void SetFontCharOffset( int charOffset )
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opFontCharOffset, textList, charOffset);

            foreach ( var text in textList )
            {
                text.CharOffset = charOffset;
            }

            OperationModifyDone(OperationEnum.opFont, textList );
        }

        /// <summary>
        /// Subtracts the same number of pixels from each text's current indent, so texts with
        /// different indents keep their difference. Any lower limit is left to the Indent property.
        /// </summary>
        public void DecreaseTextIndent( int pixels )
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opDecreaseTextIndent, textList, pixels );

            foreach ( var text in textList )
            {
                text.Indent -= pixels;
            }

            OperationModifyDone(OperationEnum.opDecreaseTextIndent, textList );
        }

        /// <summary>
        /// Adds the same number of pixels to each text's current indent, the reverse of
        /// DecreaseTextIndent.
        /// </summary>
        public void IncreaseTextIndent( int pixels )
        {
            var textList = GetSelected().OfType<Text>().ToList();
            OperationModifyStart(OperationEnum.opIncreaseTextIndent, textList, pixels );

            foreach ( var text in textList )
            {
                text.Indent += pixels;
            }

            OperationModifyDone(OperationEnum.opIncreaseTextIndent, textList );
        }

        /// <summary>
        /// Editing is ended before the file is loaded. Any exception thrown by loading or assigning
        /// the image is caught and shown as an error box that names the file.
        /// </summary>
        public void SetImage( string fileName )
        {
            try
            {
                EndEdit();
                var bitmap = Util.LoadImage( fileName );
                // If loading gives null, nothing is changed and no undo step is recorded. Every
                // selected stamp gets its own copy, since a stamp disposes its image when it changes.
                if ( bitmap != null )
                {
                    var stampList = GetSelected().OfType<Stamp>().ToList();
                    OperationModifyStart(OperationEnum.opSetImage, stampList, fileName );

                    foreach ( var stamp in stampList )
                    {
                        stamp.Image = (Image)bitmap.Clone();
                    }

                    OperationModifyDone(OperationEnum.opSetImage, stampList );
                }
            }
            catch ( Exception )
            {
                MessageBox.Show( string.Format(Properties.Resources.Page_MsgFileInvalid, fileName ), Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Clipboard.GetImage returns null when the clipboard holds no image, so the stamps stay
        /// unchanged and no operation is recorded. As in SetImage, each stamp gets its own clone.
        /// </summary>
        public void SetImageFromClipboard()
        {
            try
            {
                EndEdit();
                var bitmap = Clipboard.GetImage();
                if ( bitmap != null )
                {
                    var stampList = GetSelected().OfType<Stamp>().ToList();
                    OperationModifyStart(OperationEnum.opSetImageFromClipboard, stampList );

                    foreach ( var stamp in stampList )
                    {
                        stamp.Image = (Image)bitmap.Clone();
                    }

                    OperationModifyDone(OperationEnum.opSetImageFromClipboard, stampList );
                }
            }
            catch ( Exception )
            {
                MessageBox.Show( Properties.Resources.Page_MsgFileInvalidNoName, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Only the first selected stamp or picture that has an image is used. All other objects
        /// are deselected, so the selection matches what was copied. When no such object exists,
        /// nothing is copied and the event is not raised.
        /// </summary>
        public void CopyImageToClipboard()
        {
            EndEdit();
            var ro = GetSelected().Where( r => ( r is Stamp || r is Picture ) && r.Image != null ).FirstOrDefault();
            if ( ro != null )
            {
                DeselectAllExceptFor( ro );
                // Mono's clipboard keeps the image given, not a copy of it as Windows does, and the
                // box disposes its image when it changes (greyscale, rotate, resize...).
                Clipboard.SetImage( new Bitmap( ro.Image ) );
                OnOperationCopyToClipboardDone?.Invoke( this, null );
            }
        }

        /// <summary>
        /// Clears the image of each selected stamp, inside the same start and done bracket as the
        /// other stamp edits.
        /// </summary>
        public void RemoveImage()
        {
            EndEdit();
            var stampList = GetSelected().OfType<Stamp>().ToList();
            OperationModifyStart(OperationEnum.opRemoveImage, stampList );

            foreach ( var stamp in stampList )
            {
                stamp.Image = null;
            }

            OperationModifyDone(OperationEnum.opRemoveImage, stampList );
        }

        /// <summary>
        /// Changes only the visibility flag. The image itself stays on the stamp, so it can be
        /// shown again later.
        /// </summary>
        public void ShowImage(bool isVisible)
        {
            EndEdit();
            var stampList = GetSelected().OfType<Stamp>().ToList();
            OperationModifyStart(OperationEnum.opShowImage, stampList, isVisible );

            foreach ( var stamp in stampList )
            {
                stamp.IsImageVisible = isVisible;
            }

            OperationModifyDone(OperationEnum.opShowImage, stampList );
        }

        /// <summary>
        /// Runs on the whole selection with no type filter; each object's own Grayscale decides
        /// what to do.
        /// </summary>
        public void Grayscale()
        {
            EndEdit();
            var list = GetSelected();
            OperationModifyStart(OperationEnum.opGrayscale, list );

            foreach ( var rectObj in list )
            {
                rectObj.Grayscale();
            }

            OperationModifyDone(OperationEnum.opGrayscale, list );
        }

        /// <summary>
        /// The rotate or flip type is passed to OperationModifyStart and then to each selected
        /// object's Flip.
        /// </summary>
        public void Flip( RotateFlipType rotateFlipType )
        {
            EndEdit();
            var list = GetSelected();
            OperationModifyStart(OperationEnum.opFlip, list, rotateFlipType );

            foreach ( var rectObj in list )
            {
                rectObj.Flip( rotateFlipType );
            }

            OperationModifyDone(OperationEnum.opFlip, list );
        }

        /// <summary>
        /// Every selected object fits itself first. Then each selected border is resized around the
        /// objects that lie inside its current area. Fitting comes first, so the borders measure
        /// the objects at their fitted sizes.
        /// </summary>
        public void Fit()
        {
            EndEdit();
            var fittableRectObjList = new List<RectObj>( GetSelected() );
            var borderList = GetSelected().OfType<Border>().ToList();

            var allList = new List<RectObj>();
            allList.AddRange( fittableRectObjList );
            allList.AddRange( borderList );

            OperationModifyStart(OperationEnum.opFit, allList );

            foreach ( var rectObj in fittableRectObjList )
            {
                rectObj.Fit();
            }
            foreach ( var border in borderList )
            {
                // Only objects fully inside the border's current rectangle count, and the border
                // itself is excluded. Objects outside the border are never pulled in.
                var bounds = Util.CalculateTotalBounds( drawPanel.Controls.Cast<Control>().OfType<RectObj>().Where( r => r != border && border.ActiveClientRectangleLocationMM.Contains( r.ActiveClientRectangleLocationMM ) ).ToList(), false );
                // The border grows by a fixed gap on each side of the enclosed bounds. For bounds
                // with left 20, top 30, width 100 and height 50, a horizontal gap of 5 and a
                // vertical gap of 3, the border gets left 15, top 27, width 110 and height 56.
                border.LeftMM = bounds.Left - DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal;
                border.TopMM = bounds.Top - DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical;
                border.WidthMM = bounds.Width + 2 * DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal;
                border.HeightMM = bounds.Height + 2 * DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical;
            }

            OperationModifyDone(OperationEnum.opFit, allList );
        }

        /// <summary>
        /// Each selected picture is replaced by a new StampRect built from it. The new stamp is
        /// added and selected. The removal of the pictures and the creation of the stamps are both
        /// recorded under the same operation.
        /// </summary>
        public void ChangeIntoStamp()
        {
            EndEdit();
            var pictureList = GetSelected().OfType<Picture>().ToList();
            var stampList = new List<Stamp>();

            foreach ( var picture in pictureList )
            {
                var stamp = new StampRect( picture, PageScale );
                AddRectObj( stamp );
                stamp.IsSelected = true;
                stampList.Add( stamp );
            }
            OperationDeleteDone(OperationEnum.opChangeIntoStamp, pictureList, false );
            OperationNewDone(OperationEnum.opChangeIntoStamp, stampList, true, false );

            // The pictures are disposed only after both the delete and the new operation have been
            // recorded with them.
            foreach ( var picture in pictureList )
            {
                picture.Dispose();
            }
        }

        /// <summary>
        /// Copying runs before deleting, so the clipboard data is built while the objects still
        /// exist on the page.
        /// </summary>
        public void CutToClipboard()
        {
            EndEdit();
            CopyToClipboard();
            DeleteSelected();
        }

        /// <summary>
        /// SelectRectObjsForDragDrop chooses which objects go to the clipboard. Passing false to
        /// SetDataObject means the data is not kept on the clipboard after the application exits.
        /// </summary>
        public void CopyToClipboard()
        {
            EndEdit();
            Clipboard.SetDataObject( RectObjListToDataObject( SelectRectObjsForDragDrop() ), false );
            OnOperationCopyToClipboardDone?.Invoke( this, null );
        }

        // calculates a bitmap with all items of the list. The page scale and DPI are used.
        protected Bitmap CreateBitmap( List<RectObj> l)
        {
            // The objects' total bounds in millimetres are turned into a pixel corner and size
            // with the page DPI and scale. The bitmap adds MARGIN_SIZE on every side.
            var totalBounds = Util.CalculateTotalBounds( l, true );

            var clientPositionNW = new Point( Util.MMToPixel( totalBounds.X, DPI, PageScale), Util.MMToPixel( totalBounds.Y, DPI, PageScale) );
            var clientSize = new Size( Util.MMToPixel( totalBounds.Width, DPI, PageScale ), Util.MMToPixel( totalBounds.Height, DPI, PageScale ) );

            // The panel's Graphics is used only to give the new bitmap the panel's resolution, and
            // is disposed right away.
            var g = drawPanel.CreateGraphics();
            var bitmap = new Bitmap( clientSize.Width + 2 * RectObj.MARGIN_SIZE, clientSize.Height + 2 * RectObj.MARGIN_SIZE, g );
            g.Dispose();

            using ( Graphics graphics = Graphics.FromImage( bitmap ) )
            {
                Brush brush = new SolidBrush( Color.White );
                // The white fill keeps the gaps between objects from staying transparent.
                graphics.FillRectangle( brush, 0, 0, bitmap.Width, bitmap.Height );

                foreach ( var rectObj in l )
                {
                    // Each object is drawn at its pixel position minus the group's corner, plus
                    // the margin. With the corner at x 40 and an object at Left 50, the object is
                    // drawn at 10 plus MARGIN_SIZE.
                    rectObj.DrawRectObjToBitmap( bitmap, new Rectangle( rectObj.Left - clientPositionNW.X + RectObj.MARGIN_SIZE, rectObj.Top - clientPositionNW.Y + RectObj.MARGIN_SIZE, rectObj.Width, rectObj.Height ) );
                }
            }

            return bitmap;
        }

        // calculates a bitmap of the whole page, used when the page is copied to the clipboard
        public Bitmap CreateBitmap( )
        {
            // The page margins, converted to pixels, are added to each object's position so the
            // objects sit inside the page area of the bitmap.
            var marginSizeLeft = Util.MMToPixel( MarginLeft, DPI, PageScale );
            var marginSizeTop = Util.MMToPixel( MarginTop, DPI, PageScale );

            var g = drawPanel.CreateGraphics();
            var bitmap = new Bitmap( WidthInPixels + 2 * RectObj.MARGIN_SIZE, HeightInPixels + 2 * RectObj.MARGIN_SIZE, g );
            g.Dispose();

            using ( Graphics graphics = Graphics.FromImage( bitmap ) )
            {
                Brush brush = new SolidBrush( Color.White );
                graphics.FillRectangle( brush, 0, 0, bitmap.Width, bitmap.Height );

                foreach ( var rectObj in drawPanel.Controls.Cast<Control>().OfType<RectObj>() )
                {
                    // Only top-level objects are drawn here; objects that have a parent are
                    // skipped by this loop.
                    if ( rectObj.ParentRectObj == null )
                    {
                        rectObj.DrawRectObjToBitmap( bitmap, new Rectangle( rectObj.Left + marginSizeLeft + RectObj.MARGIN_SIZE, rectObj.Top + marginSizeTop + RectObj.MARGIN_SIZE, rectObj.Width, rectObj.Height ) );
                    }
                }
            }

            return bitmap;
        }

        public void PasteFromClipboard()
        {
            // we use the DoDragDrop method to achieve two goals:
            // - make code as simple as possible. User drags objects or signals wish to paste and the same code will paste it at current mouse position
            // - It is possible to drag objects to a different SAS and paste them there - if we don't use drag&drop code, it is only possible to paste in the same Page (we would have to save a backup copy)
            drawAction = DrawActionEnum.daPaste;
            // The data taken from the clipboard is dragged onto this page's own panel. The
            // drag-enter handler then rebuilds the objects at the mouse position.
            var iData = Clipboard.GetDataObject();

            drawPanel.DoDragDrop( iData, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link );
        }

        /// <summary>
        /// Setting daPasteBitmap makes the drag handlers ask the data for the bitmap format only.
        /// It also keeps page data from being treated as a whole page.
        /// </summary>
        public void PasteImageFromClipboard()
        {
            EndEdit();
            drawAction = DrawActionEnum.daPasteBitmap;
            var iData = Clipboard.GetDataObject();

            drawPanel.DoDragDrop( iData, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link );
        }

        /// <summary>
        /// Rebuilds the given objects by dragging copies of them onto this page. A child whose
        /// parent is also in the list is skipped, so the parent's copy is the only entry for it.
        /// </summary>
        public void RedoDrawObject(OperationEnum operation, List<RectObj> roList, Page originalPage)
        {
            var copyList = new List<RectObj>();
            if (roList != null)
            {
                foreach ( var rectObj in roList)
                {
                    if ( rectObj.ParentRectObj == null || !roList.Contains( rectObj.ParentRectObj ) )
                    {
                        var copy = rectObj.CreateCopy( true, RectObjCopyEnum.cpNormal, true );
                        copyList.Add(copy);
                    }
                }
            }

            // The drag action comes from the operation being redone. A duplicate marks the drag as
            // started on this page for the length of DoDragDrop.
            drawAction = OperationToDrawAction( operation );
            if ( drawAction == DrawActionEnum.daDuplicate ) dragDropStartedOnThisPage = true;
            drawPanel.DoDragDrop( RectObjListToDataObject( copyList), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link );
            // DoDragDrop does not return until the drop has finished, so the flag can be cleared
            // here.
            dragDropStartedOnThisPage = false;
        }
        #endregion

        #region dataObject
        /// <summary>
        /// Serializes the whole page under the custom "SasPage" format, so another page can be
        /// pasted from it. A bitmap of the page is added for applications that only take images.
        /// </summary>
        protected IDataObject PageToDataObject( )
        {
            var serializer = new XmlSerializer( typeof( Page ) );
            var sw = new StringWriter();

            serializer.Serialize( sw, this );

            var dataObj = new DataObject();

            dataObj.SetData( "SasPage", false, sw.ToString() );

            var bitmap = CreateBitmap( );
            dataObj.SetData( DataFormats.Bitmap, bitmap );

            return dataObj;
        }

        /// <summary>
        /// Returns null when the data has no "SasPage" entry. A page that is restored starts
        /// unselected.
        /// </summary>
        public static Page DataObjToPage( IDataObject dataObj )
        {
            if ( dataObj.GetDataPresent( "SasPage" ) )
            {
                var text = new StringReader( dataObj.GetData( "SasPage" ) as string );
                var serializer = new XmlSerializer( typeof( Page ) );
                var savedPage = serializer.Deserialize( text ) as Page;
                if ( savedPage != null ) savedPage.IsSelected = false;
                return savedPage;
            }
            return null;
        }

        /// <summary>
        /// Wraps the objects in PageItems and serializes them under "SasRectObjList". A single text
        /// also gets RTF and plain-text versions, so text programs can paste it.
        /// </summary>
        protected IDataObject RectObjListToDataObject( List<RectObj> roList )
        {
            var pageItems = new PageItems( roList );
            var serializer = new XmlSerializer( typeof( PageItems ) );
            var sw = new StringWriter();

            serializer.Serialize( sw, pageItems );

            var dataObj = new DataObject();

            dataObj.SetData( "SasRectObjList", false, sw.ToString() );

            if ( pageItems.RectObjList.Count == 1 && pageItems.RectObjList[0] is Text )
            {
                dataObj.SetData( DataFormats.Rtf, ( pageItems.RectObjList[0] as Text ).Rtf );
                dataObj.SetData( DataFormats.Text, ( pageItems.RectObjList[0] as Text ).TextString );
            }

            // A bitmap is added only when there is at least one object to draw.
            if ( pageItems.RectObjList.Count > 0 )
            {
                var bitmap = CreateBitmap( pageItems.RectObjList );
                dataObj.SetData( DataFormats.Bitmap, bitmap );
            }

            return dataObj;
        }
        #endregion

        /// <summary>
        /// Ends editing first, then puts the page data on the clipboard and raises the copy-done
        /// event.
        /// </summary>
        public void CopyPageToClipboard()
        {
            EndEdit();
            Clipboard.SetDataObject( PageToDataObject(), false );
            OnOperationCopyToClipboardDone?.Invoke( this, null );
        }

        /// <summary>
        /// Returns null when the clipboard holds no serialized page.
        /// </summary>
        public static Page PastePageFromClipboard()
        {
            return DataObjToPage( Clipboard.GetDataObject() );
        }

        #region drag and drop
        /// <summary>
        /// Runs only when exactly one text is being dropped. Every stamp in the layer being edited,
        /// template or main page, gets any missing top, middle or bottom label, using the default
        /// settings. UnprepareTexts reverses this.
        /// </summary>
        protected void PrepareTexts( List<RectObj> l )
        {
            if ( l.Count == 1 && l[0] is Text )
            {
                var textToPrepare = l[0] as Text;
                foreach ( var stamp in drawPanel.Controls.Cast<Control>().OfType<Stamp>().Where( s => s.IsTemplateRectObj == isTemplateEditing ) )
                {
                    if ( !stamp.HasStampLabel( TextPositionVertEnum.pvTop ) ) AddStampLabel( DefaultLabelTopSettings, stamp, true, false );
                    if ( !stamp.HasStampLabel( TextPositionVertEnum.pvCenter ) ) AddStampLabel( DefaultLabelMiddleSettings, stamp, true, false );
                    if ( !stamp.HasStampLabel( TextPositionVertEnum.pvBottom ) ) AddStampLabel( DefaultLabelBottomSettings, stamp, true, false );
                }

                // the first empty text is the former editor - we don't have to change it since it is already the correct editor
                foreach ( var otherText in drawPanel.Controls.Cast<Control>().OfType<Text>().Where( s => s.IsTemplateRectObj == isTemplateEditing ) )
                {
                    // only put it in edit mode when the text is not empty - in that case we want to keep it - otherwise we would create lots of explicitly
                    // deleted temporary texts again
                    if ( otherText.Id != textToPrepare.Id && string.IsNullOrWhiteSpace( otherText.TextString ) )
                    {
                        otherText.Active = true;
                    }
                }
            }
        }

        /// <summary>
        /// Works on every stamp and text on the panel, whatever its layer. Empty labels are removed
        /// and every text is set inactive, undoing PrepareTexts.
        /// </summary>
        public void UnprepareTexts()
        {
            // remove all unused texts
            foreach ( var stamp in drawPanel.Controls.Cast<Control>().OfType<Stamp>() )
            {
                stamp.RemoveEmptyStampLabels();
            }

            foreach ( var text in drawPanel.Controls.Cast<Control>().OfType<Text>() )
            {
                text.Active = false;
            }
        }

        protected void InitDragEnter( object sender, DragEventArgs e )
        {
            // In bitmap-paste mode only the bitmap format is taken from the data; otherwise an
            // empty format string is passed to HandleDataObject.
            dragDropList = GraphicsUtil.HandleDataObject( e.Data, PageScale, DrawAction == DrawActionEnum.daPasteBitmap ? DataFormats.Bitmap : string.Empty );
            if ( dragDropList.RectObjList.Count > 0 )
            {
                DeselectAllExceptFor( null );
                foreach ( var ro in dragDropList.RectObjList )
                {
                    // Each incoming object is marked as a drag-drop copy, and page numbers are
                    // given this page's number before they are shown.
                    ro.IsDragDropCopy = true;
                    if ( ro is PageNumber ) ( ro as PageNumber ).SetTextString( PageNumber );
                }

                var totalBounds = Util.CalculateTotalBounds( dragDropList.RectObjList, false );
                // The common top-left corner of the incoming objects, converted to panel pixels,
                // is the reference point for placing them.
                var clientPositionNW = new Point( Util.MMToPixel( totalBounds.X, DPI, PageScale ), Util.MMToPixel( totalBounds.Y, DPI, PageScale ) );

                // in this case we can step in the middle of the image, namely where the mouse is (but we still have to correct for the image's NW corner position)
                // move all rectangles so that the mouse is where the NW corner of the bitmap is (BUT the bitmap is not re-created, it's just the concept - to calculate the correct position if they were dropped in their current position
                var mouseRelativePositionTo0 = drawPanel.PointToClient( MousePosition );
                // The shift is the current mouse position minus the position stored with the list.
                // An empty stored position gives the plain mouse coordinates.
                var deltaSizeToCorrectMouse = new Size( mouseRelativePositionTo0.X - dragDropList.RelativeMousePosition.X, mouseRelativePositionTo0.Y - dragDropList.RelativeMousePosition.Y );

                // when the source is external, move the bitmap 5 px to the right and 5 px down (to notify the user that it does not replace, but adds in this case)
                var sizeExternalSecurityMargin = dragDropList.SourceIsExternal ? 5 : 0;
                foreach ( var ro in dragDropList.RectObjList )
                {
                    // custom mouse position is used to gurantee correct positioning even when objects are outputted into a different sized control (specifically, when moving a rectangle between main page and template
                    if ( dragDropList.RelativeMousePosition == Point.Empty )
                    {
                        ro.MoveLocation( -clientPositionNW.X + deltaSizeToCorrectMouse.Width + sizeExternalSecurityMargin, -clientPositionNW.Y + deltaSizeToCorrectMouse.Height + sizeExternalSecurityMargin );
                    }
                    else
                    {
                        ro.MoveLocation( deltaSizeToCorrectMouse.Width + sizeExternalSecurityMargin, deltaSizeToCorrectMouse.Height + sizeExternalSecurityMargin );
                    }
                }
                PrepareTexts( dragDropList.RectObjList );

                // The mouse position is stored, so the next call to InitDragEnter shifts the
                // objects only by any further movement.
                dragDropList.RelativeMousePosition = mouseRelativePositionTo0;
            }

            // when there is nothing in the clipboard that we can use, leave
            if ( dragDropList == null || dragDropList.RectObjList.Count == 0 )
            {
                e.Effect = DragDropEffects.None;
            }
        }


        /// <summary>
        /// Page data goes to the page panel's handler, unless a bitmap paste is running; in that
        /// case even page data is handled as an object drop.
        /// </summary>
        private void drawPanel_DragEnter( object sender, DragEventArgs e )
        {
            if ( drawAction != DrawActionEnum.daPasteBitmap && e.Data.GetDataPresent( "SasPage" ) )
            {
                pagePanel_DragEnter( sender, e );
                return;
            }
            InitDragEnter( sender, e );
        }

        /// <summary>
        /// Builds the drop list on demand when drag-enter has not done so. Checks in order: nothing
        /// usable gives None, and bit 8 of DragKeyState with Copy allowed gives Copy. Next,
        /// duplicate or paste gives Copy when allowed; otherwise Move is used if allowed, else
        /// None.
        /// </summary>
        protected void drawPanel_DetermineEffect( object sender, DragEventArgs e )
        {
            if ( dragDropList == null ) dragDropList = GraphicsUtil.HandleDataObject( e.Data, PageScale, DrawAction == DrawActionEnum.daPasteBitmap ? DataFormats.Bitmap : string.Empty );

            if ( dragDropList == null || dragDropList.RectObjList.Count == 0 )
            {
                e.Effect = DragDropEffects.None;
            }
            else if ( ( DragKeyState( e.KeyState ) & 8 ) == 8 && ( e.AllowedEffect & DragDropEffects.Copy ) == DragDropEffects.Copy )
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                // A paste started by PasteFromClipboard allows Copy, Move and Link, so it takes
                // this path and becomes Copy. A plain drag falls through to Move.
                if ( drawAction == DrawActionEnum.daDuplicate || drawAction == DrawActionEnum.daPaste )
                {
                    if ( ( e.AllowedEffect & DragDropEffects.Copy ) == DragDropEffects.Copy )
                    {
                        e.Effect = DragDropEffects.Copy;
                        return;
                    }
                }
                if ( ( e.AllowedEffect & DragDropEffects.Move ) == DragDropEffects.Move )
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }
        #endregion
    }
}
