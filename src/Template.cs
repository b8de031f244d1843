using System;
using System.Drawing.Printing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SAS
{
    /// <summary>
    /// Holds the data for the entire template document. It implements the XML serialization interface
    /// </summary>
    public class Template : Album
    {
        public Template() { }
        public Template(float pageScale) : base(pageScale) {}

        #region Methods

        /// <summary>
        /// Adds a page only while the template has none, since a template holds a single page
        /// </summary>
        /// <param name="preventHistory">True when the page is read from a file, so it is no step to undo</param>
        /// <param name="append">Whether the step joins the last history item</param>
        /// <returns>The newly-created Page object, or null if the template already has a page</returns>
        public override Page AddPage(bool? preventHistory = false, bool? append = false)
        {
            // A second page is refused with null, so callers must handle a null result.
            if (PageList.Count == 0)
            {
                return base.AddPage(preventHistory, append);
            }
            return null;
        }
        public override Page AddPage(Page newPage, Page page, bool? before = false, bool? preventHistory = false, bool? append = false)
        {
            if (PageList.Count == 0)
            {
                return base.AddPage(newPage, page, before, preventHistory, append);
            }
            return null;
        }
        public override Page GetPreviousPage(int numberOfPages)
        {
            return null;
        }
        public override Page GetNextPage(int numberOfPages)
        {
            return null;
        }

        /// <summary>
        /// Dummy method - has no sense in the context of a template, since there is only a single-page
        /// </summary>
        public override void PreviousPage() { }

        /// <summary>
        /// Dummy method - has no sense in the context of a template, since there is only a single-page
        /// </summary>
        public override void NextPage() { }

        #endregion

        #region File Input / Output
        /// <summary>
        /// Tries the XML format first; on any exception the error is logged, the stream closed and
        /// the file reopened through the legacy loader, whose result is returned as is.
        /// </summary>
        public static new Template FromFile(string fileName, bool autoAcceptDPI)
        {
            Stream stream = null;
            try
            {
                stream = File.OpenRead(fileName);
                XmlSerializer serializer = new XmlSerializer(typeof(Template));
                // A root element of another type makes this result null, and the next line then
                // throws and routes to the legacy loader.
                Template result = serializer.Deserialize(stream) as Template;

                result.Filename = fileName;
                return result;
            }
            catch (System.Exception exc)
            {
                Util.WriteToLog(exc);
                // Closed here so the legacy loader can open the same file; the finally block then
                // closes it a second time.
                if (stream != null)
                    stream.Close();
                return LegacyUtil.OpenTemplate(fileName, autoAcceptDPI);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        public override void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == typeof(Template).Name)
            {
                // First we read the attributes of the template
                PageScale = float.Parse(reader["PageScale"], enUS);
                // Falls back to the current time when the attribute is missing, so Value is always
                // present here.
                CreateDateTime = Util.TryParseDateTime(reader, "CreateDateTime", DateTime.Now, enUS).Value;
                PrintDateTime = Util.TryParseDateTime(reader, "PrintDateTime", null, enUS);
                LastSavedBy = reader["LastSavedBy"];
                // Each load counts as a new revision: a stored 4 becomes 5, and a missing value
                // gives 2.
                RevisionNumber = Util.TryParseInt(reader, "RevisionNumber", 1, enUS) + 1;
                // The stored value is in seconds, as WriteXml writes it.
                TotalEditingTime = TimeSpan.FromSeconds(Util.TryParseInt(reader, "TotalEditingTime", 0, enUS));
                StartEditingDateTime = DateTime.Now;

                // Now we read the Filename element
                reader.Read();
                // Read before the optional elements; ReadElementString throws if the next element
                // is not Filename, which aborts the whole load.
                Filename = reader.ReadElementString("Filename");

                // Some older templates may not have these values

                try
                {
                    // Older files lack some of these; the first missing one throws and the catch
                    // skips the rest, leaving them unset.
                    Title = reader.ReadElementString("Title");
                    Subject = reader.ReadElementString("Subject");
                    Author = reader.ReadElementString("Author");
                    Description = reader.ReadElementString("Description");
                }
                catch { }

                ReadSettings(reader);

                // Now the page, if any
                if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "PageList")
                {
                    reader.Read();                                  //Discard the <PageList> Element

                    while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Page")
                    {
                        //We deserialize the only page
                        Page p = new Page();
                        p.ReadXml(reader);
                        // Only the first Page element is added; later ones are still read so the
                        // reader moves past them.
                        if (pageList.Count == 0)
                        {
                            // History is suppressed so loading a file records no undoable step.
                            AddPage(p, CurrentPage, false, true);
                        }
                    }

                    reader.Read();                                  //Discard the </PageList> element
                }



                reader.Read();                                  //Discard the </Template> element
            }
        }

        #endregion
    }
}
