/*
 * Returns the fixed panel assortment as a new four-item array on each call; only one item has
 * non-zero perforation.
 */
using VALVANIA.Revit.Share.Models;
using System.Collections.Generic;

namespace VALVANIA.Revit.Share.Services
{
    internal class PanelService
    {
        /// <summary>
        /// Хардкодом собираем ассортимент, который существует
        /// </summary>
        /// <returns></returns>
        public IEnumerable<PanelAssortmentItem> GetPanelAssortment()
        {
            // The arguments are perforation, material, thickness, mass and code, so the last item
            // prints as Металлическая_38_38%_PFP3360ST-BL-P38.
            return new[]
            {
                new PanelAssortmentItem(0, "Кальциево-сульфатная", 30, 18, "PFP3060CS-PV-5"),
                new PanelAssortmentItem(0, "Кальциево-сульфатная", 36, 22.2, "PFP3660CS-PV-6"),
                new PanelAssortmentItem(0, "Металлическая", 38, 15.4, "PFP3860ST-BL"),
                new PanelAssortmentItem(38, "Металлическая", 38, 12, "PFP3360ST-BL-P38")
            };
        }
    }
}
