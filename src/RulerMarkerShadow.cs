/*
 * Draws a gray line that spans a fixed extent on one axis and slides along the other through
 * Position, which moves both endpoints together.
 */
using Microsoft.VisualBasic.PowerPacks;

using System.Drawing;
using System.Windows.Forms;

namespace SAS {
    /// <summary>Shadow line that shows where another shadow or marker is going to be.</summary>
    public class RulerMarkerShadow : LineShape {

        protected Orientation orientation; // direction of the line
        public int Position {
            get => orientation == Orientation.Horizontal ? X1 : Y1;
            set {
                // Both endpoints get the same value, so the line stays perpendicular to the axis
                // it moves along.
                if (orientation == Orientation.Horizontal) {
                    X1 = value;
                    X2 = value;
                } else {
                    Y1 = value;
                    Y2 = value;
                }
            }
        }
        public RulerMarkerShadow(Orientation orientation, int extent) {
            this.orientation = orientation;
            BorderColor = Color.Gray;
            // For Horizontal, Y runs from 0 to extent, so the line is vertical and Position moves
            // it along X.
            if (orientation == Orientation.Horizontal) {
                Y1 = 0;
                Y2 = extent;
            } else {
                X1 = 0;
                X2 = extent;
            }
        }
    }
}
