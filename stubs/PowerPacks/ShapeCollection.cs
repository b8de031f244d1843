// Stand-in for Microsoft.VisualBasic.PowerPacks (not served by any registry here): the shapes of a
// ShapeContainer, drawn in their order.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.VisualBasic.PowerPacks
{
    /// <summary>
    /// Unlike PowerPacks' ShapeCollection, an IList with Count, an indexer and Contains, this stub
    /// offers only Add, AddRange, Remove and enumeration.
    /// </summary>
    public class ShapeCollection : IEnumerable<Shape>
    {
        private readonly ShapeContainer owner;
        private readonly List<Shape> shapes = new List<Shape>();

        internal ShapeCollection(ShapeContainer owner)
        {
            this.owner = owner;
        }

        public void Add(Shape shape)
        {
            if (shape.Parent != null)
            {
                shape.Parent.Shapes.Remove(shape);
            }
            shapes.Add(shape);
            shape.SetParent(owner);
            owner.Invalidate();
        }

        public void AddRange(Shape[] shapes)
        {
            foreach (Shape shape in shapes)
            {
                Add(shape);
            }
        }

        public void Remove(Shape shape)
        {
            if (shapes.Remove(shape))
            {
                shape.SetParent(null);
                owner.Invalidate();
            }
        }

        public IEnumerator<Shape> GetEnumerator()
        {
            return shapes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return shapes.GetEnumerator();
        }
    }
}
