namespace SAS
{
    /// <summary>
    /// Options of one layout wizard or arrange run: how rows are kept, how each row and the whole
    /// group are aligned in the space found, and whether title and subject fields only leave room
    /// below them.
    /// </summary>
    public class LayoutConfig
    {
        /// <summary>
        /// Alignment of each row within its block. LeftJustify = 0 is the default and moves
        /// nothing.
        /// </summary>
        public enum HorzAlignmentRowEnum
        {
            LeftJustify,
            Center,
            RightJustify,
            HorzMirror
        }

        /// <summary>
        /// Alignment of each frame within its row. Top = 0 is the default and moves nothing.
        /// </summary>
        public enum VertAlignmentRowEnum
        {
            Top,
            Middle,
            Bottom,
            VertMirror
        }

        /// <summary>
        /// Alignment of a row of blocks between the sides of the space it was placed in.
        /// HorzMirror moves it towards the centre of its surrounding border.
        /// </summary>
        public enum HorzAlignmentGroupEnum
        {
            LeftJustify,
            Center,
            RightJustify,
            HorzMirror
        }

        /// <summary>
        /// Alignment of all blocks between the top and bottom of the space they were placed in.
        /// VertMirror moves them towards the middle of their surrounding border.
        /// </summary>
        public enum VertAlignmentGroupEnum
        {
            Top,
            Middle,
            Bottom,
            VertMirror
        }

        public LayoutMethodEnum LayoutMethod { get; set; }
        public HorzAlignmentRowEnum HorzAlignmentRow { get; set; }
        public VertAlignmentRowEnum VertAlignmentRow { get; set; }
        public HorzAlignmentGroupEnum HorzAlignmentGroup { get; set; }
        public VertAlignmentGroupEnum VertAlignmentGroup { get; set; }
        public bool LayoutBelowTitleOnly { get; set; }
    }
}
