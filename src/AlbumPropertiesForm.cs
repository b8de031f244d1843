using System;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Shows the properties of an album. Title, subject, author and description can be edited and
    /// are written back on OK; the dates, the revision and the editing time are only shown.
    /// </summary>
    public partial class AlbumPropertiesForm : Form
    {
        protected Album album;

        public Album Album
        {
            get { return album; }
            set
            {
                album = value;
                txtTitle.Text = album.Title;
                txtSubject.Text = album.Subject;
                txtAuthor.Text = album.Author;
                txtDescription.Text = album.Description;
                lblCreatedValue.Text = album.CreateDateTime.ToString("g");
                lblPrintedValue.Text = album.PrintDateTime.HasValue ? album.PrintDateTime.Value.ToString("g") : string.Empty;
                lblLastSavedByValue.Text = album.LastSavedBy;
                lblRevisionValue.Text = album.RevisionNumber.ToString();
                // The time of the earlier sessions and of this one, as saving adds it.
                int minutes = (int)(album.TotalEditingTime + (DateTime.Now - album.StartEditingDateTime)).TotalMinutes;
                lblEditingTimeValue.Text = string.Format("{0} {1}", minutes,
                    minutes == 1 ? Properties.Resources.AlbumPropertiesForm_Minute : Properties.Resources.AlbumPropertiesForm_Minutes);
            }
        }

        public AlbumPropertiesForm()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (album.Title != txtTitle.Text || album.Subject != txtSubject.Text ||
                album.Author != txtAuthor.Text || album.Description != txtDescription.Text)
            {
                album.Title = txtTitle.Text;
                album.Subject = txtSubject.Text;
                album.Author = txtAuthor.Text;
                album.Description = txtDescription.Text;
                // The fields on the pages show the properties.
                foreach (Page page in album.PageList)
                {
                    page.UpdateFields(FieldTypeEnum.Title, album.Title);
                    page.UpdateFields(FieldTypeEnum.Subject, album.Subject);
                    page.UpdateFields(FieldTypeEnum.Author, album.Author);
                    page.UpdateFields(FieldTypeEnum.Description, album.Description);
                }
                album.History.HasChanges = true;
            }
        }
    }
}
