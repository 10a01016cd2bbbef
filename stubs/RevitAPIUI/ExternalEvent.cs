// Stand-in for Autodesk Revit's API: lets a modeless window ask Revit to run work.
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Raising it runs the handler at once, in the UIApplication made last (null if none).
    /// </summary>
    public class ExternalEvent
    {
        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            return new ExternalEvent(handler ?? throw new ArgumentNullException(nameof(handler)));
        }

        public void Raise()
        {
            _handler.Execute(UIApplication.LastCreated);
        }
    }
}
