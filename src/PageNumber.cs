namespace SAS
{
    /// <summary>
    /// A text that shows the page's number. The page sets its text whenever its number changes.
    /// </summary>
    public class PageNumber : Text
    {
        #region Constructors

        public PageNumber()
            : base()
        {
            toolTip.ToolTipTitle = Properties.Resources.PageNumber_ToolTip;
        }

        public PageNumber(PageNumberSettings pageNumberSettings, int x, int y, float scale)
            : base(pageNumberSettings, x, y, scale, null)
        {
            toolTip.ToolTipTitle = Properties.Resources.PageNumber_ToolTip;
        }

        #endregion Constructors

        #region CreateCopy

        public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            PageNumber pageNumber = new PageNumber(new PageNumberSettings(), Location.X, Location.Y, PageScale);
            CopyProperties(pageNumber, newId, rectObjCopy, canBeSelected);
            CopyChildren(pageNumber, newId, rectObjCopy, canBeSelected);

            // Force Text_SizeChanged, as Text.CreateCopy does.
            pageNumber.PageScale += 0.1f;
            pageNumber.PageScale -= 0.1f;

            return pageNumber;
        }

        #endregion CreateCopy
    }
}
