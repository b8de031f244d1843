/*
 * Shows rich text as a page object. A RichTextBox holds the formatted content and is enabled only
 * while the user edits. Otherwise the text is drawn onto the control or a printer through a second
 * off-screen box, scaled and rotated. Formatting setters go through PrepareFontChange and
 * FinishFontChange: they select the whole text when nothing is selected, change the box and
 * repaint. StartEdit stores the angle and edits unrotated; EndEdit measures the unrotated size,
 * re-applies the angle and hides the box. SavePosition and RestorePosition keep the chosen anchor
 * edge fixed while the size follows the content.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using SAS;
using SAS.Forms;

using RotateFlipType = System.Drawing.RotateFlipType;

#endregion

namespace SAS
{
  public class Text : RectObj
  {
    [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

    /// <summary>
    /// Extended window style bit, set on the edit box and the paint box in CreateRichTextBox. Its
    /// numeric value 0x20 is also compared against key values in rtb_KeyDown.
    /// </summary>
    private const int WS_EX_TRANSPARENT = 0x00000020;
    private const int GWL_EXSTYLE = (-20);
    private const float RTB_BITMAP_RESOLUTION = 600f;

    /// <summary>
    /// Edge and centre coordinates in millimetres, captured by SavePosition. RestorePosition then
    /// picks the one matching the current anchor.
    /// </summary>
    protected struct SavedBounds
    {
      public float Top;
      public float CenterVert;
      public float Bottom;
      public float Left;
      public float CenterHorz;
      public float Right;
    }

    #region Events

    public event EventHandler<KeyEventArgs> OnStartEdit;
    public event EventHandler<KeyEventArgs> OnEndEdit;
    public event EventHandler<EventArgs> OnSelectionChanged;
    public event EventHandler<EventArgs> OnTextAccept;

    #endregion Events

    #region Properties

    #region Angle

    protected float angle;
    /// <summary>
    /// Stored in the range -180 to 180. Each step adds or subtracts 360; for example 270 becomes
    /// -90 and -190 becomes 170. Without a live edit box only the value is stored and no rotation
    /// is applied.
    /// </summary>
    public float Angle
    {
      get { return angle; }
      set
      {
        if (angle != value)
        {
          while (value > 180)
          {
            value -= 360;
          }
          while (value < -180)
          {
            value += 360;
          }

          angle = value;
          if ((rtb == null) || rtb.IsDisposed)
          {
            return;
          }

          Rotate(angle, true);
          rtbBitmapValid = false;
        }
      }
    }

    #endregion Angle

    #region Rtb

    public RichTextBox Rtb
    {
      get { return rtb; }
    }

    #endregion Rtb

    #region Rtf

    public string Rtf
    {
      get
      {
        return rtb.Rtf;
      }
      set
      {
        rtb.Rtf = value;

        // Necessary for changing RightToLeft of a RichTextBox
        rtb.Rtf = string.Empty;
        rtb.Rtf = value;

        rtbBitmapValid = false;
        InvalidateEx();
      }
    }

    #endregion Rtf

    #region TextString

    public virtual string TextString
    {
      get
      {
        return rtb.Text;
      }
      set
      {
        // The alignment is captured before the assignment and re-applied through the setter
        // afterwards. When nothing is selected and no edit is running, that setter selects all
        // text, so the alignment covers the new text.
        var ha = HorizontalAlignment;
        rtb.Text = value;
        HorizontalAlignment = ha;

        rtbBitmapValid = false;
        InvalidateEx();
      }
    }

    #endregion TextString

    #region Image

    /// <summary>
    /// Text objects expose no image: the getter always returns null and assignments are ignored.
    /// </summary>
    public override Image Image
    {
      get
      {
        return null;
      }
      set
      {
      }
    }

    #endregion Image

    #region TextPositionHorz

    protected TextPositionHorzEnum textPositionHorz;

    public TextPositionHorzEnum TextPositionHorz
    {
      get
      {
        return textPositionHorz;
      }
      set
      {
        textPositionHorz = value;
      }
    }

    #endregion TextPositionHorz

    #region TextPositionVert

    protected TextPositionVertEnum textPositionVert = TextPositionVertEnum.pvBottom;

    public TextPositionVertEnum TextPositionVert
    {
      get
      {
        return textPositionVert;
      }
      set
      {
        textPositionVert = value;
      }
    }

    #endregion TextPositionVert

    #region HorizontalAlignment

    protected HorizontalAlignment horizontalAlignment;

    public HorizontalAlignment HorizontalAlignment
    {
      get
      {
        return horizontalAlignment;
      }
      set
      {
        // The backing field changes only while the edit box is alive, so with a disposed box the
        // getter keeps the old value.
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          horizontalAlignment = value;
          rtb.SelectionAlignment = value;
          FinishFontChange(b);
        }

        // Only a top-level object lets the alignment choose its anchor edge: Left maps to phLeft,
        // Center to phCenter and Right to phRight. A child keeps the anchor it was given.
        if (ParentRectObj == null)
        {
          switch (value)
          {
            case HorizontalAlignment.Left:
              TextPositionHorz = TextPositionHorzEnum.phLeft;
              break;
            case HorizontalAlignment.Center:
              TextPositionHorz = TextPositionHorzEnum.phCenter;
              break;
            case HorizontalAlignment.Right:
              TextPositionHorz = TextPositionHorzEnum.phRight;
              break;
          }
        }
      }
    }

    #endregion HorizontalAlignment

    #region IsSizeFixed Property

    protected bool isSizeFixed;

    public bool IsSizeFixed
    {
      get { return isSizeFixed; }
      set
      {
        // Clearing the flag immediately resizes the control to the edit box plus margins. Writing
        // the field directly, as some methods do, skips that resize.
        isSizeFixed = value;
        if (!value)
        {
          InitSize();
        }
      }
    }

    #endregion

    #region PageScale

    public override float PageScale
    {
      get
      {
        return pageScale;
      }
      set
      {
        pageScale = value;

        // The edit box zoom follows the page scale; the base position and size are then recomputed
        // for the new scale.
        rtb.ZoomFactor = value;

        UpdateLocation(0f, 0f);
        UpdateSize();

        rtbBitmapValid = false;
      }
    }

    #endregion PageScale

    #region RTB text properties

    protected void PreFontActions()
    {
    }

    protected void PostFontActions()
    {
    }

    /// <summary>
    /// Must be paired with FinishFontChange, which receives the returned previous CanBeSelected.
    /// Selectability is forced on so the CanBeSelected setter clears the gray state during the
    /// change. When nothing is selected and no edit is running, the whole text is selected so a
    /// formatting change applies to all of it.
    /// </summary>
    protected bool PrepareFontChange()
    {
      var result = CanBeSelected;
      CanBeSelected = true;
      isSizeFixed = false;
      HideHandles();

      if ((rtb != null) && !rtb.IsDisposed && (rtb.SelectionLength == 0) && !IsEditing)
      {
        rtb.SelectAll();
      }

      return result;
    }

    /// <summary>
    /// Puts selectability back to false only when it was false before PrepareFontChange, e.g. a
    /// grayed template copy. Handles return only for a selected object that is not being edited.
    /// </summary>
    protected void FinishFontChange(bool b)
    {
      if (!b)
      {
        CanBeSelected = false;
      }

      if (IsSelected && !rtb.Enabled)
      {
        ShowHandles();
      }

      rtbBitmapValid = false;
      InvalidateEx();
    }

    /// <summary>
    /// The font of the selection, or the box font when the selection holds more than one font.
    /// </summary>
    private Font SelectionFontOrDefault()
    {
      return rtb.SelectionFont ?? rtb.Font;
    }

    public string FontFamily
    {
      get
      {
        return SelectionFontOrDefault().Name;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          // Any exception while building the font is swallowed, so the selection keeps its old
          // font; FinishFontChange still runs and repaints.
          try
          {
            rtb.SelectionFont = new Font(value, SelectionFontOrDefault().Size, SelectionFontOrDefault().Style);
          }
          catch
          {
          }

          FinishFontChange(b);
        }
      }
    }

    public float FontSize
    {
      get
      {
        return SelectionFontOrDefault().Size;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          rtb.SelectionFont = new Font(SelectionFontOrDefault().FontFamily, value, SelectionFontOrDefault().Style);
          FinishFontChange(b);
        }
      }
    }

    public Color FontColor
    {
      get
      {
        return rtb.SelectionColor;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          rtb.SelectionColor = value;
          FinishFontChange(b);
        }
      }
    }

    public Color FontBackgroundColor
    {
      get
      {
        return rtb.SelectionBackColor;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          rtb.SelectionBackColor = value;
          FinishFontChange(b);
        }
      }
    }

    public bool Bold
    {
      get
      {
        return SelectionFontOrDefault().Bold;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          // Builds the new font from the current selection font with only the Bold bit changed.
          // For example, Bold|Italic with false gives Italic.
          if (value)
          {
            rtb.SelectionFont = new Font(SelectionFontOrDefault(), SelectionFontOrDefault().Style | FontStyle.Bold);
          }
          else
          {
            rtb.SelectionFont = new Font(SelectionFontOrDefault(), SelectionFontOrDefault().Style & ~FontStyle.Bold);
          }

          FinishFontChange(b);
        }
      }
    }

    public bool Italic
    {
      get
      {
        return SelectionFontOrDefault().Italic;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          if (value)
          {
            rtb.SelectionFont = new Font(SelectionFontOrDefault(), SelectionFontOrDefault().Style | FontStyle.Italic);
          }
          else
          {
            rtb.SelectionFont = new Font(SelectionFontOrDefault(), SelectionFontOrDefault().Style & ~FontStyle.Italic);
          }

          FinishFontChange(b);
        }
      }
    }

    public bool Underline
    {
      get
      {
        return SelectionFontOrDefault().Underline;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          if (value)
          {
            rtb.SelectionFont = new Font(SelectionFontOrDefault(), SelectionFontOrDefault().Style | FontStyle.Underline);
          }
          else
          {
            rtb.SelectionFont = new Font(SelectionFontOrDefault(), SelectionFontOrDefault().Style & ~FontStyle.Underline);
          }

          FinishFontChange(b);
        }
      }
    }

    public bool Strikeout
    {
      get
      {
        return SelectionFontOrDefault().Strikeout;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          if (value)
          {
            rtb.SelectionFont = new Font(SelectionFontOrDefault(), SelectionFontOrDefault().Style | FontStyle.Strikeout);
          }
          else
          {
            rtb.SelectionFont = new Font(SelectionFontOrDefault(), SelectionFontOrDefault().Style & ~FontStyle.Strikeout);
          }

          FinishFontChange(b);
        }
      }
    }

    public int CharOffset
    {
      get
      {
        return rtb.SelectionCharOffset;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          rtb.SelectionCharOffset = value;
          FinishFontChange(b);
        }
      }
    }

    public int Indent
    {
      get
      {
        return rtb.SelectionIndent;
      }
      set
      {
        if ((rtb != null) && !rtb.IsDisposed)
        {
          var b = PrepareFontChange();
          rtb.SelectionIndent = value;
          FinishFontChange(b);
        }
      }
    }

    #endregion RTB text properties

    #region SetFont

    /// <summary>
    /// Applies font, both colours and baseline offset inside one Prepare/Finish pair, so there is a
    /// single repaint.
    /// </summary>
    public void SetFont(Font font, Color foregroundColor, Color backgroundColor, int selectionCharOffset)
    {
      if ((rtb != null) && !rtb.IsDisposed)
      {
        var b = PrepareFontChange();
        rtb.SelectionFont = font;
        rtb.SelectionColor = foregroundColor;
        rtb.SelectionBackColor = backgroundColor;
        rtb.SelectionCharOffset = selectionCharOffset;
        FinishFontChange(b);
      }
    }

    #endregion

    protected System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();

    #region Active

    public bool Active
    {
      set
      {
        // Showing the box gives it a Gainsboro background, unless this object is a drag-drop copy;
        // hiding it sets white.
        if (rtb.Visible != value)
        {
          rtb.Visible = value;
          rtb.BackColor = value && !IsDragDropCopy ? Color.Gainsboro : Color.White;
          rtbBitmapValid = false;
          Invalidate();
        }
      }
    }

    #endregion Active

    #region IsEditing

    public bool IsEditing
    {
      get
      {
        // Editing is identified by the edit box being enabled; SetEnabled and StartEdit switch it.
        return rtb.Enabled;
      }
    }

    #endregion IsEditing

    #region SelectionStart

    public int SelectionStart
    {
      get
      {
        if (!IsEditing)
        {
          return -1;
        }
        return rtb.SelectionStart;
      }
    }

    #endregion SelectionStart

    #region SelectedText

    public string SelectedText
    {
      get
      {
        if (!IsEditing)
        {
          return string.Empty;
        }

        return rtb.SelectedText;
      }
      // Writing outside an edit does nothing. The selection saved by rtb_LostFocus is restored
      // before the replacement, so text from another window lands where the user last selected.
      // The backup then records the caret after the inserted text.
      set
      {
        if (!IsEditing)
        {
          return;
        }

        rtb.SelectionStart = backupSelectionStart;
        rtb.SelectionLength = backupSelectionLength;
        rtb.SelectedText = value;
        backupSelectionStart = rtb.SelectionStart;
        backupSelectionLength = rtb.SelectionLength;
      }
    }

    #endregion SelectedText

    #region IsSelected

    public override bool IsSelected
    {
      get
      {
        return isSelected;
      }
      set
      {
        base.IsSelected = value;
      }
    }

    #endregion

    #region CanBeSelected

    public override bool CanBeSelected
    {
      get
      {
        return base.CanBeSelected;
      }
      set
      {
        // A change grays the text when the object becomes unselectable, and ungrays it when it
        // becomes selectable again.
        if (base.CanBeSelected != value)
        {
          base.CanBeSelected = value;

          GrayOutText(!value);
          rtbBitmapValid = false;
          InvalidateEx();
        }
      }
    }

    #endregion

    #region IsGray

    public bool IsGray
    {
      get;
      set;
    }

    #endregion IsGray

    #endregion Properties

    /// <summary>
    /// Filled by SavePosition and read by RestorePosition. Any call that rotates with savePosition
    /// true overwrites it, which is why Fit keeps its own copy.
    /// </summary>
    protected SavedBounds savedBounds;

    protected RichTextBoxFixedBackGroundColor rtb;
    protected Control currentToolTipControl;
    protected Point currentToolTipPosition;

    /// <summary>
    /// Selection saved when the edit box loses focus during an edit; -1 until the first such save.
    /// </summary>
    protected int backupSelectionStart = -1;
    protected int backupSelectionLength = -1;

    /// <summary>
    /// Set before Tab, Shift+Tab or Escape end an edit, so the following LostFocus does not
    /// overwrite the saved selection. The handler resets it each time.
    /// </summary>
    protected bool preventLostFocusEvent;
    /// <summary>
    /// Set by SetTextString so the edit cycle it drives raises no OnStartEdit or OnEndEdit and does
    /// not focus the box.
    /// </summary>
    protected bool preventOnEditEvents;

    protected Bitmap rtbBitmap;
    protected bool rtbBitmapValid;

    /// <summary>
    /// Angle held while the box is edited unrotated. EndEdit and SetTextString put it back through
    /// the Angle setter.
    /// </summary>
    private float savedAngle;

    #region Constructors

    public Text()
    {
      SetProperties(new TextSettings());
    }

    /// <summary>
    /// The alignment is applied after SetProperties has created the edit box, because its setter
    /// only updates the box and the anchor when the box exists.
    /// </summary>
    public Text(TextSettings textSettings, int x, int y, float scale, Stamp stamp)
      : base(textSettings, x, y, scale)
    {
      ParentRectObj = stamp;
      SetProperties(textSettings);
      if (textSettings != null)
      {
        HorizontalAlignment = textSettings.HorizontalAlignment;
      }
    }

    #endregion Constructors

    #region CreateRichTextBox

    /// <summary>
    /// The box has no wrap, no scroll bars and no border, and sits at the margin offset inside the
    /// control. ContentsResized therefore reports the natural text size that drives the control
    /// size.
    /// </summary>
    protected void CreateRichTextBox(TextSettings textSettings)
    {
      rtb = new RichTextBoxFixedBackGroundColor();
      rtb.ZoomFactor = PageScale;

      if (textSettings != null)
      {
        var style = FontStyle.Regular;
        if (textSettings.Bold)
        {
          style |= FontStyle.Bold;
        }
        if (textSettings.Italic)
        {
          style |= FontStyle.Italic;
        }
        if (textSettings.Underline)
        {
          style |= FontStyle.Underline;
        }
        if (textSettings.Strikeout)
        {
          style |= FontStyle.Strikeout;
        }

        rtb.Font = new Font(textSettings.FontFamily, textSettings.FontSize, style);
        rtb.ForeColor = textSettings.FontColor;
      }

      rtb.AllowDrop = true;
      rtb.BorderStyle = BorderStyle.None;
      rtb.EnableAutoDragDrop = true;
      rtb.Margin = new Padding(0);
      rtb.ScrollBars = RichTextBoxScrollBars.None;
      rtb.WordWrap = false;
      rtb.AutoWordSelection = true;
      rtb.ContentsResized += rtb_ContentsResized;
      rtb.KeyDown += rtb_KeyDown;
      rtb.ClientSizeChanged += rtb_ClientSizeChanged;
      rtb.Location = new Point(MARGIN_SIZE, MARGIN_SIZE);
      rtb.LostFocus += rtb_LostFocus;
      rtb.GotFocus += rtb_GotFocus;
      rtb.ReadOnlyChanged += rtb_ReadOnlyChanged;
      rtb.EnabledChanged += rtb_EnabledChanged;
      rtb.SelectionChanged += rtb_SelectionChanged;
      rtb.Disposed += rtb_Disposed;
      Controls.Add(rtb);

      // Reading Handle creates the native windows so their extended style can be changed. rtbPaint
      // is a field initializer, so it already exists here.
      var exStyle = GetWindowLong(rtb.Handle, GWL_EXSTYLE);
      exStyle |= WS_EX_TRANSPARENT;
      SetWindowLong(rtb.Handle, GWL_EXSTYLE, exStyle);

      exStyle = GetWindowLong(rtbPaint.Handle, GWL_EXSTYLE);
      exStyle |= WS_EX_TRANSPARENT;
      SetWindowLong(rtbPaint.Handle, GWL_EXSTYLE, exStyle);
    }

    #endregion CreateRichTextBox

    #region rtb_Disposed

    protected void rtb_Disposed(object sender, EventArgs e)
    {
      HideToolTip();
    }

    #endregion rtb_Disposed

    #region Public methods

    #region SetTextString

    /// <summary>
    /// Replaces the whole text through the edit path while OnStartEdit and OnEndEdit are
    /// suppressed, then hides the box again. The box takes no focus, which would select the text
    /// and make its page the current one.
    /// </summary>
    public void SetTextString(string s)
    {
      preventOnEditEvents = true;
      StartEdit(0, TextString.Length);
      ReplaceBy(s);
      SetEnabled(false);

      // The two ZoomFactor writes leave the zoom as it was but make the box apply it again. This
      // refreshes the content layout before the size is recalculated.
      rtb.ZoomFactor += 0.1f;
      rtb.ZoomFactor -= 0.1f;

      CalculateSize();
      // StartEdit stored the angle in savedAngle and zeroed the field, so this re-applies the
      // rotation to the newly measured size.
      Angle = savedAngle;

      preventOnEditEvents = false;
      rtbBitmapValid = false;
      InvalidateEx();
    }

    #endregion SetTextString

    #endregion Public methods

    protected void rtb_SelectionChanged(object sender, EventArgs e)
    {
      if (OnSelectionChanged != null)
      {
        OnSelectionChanged(this, null);
      }
    }

    #region Private methods

    #region SetProperties

    protected void SetProperties(TextSettings textSettings)
    {
      CreateRichTextBox(textSettings);

      // Setting AllowDrop can throw; the exception is swallowed so the rest of the set-up still
      // runs.
      try
      {
        AllowDrop = true;
      }
      catch
      {
      }

      MouseHover += Text_MouseHover;
      MouseMove += Text_MouseMove;
      MouseLeave += Text_MouseLeave;

      GotFocus += Text_GotFocus;

      DoubleClick += Text_DoubleClick;

      toolTip.ToolTipTitle = Properties.Resources.Text_ToolTip;

      BringToFront();

      DragEnter += Text_DragEnter;
      DragLeave += Text_DragLeave;
      DragOver += Text_DragOver;
      DragDrop += Text_DragDrop;

      Cursor = Cursors.IBeam;
    }

    #endregion SetProperties

    public override void ApplySettings(RectObjSettings settings)
    {
      base.ApplySettings(settings);

      var textSettings = settings as TextSettings;
      if (textSettings == null)
      {
        return;
      }

      FontColor = textSettings.FontColor;
      FontFamily = textSettings.FontFamily;
      FontSize = textSettings.FontSize;
      Bold = textSettings.Bold;
      Italic = textSettings.Italic;
      Underline = textSettings.Underline;
      Strikeout = textSettings.Strikeout;
      TextPositionHorz = textSettings.TextPositionHorz;
      TextPositionVert = textSettings.TextPositionVert;
      HorizontalAlignment = textSettings.HorizontalAlignment;
      Angle = textSettings.Angle;
      // savedAngle mirrors the applied angle, so an edit cycle that restores it keeps this
      // rotation.
      savedAngle = Angle;

      rtbBitmapValid = false;
      InvalidateEx();
    }

    protected DragDropList dragList;

    /// <summary>
    /// The dragged data is decoded once, on the first DragEnter or DragOver, and cached until
    /// DragLeave or DragDrop clears it. A link is allowed only when exactly one Text is dragged and
    /// its Id differs from this object's, which shows the target outline.
    /// </summary>
    protected void DetermineEffect(object sender, DragEventArgs e)
    {
      if (dragList == null)
      {
        dragList = GraphicsUtil.HandleDataObject(e.Data, PageScale, string.Empty);
      }

      if ((dragList.RectObjList.Count == 1) &&
        dragList.RectObjList[0] is Text &&
        (dragList.RectObjList[0].Id != Id))
      {
        ((RectObj)sender).ShowOutline = true;
        e.Effect = DragDropEffects.Link;
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }
    }

    protected void Text_DragEnter(object sender, DragEventArgs e)
    {
      DetermineEffect(sender, e);
    }

    protected void Text_DragOver(object sender, DragEventArgs e)
    {
      DetermineEffect(sender, e);
    }

    protected void Text_DragLeave(object sender, EventArgs e)
    {
      ((RectObj)sender).ShowOutline = false;
      dragList = null;
    }

    /// <summary>
    /// Copies only the plain text of the dragged Text into the target. OnTextAccept is raised
    /// first, with the target as sender. Formatting of the target is kept because TextString
    /// replaces text only.
    /// </summary>
    protected void Text_DragDrop(object sender, DragEventArgs e)
    {
      if ((dragList.RectObjList != null) &&
        (dragList.RectObjList.Count == 1) &&
        dragList.RectObjList[0] is Text &&
        (dragList.RectObjList[0].Id != Id))
      {
        var target = sender as Text;
        if (OnTextAccept != null)
        {
          OnTextAccept(target, null);
        }

        var src = dragList.RectObjList[0] as Text;
        target.TextString = src.TextString;
        target.ShowOutline = false;
        e.Effect = DragDropEffects.Link;
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }
      dragList = null;
    }

    protected void rtb_EnabledChanged(object sender, EventArgs e)
    {
    }

    #region CreateCopy

    public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
    {
      // The copy starts from default settings at the same location with no parent; everything else
      // comes from CopyProperties and CopyChildren.
      var text = new Text(new TextSettings(), Location.X, Location.Y, PageScale, null);
      CopyProperties(text, newId, rectObjCopy, canBeSelected);
      CopyChildren(text, newId, rectObjCopy, canBeSelected);

      // Force Text_SizeChanged
      text.PageScale += 0.1f;
      text.PageScale -= 0.1f;

      return text;
    }

    #endregion

    #region CopyProperties

    protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
    {
      var text = ro as Text;

      if (text != null)
      {
        // Without keepMainProperties the full RTF, text and formatting, is copied. With it, only
        // the formatting of this object's selection is applied through the setters, so the target
        // keeps its own text.
        if (!keepMainProperties)
        {
          text.rtb.Rtf = rtb.Rtf;
        }
        else
        {
          text.FontFamily = FontFamily;
          text.FontSize = FontSize;
          text.FontColor = FontColor;
          text.Bold = Bold;
          text.Italic = Italic;
          text.Underline = Underline;
          text.Strikeout = Strikeout;
          text.CharOffset = CharOffset;
          text.Indent = Indent;
        }
        text.rtb.Enabled = rtb.Enabled;
        text.rtb.Visible = rtb.Visible;
        text.rtb.ZoomFactor = rtb.ZoomFactor;
        text.rtb.ClientSize = rtb.ClientSize;
        text.isSizeFixed = isSizeFixed;
        text.HorizontalAlignment = HorizontalAlignment;
        text.TextPositionHorz = TextPositionHorz;
        text.TextPositionVert = TextPositionVert;
        text.Angle = Angle;
      }

      base.CopyProperties(ro, newId, rectObjCopy, canBeSelected);

      if (text != null)
      {
        // Template copies and unselectable copies are drawn gray.
        if ((rectObjCopy == RectObjCopyEnum.cpTemplate) || !canBeSelected)
        {
          text.GrayOutText(true);
        }

        text.BringToFront();
      }

      text.HideHandles();
    }

    #endregion

    #region AssignProperties

    public override void AssignProperties(RectObj ro, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false, bool copyChildren = false)
    {
      base.AssignProperties(ro, rectObjCopy, canBeSelected, keepMainProperties, copyChildren);

      // Force PageScaleChanged
      ro.PageScale += 0.1f;
      ro.PageScale -= 0.1f;
    }

    #endregion

    #region GrayOutText

    public void GrayOutText(bool isGray)
    {
      if ((rtb != null) && !rtb.IsDisposed)
      {
        // Only sets the flag and invalidates the cached bitmap; RtbToGraphics reads IsGray when it
        // paints.
        IsGray = isGray;
        rtbBitmapValid = false;
      }
    }

    #endregion GrayOutText

    #region SetEnabled

    /// <summary>
    /// Visibility and enabled state move together, so IsEditing follows the value passed.
    /// </summary>
    public void SetEnabled(bool enabled)
    {
      rtb.Visible = enabled;
      rtb.Enabled = enabled;
    }

    #endregion SetEnabled

    #region DrawFinished

    public override void DrawFinished(RectObj roCopy)
    {
      base.DrawFinished(roCopy);

      // roCopy must be a Text. The size is fixed, and this box takes the client size of the drawn
      // copy.
      var text = roCopy as Text;
      IsSizeFixed = true;
      rtb.ClientSize = text.rtb.ClientSize;
    }

    #endregion DrawFinished

    #region DragFinished

    public override void DragFinished(DragEventArgs e)
    {
      base.DragFinished(e);
      GrayOutText(false);
      InvalidateEx();
    }

    #endregion DragFinished

    #region Text_DoubleClick

    protected void Text_DoubleClick(object sender, EventArgs e)
    {
      preventMouseUpEvent = true;
      // The default selectionStart of -1 puts the caret at the character under the mouse.
      StartEdit();
    }

    #endregion Text_DoubleClick

    #region rtb_ReadOnlyChanged

    protected void rtb_ReadOnlyChanged(object sender, EventArgs e)
    {
      rtb.Cursor = (rtb.Enabled) ? Cursors.IBeam : Cursors.Arrow;
    }

    #endregion rtb_ReadOnlyChanged

    #region rtb_GotFocus

    protected void rtb_GotFocus(object sender, EventArgs e)
    {
      // Focusing the box selects the object, but handles stay hidden while the box is in use.
      IsSelected = true;
      HideHandles();
    }

    #endregion rtb_GotFocus

    #region StartEdit

    private static Mutex mut = new Mutex();

    public void StartEdit(int selectionStart = -1, int selectionLength = 0)
    {
      HideHandles();
      Invalidate();

      if ((OnStartEdit != null) && !preventOnEditEvents)
      {
        OnStartEdit(this, null);
      }

      // Writing the field instead of Angle skips Rotate, so the box is edited unrotated.
      // savedAngle keeps the real angle for EndEdit.
      savedAngle = Angle;
      angle = 0;

      rtb.ZoomFactor += 0.1f;
      rtb.ZoomFactor -= 0.1f;

      rtb.Visible = true;
      rtb.BringToFront();

      // Clearing IsSizeFixed resizes the control to the box plus margins. Restoring the saved edge
      // keeps the anchored side in place during that resize.
      SavePosition();
      IsSizeFixed = false;
      RestorePosition();

      preventMouseUpEvent = true;
      rtb.Enabled = true;

      // With -1 the mouse position is mapped to a character index for the caret; otherwise the
      // given range is selected.
      if (selectionStart == -1)
      {
        rtb.SelectionStart = rtb.GetCharIndexFromPosition(rtb.PointToClient(MousePosition));
      }
      else
      {
        rtb.SelectionStart = selectionStart;
        rtb.SelectionLength = selectionLength;
      }

      if (!preventOnEditEvents)
      {
        rtb.Focus();
      }
    }

    #endregion StartEdit

    #region ReplaceBy

    /// <summary>
    /// Replaces the current selection and reselects the inserted text. For example, start 3 with
    /// "abc" selects characters 3 to 5. Null or empty input, or a box that is not enabled, changes
    /// nothing.
    /// </summary>
    public void ReplaceBy(string s)
    {
      if (rtb.Enabled && !string.IsNullOrEmpty(s))
      {
        var start = rtb.SelectionStart;
        rtb.SelectedText = s;
        rtb.SelectionStart = start;
        rtb.SelectionLength = s.Length;
      }
    }

    #endregion ReplaceBy

    #region EndEdit

    public void EndEdit(Keys keyData)
    {
      // Empty text removes the object: it is deselected, taken from its parent and, after
      // OnEndEdit has been raised, disposed.
      if (rtb.Text.Length == 0)
      {
        rtb.Enabled = false;
        IsSelected = false;
        if (ParentRectObj != null)
        {
          ParentRectObj.RemoveRectObj(this);
        }
      }
      else
      {
        rtb.Enabled = false;
        rtb.SelectionStart = 0;
        rtb.SelectionLength = 0;

        // CalculateSize runs while the angle field is still 0 from StartEdit, so the size it
        // records is the unrotated one. Angle then rotates from it.
        CalculateSize();
        Angle = savedAngle;

        ShowHandles();
        SetAspectRatio();
        rtb.BackColor = Color.FromArgb(255, 255, 255, 255);
        rtbBitmapValid = false;

        rtb.Visible = false;
        InvalidateEx();
      }

      if ((OnEndEdit != null) && !preventOnEditEvents)
      {
        var kea = new KeyEventArgs(keyData);
        OnEndEdit(this, kea);
      }

      if (rtb.Text.Length == 0)
      {
        Dispose();
      }
    }

    #endregion EndEdit

    #region Rotate

    /// <summary>
    /// Rotates the unrotated rectangle from GetCoordsMMOnAngle0 by the given angle and takes the
    /// result as the control's millimetre bounds. The parameter shadows the angle field. With
    /// savePosition the anchored edge from TextPosition is kept.
    /// </summary>
    protected void Rotate(float angle, bool savePosition)
    {
      var r = GraphicsUtil.RotateRectangle(GetCoordsMMOnAngle0(DPI, PageScale, Location), angle);
      if (savePosition)
      {
        SavePosition();
      }

      LeftMM = r.X;
      TopMM = r.Y;
      WidthMM = r.Width;
      HeightMM = r.Height;

      if (savePosition)
      {
        RestorePosition();
      }
    }

    #endregion Rotate

    #region CalculateSize

    protected void CalculateSize()
    {
      // Records the current millimetre size as the unrotated size for later rotations, then
      // applies the current angle to it.
      sizeMMOnAngle0 = new SizeF(WidthMM, HeightMM);
      Rotate(Angle, true);
    }

    #endregion CalculateSize

    #region HasItalic

    /// <summary>
    /// Walks the lines, selecting the character at the running sum of line lengths minus one, and
    /// returns true at the first italic one. The selection is cleared before either return.
    /// </summary>
    protected bool HasItalic(RichTextBox rtbTemp)
    {
      var i = 0;
      foreach (var line in rtbTemp.Lines)
      {
        i += line.Length;
        if (line.Length > 0)
        {
          rtbTemp.Select(i - 1, 1);
          if (rtbTemp.SelectionFont.Italic)
          {
            rtbTemp.Select(0, 0);
            return true;
          }
        }
      }

      rtbTemp.Select(0, 0);
      return false;
    }

    #endregion HasItalic

    #region rtb_LostFocus

    protected void rtb_LostFocus(object sender, EventArgs e)
    {
      // The selection is saved only during an edit, and not when a key handler set the prevent
      // flag.
      if (rtb.Enabled && !preventLostFocusEvent)
      {
        backupSelectionStart = rtb.SelectionStart;
        backupSelectionLength = rtb.SelectionLength;
      }
      preventLostFocusEvent = false;
    }

    #endregion rtb_LostFocus

    #region Text_MouseHover

    protected void Text_MouseHover(object sender, EventArgs e)
    {
    }

    #endregion Text_MouseHover

    #region Text_MouseMove

    protected void Text_MouseMove(object sender, MouseEventArgs e)
    {
      if (IsDisposed)
      {
        return;
      }

      // A disabled child under the mouse, such as the edit box outside editing, arms a 500 ms
      // timer. This happens only when no tooltip is pending. Moving off every child cancels it.
      var childAtPoint = GetChildAtPoint(e.Location);

      if (childAtPoint != null)
      {
        if (!childAtPoint.Enabled &&
          (currentToolTipControl == null))
        {
          t.Interval = 500;
          t.Tick += t_Tick;
          t.Enabled = true;

          currentToolTipPosition = new Point(e.X, e.Y);
          currentToolTipControl = childAtPoint;
        }
      }
      else
      {
        HideToolTip();
      }
    }

    #endregion Text_MouseMove

    #region t_Tick

    protected void t_Tick(object sender, EventArgs e)
    {
      if (!IsDisposed)
      {
        // Shows the tooltip 10 pixels below the stored mouse point for 6000 ms, then stops the
        // timer so it fires only once.
        toolTip.Show(toolTipText, rtb, currentToolTipPosition.X, currentToolTipPosition.Y + 10, 6000);
        (sender as System.Windows.Forms.Timer).Enabled = false;
      }
    }

    #endregion t_Tick

    #region Text_MouseLeave

    protected void Text_MouseLeave(object sender, EventArgs e)
    {
      HideToolTip();
    }

    #endregion Text_MouseLeave

    #region HideToolTip

    protected void HideToolTip()
    {
      t.Enabled = false;
      if (currentToolTipControl != null)
      {
        toolTip.Hide(currentToolTipControl);
        currentToolTipControl = null;
      }
    }

    #endregion HideToolTip

    #region Text_GotFocus

    /// <summary>
    /// Focus on the control is passed on to the edit box.
    /// </summary>
    protected void Text_GotFocus(object sender, EventArgs e)
    {
      rtb.Focus();
    }

    #endregion Text_GotFocus

    #region InitSize

    protected void InitSize()
    {
      // For example, a 100 x 20 box with a margin of M gives a control of 100+2M by 20+2M.
      Size = new Size(
        rtb.Width + 2 * MARGIN_SIZE,
        rtb.Height + 2 * MARGIN_SIZE);
    }

    #endregion InitSize

    #region rtb_ClientSizeChanged

    protected void rtb_ClientSizeChanged(object sender, EventArgs e)
    {
      // The control follows the box size only while the size is not fixed.
      if (!IsSizeFixed)
      {
        InitSize();
      }
    }

    #endregion rtb_ClientSizeChanged

    #region ProcessCmdKey

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Tab and Shift+Tab end the edit and are consumed, so they neither move focus nor insert a
      // tab.
      if (keyData == Keys.Tab)
      {
        preventLostFocusEvent = true;
        EndEdit(keyData);
        return true;
      }
      else if (keyData == (Keys.Shift | Keys.Tab))
      {
        preventLostFocusEvent = true;
        EndEdit(keyData);
        return true;
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }

    #endregion ProcessCmdKey

    #region rtb_KeyDown

    protected void rtb_KeyDown(object sender, KeyEventArgs e)
    {
      // The key value is compared with the constant's numeric value 0x20, the key code of Space.
      // That key press is swallowed and char 160, a no-break space, is inserted instead.
      if (e.KeyValue == WS_EX_TRANSPARENT)
      {
        e.SuppressKeyPress = true;
        ((RichTextBox)sender).SelectedText = ((char)160).ToString();
        return;
      }

      if (e.KeyData == Keys.Escape)
      {
        preventLostFocusEvent = true;
        EndEdit(Keys.Escape);
        return;
      }
      else if ((e.KeyCode == Keys.Left) ||
        (e.KeyCode == Keys.Right) ||
        (e.KeyCode == Keys.Up) ||
        (e.KeyCode == Keys.Down) ||
        (e.KeyCode == Keys.Home) ||
        (e.KeyCode == Keys.End))
      {
        return;
      }

      InvalidateEx();
    }

    #endregion rtb_KeyDown

    protected void SavePosition()
    {
      savedBounds = new SavedBounds
      {
        Top = TopMM,
        CenterVert = CenterVertMM,
        Bottom = BottomMM,
        Left = LeftMM,
        CenterHorz = CenterHorzMM,
        Right = RightMM
      };
    }

    protected void RestorePosition()
    {
      // Re-applies one horizontal and one vertical saved coordinate, chosen by the anchors. pvTop
      // keeps the saved bottom edge and pvBottom the saved top edge. For example, with pvBottom, a
      // top of 20 and height changing from 10 to 14, the top stays 20 and the bottom moves to 34.
      switch (TextPositionHorz)
      {
        case TextPositionHorzEnum.phLeft:
          LeftMM = savedBounds.Left;
          break;
        case TextPositionHorzEnum.phCenter:
          CenterHorzMM = savedBounds.CenterHorz;
          break;
        case TextPositionHorzEnum.phRight:
          RightMM = savedBounds.Right;
          break;
      }
      switch (TextPositionVert)
      {
        case TextPositionVertEnum.pvTop:
          BottomMM = savedBounds.Bottom;
          break;
        case TextPositionVertEnum.pvCenter:
          CenterVertMM = savedBounds.CenterVert;
          break;
        case TextPositionVertEnum.pvBottom:
          TopMM = savedBounds.Top;
          break;
      }
    }

    /// <summary>
    /// Most recent content size reported for the box; Fit uses it to shrink the box back to its
    /// text.
    /// </summary>
    private Size latestRtbSize;

    protected virtual void rtb_ContentsResized(object sender, ContentsResizedEventArgs e)
    {
      // Uses the sending box, which shadows the field.
      var rtb = (RichTextBox)sender;

      // Right-aligned text is measured in a temporary left-aligned copy at the page scale. The
      // size is then taken from rtbTempNewRectangle, which that copy's ContentsResized handler
      // stores.
      if (HorizontalAlignment == HorizontalAlignment.Right)
      {
        var rtbTemp = new RichTextBoxFixedBackGroundColor
        {
          ZoomFactor = 1,
          BorderStyle = BorderStyle.None,
          Margin = new Padding(0),
          ScrollBars = RichTextBoxScrollBars.None,
          WordWrap = false
        };
        rtbTemp.ContentsResized += rtbTemp_ContentsResized;

        rtbTemp.Rtf = rtb.Rtf;
        rtbTemp.SelectAll();
        rtbTemp.SelectionAlignment = HorizontalAlignment.Left;
        rtbTemp.ZoomFactor = pageScale;

        latestRtbSize = new Size((int)(rtbTempNewRectangle.Width * 1.0f), rtbTempNewRectangle.Height);
        rtbTemp.Dispose();
      }
      else
      {
        latestRtbSize = new Size((int)(e.NewRectangle.Width * 1.0f), e.NewRectangle.Height);
      }

      // Setting the client size raises ClientSizeChanged, which resizes the control; SavePosition
      // and RestorePosition keep the anchored edge. During an edit CalculateSize is left to
      // EndEdit.
      if (!IsSizeFixed)
      {
        SavePosition();
        rtb.ClientSize = latestRtbSize;
        RestorePosition();

        if (!IsEditing)
        {
          CalculateSize();
        }
      }
    }

    private Rectangle rtbTempNewRectangle;
    protected virtual void rtbTemp_ContentsResized(object sender, ContentsResizedEventArgs e)
    {
      rtbTempNewRectangle = e.NewRectangle;
    }

    public override Region GetGapRegion(float dpi, float scale, Point offset)
    {
      var result = new GraphicsPath();
      // The gap region follows the outline only when HideBorderOnOverlap is set; otherwise an
      // empty region is returned.
      if (HideBorderOnOverlap)
      {
        var drawingPoints = new List<PointF>();
        result.AddPath(
          GetGapOutline(
            dpi, scale, offset,
            ref drawingPoints,
            borderOverlapMargin),
            false);
        return new Region(result);
      }

      var region = new Region();
      region.MakeEmpty();
      return region;
    }

    #region DrawOutline

    public override void DrawOutline(Graphics g)
    {
      if (ShowOutline)
      {
        var p = new Pen(Color.Blue);
        // The rectangle grows by one pixel to the left and top, so the line is drawn just outside
        // the client area.
        var rectangle = ActiveClientRectangle;
        rectangle.X -= 1;
        rectangle.Y -= 1;
        rectangle.Width += 1;
        rectangle.Height += 1;
        g.DrawRectangle(p, rectangle);
      }
    }

    #endregion DrawOutline

    protected override void OnPaint(PaintEventArgs pe)
    {
      // The drawing gap is excluded from the clip before painting.
      pe.Graphics.SetClip(DrawingGap, CombineMode.Exclude);
      DoPaint(pe.Graphics, DPI, pageScale, Location);

      if (IsDragDropCopy)
      {
        var p = new Pen(DRAG_DROP_COLOR);
        var rectangle = ActiveClientRectangle;
        rectangle.X -= 1;
        rectangle.Y -= 1;
        rectangle.Width += 1;
        rectangle.Height += 1;
        pe.Graphics.DrawRectangle(p, rectangle);
      }
    }

    #region DoPaint

    protected override void DoPaint(Graphics g, float dpi, float scale, Point offset)
    {
      // While editing, the live box shows the text itself, so nothing is drawn here.
      if (!IsEditing)
      {
        RtbToGraphics(g, dpi, scale, offset, false);
      }
    }

    #endregion DoPaint

    #region Print

    public override void Print(Graphics g, float dpi, float scale, Point offset, Point hardMargin)
    {
      if (!PrintOnPrinter)
      {
        return;
      }

      SetPrintClip(g, offset);
      RtbToGraphics(g, dpi, scale, offset, true);
    }

    #endregion Print

    /// <summary>
    /// Unrotated size in millimetres; SizeF.Empty means not yet set, and GetCoordsMMOnAngle0 then
    /// takes the current size.
    /// </summary>
    private SizeF sizeMMOnAngle0 = SizeF.Empty;

    #region GetCoordsMMOnAngle0

    protected RectangleF GetCoordsMMOnAngle0(float dpi, float scale, Point offset)
    {
      if (sizeMMOnAngle0 == SizeF.Empty)
      {
        sizeMMOnAngle0 = new SizeF(WidthMM, HeightMM);
      }

      // Centres the unrotated size on the current centre. For example, centre (50, 30) and size 40
      // x 10 give left 30 and top 25.
      var left = CenterHorzMM - sizeMMOnAngle0.Width / 2;
      var top = CenterVertMM - sizeMMOnAngle0.Height / 2;
      return new RectangleF(left, top, sizeMMOnAngle0.Width, sizeMMOnAngle0.Height);
    }

    protected RectangleF GetCoordsPixelsOnAngle0(float dpi, float scale, Point offset)
    {
      var r = GetCoordsMMOnAngle0(dpi, scale, offset);

      // Millimetres are converted with the given dpi and scale, and the offset is subtracted from
      // the position only.
      var left = Util.MMToPixelF(r.Left, dpi, scale) - offset.X;
      var top = Util.MMToPixelF(r.Top, dpi, scale) - offset.Y;
      var width = Util.MMToPixelF(r.Width, dpi, scale);
      var height = Util.MMToPixelF(r.Height, dpi, scale);
      return new RectangleF((float)left, (float)top, (float)width, (float)height);
    }

    #endregion GetCoordsMMOnAngle0

    #region RtbToGraphics

    /// <summary>
    /// Off-screen copy of the edit box used only for drawing, so rendering never touches the
    /// selection or colours of the real box.
    /// </summary>
    private RichTextBoxFixedBackGroundColor rtbPaint = new RichTextBoxFixedBackGroundColor { BorderStyle = BorderStyle.None, ScrollBars = RichTextBoxScrollBars.None };

    protected void RtbToGraphics(Graphics g, float dpi, float scale, Point offset, bool onPrinter)
    {
      // The text is drawn in two passes onto the same target rectangle. The first uses a copy with
      // all text white. The second uses the real colours, or DRAG_DROP_COLOR when grayed on
      // screen. Both copies get font sizes scaled to the page scale.
      var r = GetCoordsPixelsOnAngle0(dpi, scale, offset);

      rtbPaint.Rtf = rtb.Rtf;
      rtbPaint.Size = rtb.Size;
      rtbPaint.SelectAll();
      rtbPaint.SelectionColor = Color.White;
      rtbPaint.Select(0, 0);
      ScaleRtb(rtbPaint);
      GraphicsUtil.RtbToBitmap2(g,
        rtbPaint, dpi, r, TextPositionHorz,
        Angle, onPrinter);

      rtbPaint.Rtf = rtb.Rtf;
      rtbPaint.Size = rtb.Size;
      if (IsGray && !onPrinter)
      {
        rtbPaint.SelectAll();
        rtbPaint.SelectionColor = DRAG_DROP_COLOR;
        rtbPaint.Select(0, 0);
      }
      ScaleRtb(rtbPaint);
      GraphicsUtil.RtbToBitmap2(g,
        rtbPaint, dpi, r, TextPositionHorz,
        Angle, onPrinter);
    }

    #endregion RtbToGraphics

    #region ScaleRtb

    /// <summary>
    /// Font sizes move from the zoom into the RTF itself: zoom is reset to 1 and each \fs value is
    /// multiplied by the scale and truncated. RTF sizes are in half-points, so \fs21 at scale 1.5
    /// becomes \fs31. The RTF is read from rtbPaint.
    /// </summary>
    protected void ScaleRtb(RichTextBox rtb, float scale)
    {
      rtb.ZoomFactor = 1;
      rtb.Rtf = Regex.Replace(rtbPaint.Rtf,
        @"\\fs([0-9]+)\b",
        delegate(Match m)
        {
          return string.Format(@"\fs{0}", (int)(int.Parse(m.Groups[1].Value) * scale));
        }
      );
    }

    protected void ScaleRtb(RichTextBox rtb)
    {
      ScaleRtb(rtb, pageScale);
    }

    #endregion ScaleRtb

    #region Deselect

    protected override void Deselect()
    {
      // An edit in progress is ended before the base deselects.
      if (rtb.Enabled)
      {
        EndEdit(Keys.None);
      }
      base.Deselect();
    }

    #endregion Deselect

    #region ResizeRectObj

    public override void ResizeRectObj(float offsetXMM, float offsetYMM)
    {
      // A manual resize fixes the size, so later content changes no longer resize the control.
      isSizeFixed = true;
      SavePosition();
      var r = DoResizeRectObj(offsetXMM, offsetYMM);
      WidthMM = r.Width;
      HeightMM = r.Height;
      // Only an unrotated box takes the new size in pixels; a rotated object keeps its box size.
      if (Angle == 0)
      {
        rtb.ClientSize = new Size(
        Util.MMToPixel(WidthMM, DPI, PageScale),
        Util.MMToPixel(HeightMM, DPI, PageScale));
      }
      RestorePosition();
    }

    #endregion ResizeRectObj

    #region Fit

    public override void Fit()
    {
      SavePosition();
      // CalculateSize rotates with savePosition true and overwrites savedBounds. The copy taken
      // here is put back so the restore uses the bounds from before the fit.
      var saved = savedBounds;

      HideHandles();
      IsSizeFixed = false;
      rtb.ClientSize = latestRtbSize;
      InitSize();
      CalculateSize();
      savedBounds = saved;
      RestorePosition();
      if (IsSelected)
      {
        ShowHandles();
      }
    }

    #endregion Fit

    #region Rotate

    public override void Rotate(RotateFlipType rotateFlipType)
    {
      float angle;
      switch (rotateFlipType)
      {
        case RotateFlipType.Rotate90FlipNone:
          angle = 90;
          break;
        case RotateFlipType.Rotate180FlipNone:
          angle = 180;
          break;
        case RotateFlipType.Rotate270FlipNone:
          angle = 270;
          break;
        default:
          angle = 0;
          break;
      }

      // The Angle setter normalises the sum; for example 90 plus 270 gives 0. Flip types map to 0
      // and do not rotate.
      Angle += angle;

      InvalidateEx();
    }

    #endregion Rotate

    #region FindNext

    /// <summary>
    /// Returns the index of the next match, or -1. While editing, a replace acts on the selection when
    /// it is the search text (the match Find next highlighted); else a forward search starts after the
    /// current selection (clamped to the text length) and a backward search starts at the selection
    /// start. Otherwise the whole text is searched.
    /// </summary>
    public int FindNext(FindEventArgs e)
    {
      var dir = e.CaseSensitive
        ? StringComparison.InvariantCulture
        : StringComparison.InvariantCultureIgnoreCase;

      if (IsEditing && e.FindAction == FindActionEnum.Replace && string.Equals(rtb.SelectedText, e.SearchString, dir))
        return rtb.SelectionStart;

      if ((e.FindDirection == FindDirectionEnum.All) ||
        (e.FindDirection == FindDirectionEnum.Forwards))
      {
        // The comparison named dir selects case handling, not direction; All searches forwards.
        // For example, while editing with selection start 5 and length 3, the search starts at
        // index 8.
        return IsEditing
          ? TextString.IndexOf(e.SearchString,
            Math.Min(rtb.SelectionStart + rtb.SelectionLength, TextString.Length), dir)
          : TextString.IndexOf(e.SearchString, dir);
      }

      return IsEditing
        ? TextString.LastIndexOf(e.SearchString, rtb.SelectionStart, dir)
        : TextString.LastIndexOf(e.SearchString, dir);
    }

    #endregion FindNext

    #region Mirror

    public override void Mirror(float pageWidthMM)
    {
      base.Mirror(pageWidthMM);
      // Mirroring swaps left and right alignment; centred text is unchanged.
      if (HorizontalAlignment == HorizontalAlignment.Right)
      {
        HorizontalAlignment = HorizontalAlignment.Left;
      }
      else if (HorizontalAlignment == HorizontalAlignment.Left)
      {
        HorizontalAlignment = HorizontalAlignment.Right;
      }
    }

    #endregion Mirror

    #region ShowHandles

    protected override void ShowHandles()
    {
      if (!IsEditing)
      {
        base.ShowHandles();
      }
    }

    #endregion ShowHandles

    #region Serialisation

    #region ReadXml

    public override void ReadXml(XmlReader reader)
    {
      // The element must carry the full type name; otherwise nothing is read.
      if (reader.MoveToContent() != XmlNodeType.Element ||
        reader.LocalName != GetType().ToString())
      {
        return;
      }

      // Attributes are read before base.ReadXml moves the reader on. Enum.Parse throws when an
      // alignment or position attribute is missing. IsSizeFixed is true only for the exact string
      // "true".
      IsSizeFixed = (reader["IsSizeFixed"] == "true");
      HorizontalAlignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), reader["HorizontalAlignment"]);
      TextPositionHorz = (TextPositionHorzEnum)Enum.Parse(typeof(TextPositionHorzEnum), reader["TextPositionHorz"]);
      TextPositionVert = (TextPositionVertEnum)Enum.Parse(typeof(TextPositionVertEnum), reader["TextPositionVert"]);
      var angle = Util.TryParseFloat(reader, "Angle", 0, enUS);

      base.ReadXml(reader);

      // Size and position read by the base are saved and re-applied after the RTF. Assigning the
      // RTF can resize the control through rtb_ContentsResized.
      var size = new SizeF(widthMM, heightMM);
      var location = new PointF(leftMM, topMM);

      rtb.Rtf = reader.ReadElementString("Rtf");
      rtb.ZoomFactor = pageScale;
      WidthMM = size.Width;
      HeightMM = size.Height;
      LeftMM = location.X;
      TopMM = location.Y;

      SetEnabled(false);

      // The angle is applied last, after the unrotated bounds are in place.
      Angle = angle;
      rtb.ZoomFactor += 0.1f;
      rtb.ZoomFactor -= 0.1f;
    }

    #endregion ReadXml

    #region WriteXml

    public override void WriteXml(XmlWriter writer)
    {
      // Selectability is forced on while writing and restored afterwards. Its setter ungrays the
      // text and repaints on each change.
      var canBeSelectedBackup = CanBeSelected;
      CanBeSelected = true;

      writer.WriteStartElement(GetType().ToString());
      // Attribute names match those ReadXml expects; the angle uses the enUS format so it parses
      // back the same way.
      writer.WriteAttributeString("IsSizeFixed", (IsSizeFixed ? "true" : "false"));
      writer.WriteAttributeString("TextPositionHorz",
        Enum.GetName(typeof(TextPositionHorzEnum), TextPositionHorz));
      writer.WriteAttributeString("TextPositionVert",
        Enum.GetName(typeof(TextPositionVertEnum), TextPositionVert));
      writer.WriteAttributeString("HorizontalAlignment",
        Enum.GetName(typeof(HorizontalAlignment), HorizontalAlignment));
      writer.WriteAttributeString("Angle", Angle.ToString(enUS));

      base.WriteXml(writer);

      writer.WriteStartElement("Rtf");
      writer.WriteCData(rtb.Rtf);
      writer.WriteEndElement();

      writer.WriteEndElement();

      CanBeSelected = canBeSelectedBackup;
    }

    #endregion

    #endregion

    // Required designer variable.
    private System.ComponentModel.IContainer components = null;

    #region Dispose

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion Dispose

    #region Component Designer generated code

    #region InitializeComponent

    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.toolTip.SetToolTip((System.Windows.Forms.Control)this, "Pos.: (0,0mm, 0,0mm)\nAfm.: 0,0mm x 0,0mm\nId: 1\nTemplateItemId: 1\nParentId: 0\nGroupId: 0");
      this.ResumeLayout(false);

    }

    #endregion InitializeComponent

    #endregion Component Designer generated code

    #endregion Private methods
  }
}
