namespace VALVANIA.Revit.Share.Models
{
    internal class PanelAssortmentItem
    {
        public string Name { get; private set; }

        /// <summary>
        /// Перфорация
        /// </summary>
        public int Perforation { get; private set; }
        /// <summary>
        /// Материал плиты - учитываем только плиты кальциево сульфатные и металлические
        /// </summary>
        public string Material { get; private set; }

        /// <summary>
        /// Толщина плиты
        /// </summary>
        public double Thickness { get; private set; }

        /// <summary>
        /// Вес
        /// </summary>
        public double Mass { get; private set; }

        /// <summary>
        /// Код плиты
        /// </summary>
        public string Code { get; private set; }

        public PanelAssortmentItem(int perforation, string material, double thickness, double mass, string code)
        {
            Perforation = perforation;
            Material = material;
            Thickness = thickness;
            Mass = mass;
            Code = code;

            // Name is built once from the material given here.
            Name = "Плита " + Material;
        }

        public override string ToString()
        {
            // Example: "Металлическая", 38, 38, "PFP3360ST-BL-P38" gives
            // "Металлическая_38_38%_PFP3360ST-BL-P38". Thickness uses the current culture, so 22.2
            // may appear as "22,2".
            return $"{Material}_{Thickness}_{Perforation}%_{Code}";
        }
    }
}
