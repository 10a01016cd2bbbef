// Stand-in for Autodesk Revit's API: the faces of a solid.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Copies the given faces into a list at construction, then serves them by index or
    /// enumeration.
    /// </summary>
    public class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> _faces;

        internal FaceArray(IEnumerable<Face> faces)
        {
            _faces = faces.ToList();
        }

        public int Size => _faces.Count;

        public Face get_Item(int index)
        {
            return _faces[index];
        }

        public IEnumerator<Face> GetEnumerator()
        {
            return _faces.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
