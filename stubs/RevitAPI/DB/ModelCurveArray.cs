// Stand-in for Autodesk Revit's API: a list of model curves and its iterator.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ModelCurveArray : IEnumerable<ModelCurve>
    {
        private readonly List<ModelCurve> _curves = new List<ModelCurve>();

        public int Size => _curves.Count;

        public void Append(ModelCurve modelCurve)
        {
            _curves.Add(modelCurve);
        }

        public ModelCurveArrayIterator ForwardIterator()
        {
            return new ModelCurveArrayIterator(_curves);
        }

        public IEnumerator<ModelCurve> GetEnumerator()
        {
            return _curves.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Walks a ModelCurveArray: Reset, then MoveNext before each Current.
    /// </summary>
    public class ModelCurveArrayIterator
    {
        private readonly List<ModelCurve> _curves;
        private int _index = -1;

        internal ModelCurveArrayIterator(List<ModelCurve> curves)
        {
            _curves = new List<ModelCurve>(curves);
        }

        public object Current => _index >= 0 && _index < _curves.Count ? _curves[_index] : null;

        public void Reset()
        {
            _index = -1;
        }

        public bool MoveNext()
        {
            if (_index < _curves.Count)
                _index++;
            return _index < _curves.Count;
        }
    }
}
