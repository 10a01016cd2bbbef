/*
 * Maps each rack type to its available heights, and classifies a rack type name by its prefix.
 */
using VALVANIA.Revit.Share.Models;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Revit.Share.Services
{
    internal class RackService
    {
        public Dictionary<RackType, double[]> RackHeightsByType { get; private set; }

        /// <summary>
        /// Both series step by 50, and the dictionary stores these array instances themselves.
        /// </summary>
        private double[] _assortmentHeights_STF = new double[] { 275, 325, 375, 425, 475, 525, 575, 625, 675, 725, 775, 825, 875 };
        private double[] _assortmentHeights_STD = new double[] { 625, 675, 725, 775, 825, 875, 925, 975, 1025, 1075, 1125, 1175, 1225, 1275, 1325, 1375, 1425, 1475, 1525, 1575, 1625, 1675, 1725, 1775, 1825, 1875, 1925, 1975 };

        public RackService()
        {
            RackHeightsByType = new Dictionary<RackType, double[]>();
            RackHeightsByType.Add(RackType.STF, _assortmentHeights_STF);
            RackHeightsByType.Add(RackType.STD, _assortmentHeights_STD);
            // Union keeps first occurrences in order: the 13 STF heights, then the 22 STD heights
            // above 875. This gives 35 ascending values, with the six shared heights listed once.
            RackHeightsByType.Add(RackType.Common, _assortmentHeights_STF.Union(_assortmentHeights_STD).ToArray());
        }

        /// <summary>
        /// Получить тип стойки по ее названию.
        /// </summary>
        /// <param name="name">Название типоразмера стойки</param>
        /// <returns>Тип стойли.</returns>
        public RackType GetRackTypeByName(string name)
        {
            // The prefix comparison is case-insensitive: "STD-1025" gives STD, while a name with
            // neither prefix, such as "Rack 500", gives Common.
            string str = name.ToLower();
            if (str.StartsWith(RackType.STF.ToString().ToLower()))
            {
                return RackType.STF;
            }
            if (str.StartsWith(RackType.STD.ToString().ToLower()))
            {
                return RackType.STD;
            }
            return RackType.Common;
        }
    }
}
