// Stand-in for Autodesk Revit's API: a parameter of an element, with its value kept for real.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A named value on an element. Setting it is a model change: it needs an open transaction
    /// and is undone when that transaction is rolled back.
    /// </summary>
    public class Parameter
    {
        private readonly Guid? _guid;
        private readonly Func<object> _computed;
        private object _value;
        private bool _hasValue;

        internal Parameter(Element element, string name, StorageType storageType, Guid? guid,
            BuiltInParameter builtInParameter, bool isReadOnly, Func<object> computed = null)
        {
            Element = element;
            Definition = new InternalDefinition(name, builtInParameter);
            StorageType = storageType;
            _guid = guid;
            IsReadOnly = isReadOnly;
            _computed = computed;
        }

        public Definition Definition { get; }

        internal Element Element { get; }

        public StorageType StorageType { get; }

        public bool IsReadOnly { get; }

        public bool IsShared => _guid.HasValue;

        /// <summary>
        /// The shared parameter's GUID; throws for a parameter that is not shared.
        /// </summary>
        public Guid GUID => _guid ?? throw new InvalidOperationException("The parameter is not a shared parameter.");

        public bool HasValue => _computed != null || _hasValue;

        internal BuiltInParameter BuiltInParameter => ((InternalDefinition)Definition).BuiltInParameter;

        private object Value => _computed != null ? _computed() : _value;

        public bool Set(double value)
        {
            return SetValue(StorageType.Double, value);
        }

        public bool Set(int value)
        {
            return SetValue(StorageType.Integer, value);
        }

        public bool Set(string value)
        {
            return SetValue(StorageType.String, value);
        }

        public bool Set(ElementId value)
        {
            return SetValue(StorageType.ElementId, value);
        }

        public double AsDouble()
        {
            return StorageType == StorageType.Double && HasValue ? (double)Value : 0;
        }

        public int AsInteger()
        {
            return StorageType == StorageType.Integer && HasValue ? (int)Value : 0;
        }

        public string AsString()
        {
            return StorageType == StorageType.String && HasValue ? (string)Value : null;
        }

        public ElementId AsElementId()
        {
            return StorageType == StorageType.ElementId && HasValue && Value is ElementId id ? id : ElementId.InvalidElementId;
        }

        /// <summary>
        /// The value as text (numbers in invariant culture, an id as the name of its element);
        /// null when there is no value.
        /// </summary>
        public string AsValueString()
        {
            if (!HasValue || Value == null)
                return null;
            switch (StorageType)
            {
                case StorageType.Double:
                    // Prints the raw stored number in internal units, unlike Revit, which formats
                    // it in the document's display units.
                    return ((double)Value).ToString("0.###", CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    return ((int)Value).ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId:
                    var id = (ElementId)Value;
                    return Element.Document.GetElement(id)?.Name ?? id.ToString();
                default:
                    return Value.ToString();
            }
        }

        /// <summary>
        /// Gives the value without a transaction; for the model's author only.
        /// </summary>
        internal void Initialize(object value)
        {
            _value = Convert(StorageType, value);
            _hasValue = _value != null;
        }

        private bool SetValue(StorageType type, object value)
        {
            Element.Document.EnsureModifiable();
            if (IsReadOnly || _computed != null || type != StorageType)
                return false;
            var oldValue = _value;
            var oldHasValue = _hasValue;
            Element.Document.BeginChange(() =>
            {
                _value = oldValue;
                _hasValue = oldHasValue;
            });
            _value = value;
            _hasValue = value != null;
            return true;
        }

        private static object Convert(StorageType type, object value)
        {
            if (value == null)
                return null;
            switch (type)
            {
                case StorageType.Double when value is IConvertible && value is not string:
                    return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case StorageType.Integer when value is IConvertible && value is not string:
                    return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case StorageType.String when value is string:
                    return value;
                case StorageType.ElementId when value is ElementId:
                    return value;
                default:
                    throw new ArgumentException($"A value of {value.GetType().Name} does not fit a parameter stored as {type}.");
            }
        }
    }
}
