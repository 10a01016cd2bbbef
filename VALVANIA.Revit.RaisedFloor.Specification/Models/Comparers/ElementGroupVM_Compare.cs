/*
 * Orders ElementGroupVM rows by one property, chosen by name when the comparer is constructed.
 * Compare picks the field by that name and compares it, then multiplies the result by 1 for Up or
 * -1 for Down. Because of this, a direction set through SetDirection applies to the next sort
 * without building a new comparer.
 */
using System.Collections.Generic;

namespace VALVANIA.Revit.RaisedFloor.Specification.Models.Comparers
{
    /// <summary>
    /// Компаратор модели группы для сортировки свойств
    /// </summary>
    class ElementGroupVM_Compare : IComparer<ElementGroupVM>
    {
        //Направление сортировки
        private CompareDirection _direction;
        
        //Имя свойства для сравнения
        private string _propName;

        /// <summary>
        /// Конструктор компаратора
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="propName">Свойство для сортировки</param>
        public ElementGroupVM_Compare(CompareDirection direction, string propName)
        {
            _direction = direction;
            _propName = propName;
        }


        /// <summary>
        /// Leaves the direction at its default, Up, the enum's first value, until SetDirection is
        /// called.
        /// </summary>
        public ElementGroupVM_Compare(string propName)
        {
            _propName = propName;
        }

        public void SetDirection(CompareDirection direction)
        {
            _direction = direction;
        }

        public int Compare(ElementGroupVM x, ElementGroupVM y)
        {
            // Multiplying by -1 reverses the order: string.Compare("A", "B") gives -1, which
            // becomes 1 under Down, so "B" sorts first.
            var direction = _direction == CompareDirection.Up ? 1 : (-1);

            switch (_propName)
            {
                // string.Compare places a null value before any non-null string.
                case "Number":
                    return direction * string.Compare(x.Number, y.Number);
                case "VendorCode":
                    return direction * string.Compare(x.VendorCode, y.VendorCode);
                case "Name":
                    return direction * string.Compare(x.Name, y.Name);
                case "Units":
                    return direction * string.Compare(x.Units, y.Units);
                case "Mass":
                    // Masses that read as numbers are compared by value and come before any other
                    // text, which is compared as text.
                    var xIsNumber = double.TryParse(x.Mass, out var xMass);
                    var yIsNumber = double.TryParse(y.Mass, out var yMass);
                    if (xIsNumber && yIsNumber)
                        return direction * xMass.CompareTo(yMass);
                    // Mass "12.5" against "abc" parses only on the left, giving -1 under Up so the
                    // number comes first, and 1 under Down.
                    if (xIsNumber != yIsNumber)
                        return direction * (xIsNumber ? -1 : 1);
                    return direction * string.Compare(x.Mass, y.Mass);
                case "Notes":
                    return direction * string.Compare(x.Notes, y.Notes);
                case "SymbolName":
                    return direction * string.Compare(x.SymbolName, y.SymbolName);
                case "Count":
                    return direction * (x.Count > y.Count ? 1 : x.Count < y.Count ? -1 : 0);
                default:
                    // An unknown property name makes every pair equal, so no order is imposed.
                    return 0;
            }
        }
    }
}
