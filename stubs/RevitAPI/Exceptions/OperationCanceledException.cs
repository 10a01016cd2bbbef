// Stand-in for Autodesk Revit's API: thrown when the user cancels, e.g. presses Esc while picking.
using System;

namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(string message) : base(message)
        {
        }
    }
}
