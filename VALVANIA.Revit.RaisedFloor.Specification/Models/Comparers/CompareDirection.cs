/*
 * Two sort directions: Up keeps the comparer's order, Down reverses it.
 */
namespace VALVANIA.Revit.RaisedFloor.Specification.Models.Comparers
{
    enum CompareDirection { Up, Down }
}
