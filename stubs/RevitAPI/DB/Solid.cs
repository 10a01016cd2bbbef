// Stand-in for Autodesk Revit's API: a solid bounded by faces.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        internal Solid(IEnumerable<Face> faces)
        {
            Faces = new FaceArray(faces);
        }

        public FaceArray Faces { get; }
    }
}
