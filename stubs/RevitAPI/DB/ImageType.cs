// Stand-in for Autodesk Revit's API: an image kept in the document.
using System;
using System.Drawing;

namespace Autodesk.Revit.DB
{
    public class ImageType : ElementType
    {
        private readonly Bitmap _image;

        /// <summary>
        /// Stand-in only, for building a model: an image of the document, named as given.
        /// </summary>
        public ImageType(Document document, string name, Bitmap image) : base(document, null, name)
        {
            _image = image ?? throw new ArgumentNullException(nameof(image));
            document.AddAuthored(this);
        }

        public override string FamilyName => "Raster Image";

        /// <summary>
        /// A copy of the image.
        /// </summary>
        public Bitmap GetImage()
        {
            return new Bitmap(_image);
        }
    }
}
