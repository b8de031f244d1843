using Microsoft.VisualBasic.PowerPacks;
using System.Drawing;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Markers that are used on the rulers to show the current position of the mouse. 
    /// </summary>
    public class RulerMarker : LineShape
    {
        /// <summary>
        /// Set once in the constructor; it decides which pair of coordinates Position moves.
        /// </summary>
        protected Orientation orientation;

        /// <summary>
        /// Gets or sets the position of the maarker.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public int Position
        {
            get
            {
                // On a vertical ruler the marker is a horizontal line, so its position is the
                // shared Y; otherwise it is the shared X.
                return orientation == Orientation.Vertical ? Y1 : X1;
            }
            set
            {
                // Both ends move together so the marker stays a straight line across the ruler.
                if (orientation == Orientation.Horizontal)
                {
                    X1 = value;
                    X2 = value;
                }
                else
                {
                    Y1 = value;
                    Y2 = value;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RulerMarker"/> class.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <param name="extent">The extent.</param>
        public RulerMarker(Orientation orientation, int extent)
        {
            this.orientation = orientation;

            BorderColor = Color.Red;

            // A horizontal ruler gets a vertical line running from 0 to extent in Y; Position
            // later supplies its X.
            if (orientation == Orientation.Horizontal)
            {
                Y1 = 0;
                Y2 = extent;
            }
            else
            {
                X1 = 0;
                X2 = extent;
            }
        }
    }
}
