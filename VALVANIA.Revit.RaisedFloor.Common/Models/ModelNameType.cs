/*
 * Pairs a value with the text shown for it; ToString returns that text, so list controls bound to
 * it show the name.
 */
using System;

namespace VALVANIA.Revit.RaisedFloor.Common.Models
{
    internal class ModelNameType<T>
    {
        public string Name { get; private set; }
        public T Type { get; private set; }

        public ModelNameType(T type, string name = null)
        {
            Type = type;
            // Without a name the value's own ToString is used, so type must then be non-null.
            if (name == null)
                Name = type.ToString();
            else
                Name = name;

        }

        public override string ToString()
        {
            return Name;
        }
    }
}
