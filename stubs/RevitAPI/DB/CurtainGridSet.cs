// Stand-in for Autodesk Revit's API: the curtain grids of an element.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The grids at the time it was taken. Disposing it leaves the grids as they are.
    /// </summary>
    public class CurtainGridSet : IEnumerable<CurtainGrid>, IDisposable
    {
        private readonly List<CurtainGrid> _grids;
        private bool _disposed;

        internal CurtainGridSet(IEnumerable<CurtainGrid> grids)
        {
            _grids = grids.ToList();
        }

        public int Size => _grids.Count;

        public IEnumerator<CurtainGrid> GetEnumerator()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(CurtainGridSet));
            return _grids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
