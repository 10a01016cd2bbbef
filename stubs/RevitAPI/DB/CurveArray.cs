// Stand-in for Autodesk Revit's API: a list of curves.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Curves in the order appended. Once disposed it can no longer be used.
    /// </summary>
    public class CurveArray : IEnumerable<Curve>, IDisposable
    {
        private readonly List<Curve> _curves = new List<Curve>();
        private bool _disposed;

        public int Size => Check()._curves.Count;

        public void Append(Curve curve)
        {
            Check()._curves.Add(curve ?? throw new ArgumentNullException(nameof(curve)));
        }

        public IEnumerator<Curve> GetEnumerator()
        {
            return Check()._curves.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            _disposed = true;
        }

        private CurveArray Check()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(CurveArray));
            return this;
        }
    }
}
