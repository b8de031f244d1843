/*
 * Represents a rectangle object on a page that always shows an image. The constructor sizes the
 * rectangle from the image's pixel size, resolution and inner margins. Painting draws an optional
 * outline, then the image. Copying, XML reading and writing, and resizing hand off to RectObj,
 * with extra steps around those calls.
 */
using System;
using System.Drawing;
using System.Xml;

namespace SAS
{
	public class Picture : RectObj
	{
		#region call base class methods
		public Picture()
		{
		}
		/// <summary>
		/// Always reports true, and any assignment is ignored.
		/// </summary>
		public override bool IsImageVisible
		{
			get { return true; }
			set { }
		}
		public Picture
			( PictureSettings pictureSettings
			, int x, int y, float scale, System.Drawing.Image img)
			: base(pictureSettings, x, y, scale)
		{
			this.toolTip.ToolTipTitle = Properties.Resources.Picture_ToolTip;
			this.Image = img;
			// Ratio of the image's own resolution to the page DPI; dividing pixel sizes by it
			// gives the size at page DPI (times the page's zoom, as every pixel size on the page), e.g. a 600 dpi image on a 300 DPI page halves its width.
			float m = image.HorizontalResolution / this.DPI;
			// For example, a 1200-pixel-wide image at 600 dpi on a 300 DPI page with scale 1 gives
			// m = 2 and width = 600.
			int width = (int)Math.Round(this.image.Width * scale / m, MidpointRounding.AwayFromZero);
			int height = (int)Math.Round(this.image.Height * scale / m, MidpointRounding.AwayFromZero);
			// The inner margins, given in millimetres, are converted at the same DPI and scale and
			// added on top of the image size.
			width += Util.MMToPixel((this.InnerMarginLeft + this.InnerMarginRight), this.DPI, scale);
			height += Util.MMToPixel((this.InnerMarginTop + this.InnerMarginBottom), this.DPI, scale);
			this.UpdateEndPoint(new Point(x + width, y + height));
			// Assigning the property to itself runs its setter again, now that the end point
			// reflects the new size.
			this.IsAspectRatioFixed = this.IsAspectRatioFixed;
		}

		public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
		{
			// The copy gets fresh PictureSettings and a clone of the image, so it does not hold
			// this object's Image instance. Properties and then children are copied onto it
			// afterwards.
			Picture NewPicture = new Picture(
			new PictureSettings(), this.Location.X, this.Location.Y, this.PageScale,
			(Image)this.Image.Clone());
			this.CopyProperties(NewPicture, newId, rectObjCopy, canBeSelected);
			this.CopyChildren(NewPicture, newId, rectObjCopy, canBeSelected);
			return NewPicture;
		}
		protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
		{
			base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);
		}
		protected override void DoPaint(Graphics g, float dpi, float scale, Point offset)
		{
			Point[] p = new Point[5];
			int left = Util.MMToPixel(this.leftMM, dpi, scale) - offset.X;
			int top = Util.MMToPixel(this.topMM, dpi, scale) - offset.Y;
			// Subtracting 1 keeps the right and bottom edges inside the object's area. The fifth
			// point repeats the first to close the outline.
			int right = Util.MMToPixel(this.leftMM + this.widthMM, dpi, scale) - offset.X - 1;
			int bottom = Util.MMToPixel(this.topMM + this.heightMM, dpi, scale) - offset.Y - 1;
			p[0] = new Point(left, top);
			p[1] = new Point(right, top);
			p[2] = new Point(right, bottom);
			p[3] = new Point(left, bottom);
			p[4] = new Point(left, top);

			// The outline is drawn only for a positive pen width or during a drag-drop copy. The
			// image is drawn in either case.
			if (this.PenWidth > 0 || this.IsDragDropCopy)
				g.DrawLines(this.CurrentPen, p);
			DrawImage(g, dpi, scale, offset);
		}

		public override void ReadXml(XmlReader reader)
		{
			// Reads only when the current element is named after the runtime type's full name,
			// which is the name WriteXml writes. Otherwise nothing is consumed.
			if ((reader.MoveToContent() == XmlNodeType.Element) && (reader.LocalName == this.GetType().ToString()))
			{
				base.ReadXml(reader);
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(this.GetType().ToString());

			base.WriteXml(writer);

			writer.WriteEndElement();
		}
		#endregion
		public override void ResizeImage(float widthMM, float heightMM)
		{
			base.ResizeImage(widthMM, heightMM);
			// After the base resize, Fit is called and the aspect-ratio property is reassigned, as
			// in the constructor.
			this.Fit();
			this.IsAspectRatioFixed = this.IsAspectRatioFixed;
		}
		public override void ResizeImageByPercentage(Decimal percentage)
		{
			base.ResizeImageByPercentage(percentage);
			this.Fit();
			this.IsAspectRatioFixed = this.IsAspectRatioFixed;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
