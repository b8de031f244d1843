// Stand-in for Microsoft.VisualBasic.PowerPacks (not served by any registry here): a shape drawn by
// the ShapeContainer it belongs to (its Parent). Changing how it looks repaints the container.
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.VisualBasic.PowerPacks
{
    public abstract class Shape : Component
    {
        private ShapeContainer parent;
        private Color borderColor = SystemColors.WindowText;
        private bool visible = true;

        public string Name { get; set; }

        public ShapeContainer Parent
        {
            get { return parent; }
            set
            {
                if (value != null)
                {
                    value.Shapes.Add(this);
                }
                else if (parent != null)
                {
                    parent.Shapes.Remove(this);
                }
            }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Set by ShapeCollection when the shape joins or leaves a container.
        /// </summary>
        internal void SetParent(ShapeContainer container)
        {
            parent = container;
        }

        internal abstract void Draw(Graphics g);

        protected void Invalidate()
        {
            if (parent != null)
            {
                parent.Invalidate();
            }
        }
    }
}
