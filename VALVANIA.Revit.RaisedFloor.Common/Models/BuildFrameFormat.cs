/*
 * Describes a frame grid format by its X and Y steps, with a display name built from them, such as
 * "600 x 600".
 */
namespace VALVANIA.Revit.RaisedFloor.Common.Models
{
    internal class BuildFrameFormat
    {
        public string Name { get; private set; }
        public double X_step { get; private set; }
        public double Y_step { get; private set; }
        public BuildFrameFormat(double x_step, double y_step)
        {
            X_step = x_step;
            Y_step = y_step;
            Name = string.Format("{0} x {1}", X_step, Y_step);
        }
    }
}
