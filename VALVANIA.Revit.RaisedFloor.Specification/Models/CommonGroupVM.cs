/*
 * Groups row objects under one shared key, and setting its reserve percentage pushes that same
 * value onto every grouped row.
 */
using System.Collections.Generic;
namespace VALVANIA.Revit.RaisedFloor.Specification.Models
{
    internal class CommonGroupVM
    {
        private double _reservePercent;

        public List<ElementGroupVM> Elements { get; private set; }   
        public string Key { get; private set; }        
        public double ReservePercent
        {
            get => _reservePercent;
            set
            {
                _reservePercent = value;
                // No change notification is raised here; only each row's own setter runs.
                Elements.ForEach(x => x.ReservePercent = _reservePercent);
            }
        }

        public CommonGroupVM(List<ElementGroupVM> elements, string key)
        {
            Elements = elements;
            Key = key;
        }
    }
}
