using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VALVANIA.Revit.RaisedFloor.Specification.Models
{
    /// <summary>
    /// One row of identical elements. Values and flags are read from the first element only, while
    /// edits are written to every element.
    /// </summary>
    internal class ElementGroupVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Элементы
        /// </summary>
        public List<ElementVM> Elements { get; private set; }
        private ElementVM _first => Elements?.FirstOrDefault();
        /// <summary>
        /// Справочник плит
        /// </summary>
        private List<PanelAssortmentItem> _panels;
        /// <summary>
        /// Панели берутся из справочника
        /// </summary>
        private bool _isPanelDataFromAssortment;
        /// <summary>
        /// Тип панели из справочника 
        /// </summary>
        private PanelAssortmentItem _panelTypeFromAssortment;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="elements"></param>
        public ElementGroupVM(List<ElementVM> elements)
        {
            Elements = elements;

            // Elements must hold at least one item, because the first element is read here without
            // a null check. Only panels load the catalogue; for any other model the catalogue
            // entry stays null and every getter reads the element parameters.
            if (_first.Model is Autodesk.Revit.DB.Panel)
            {
                _panels = new PanelService()
                    .GetPanelAssortment().ToList();

                _isPanelDataFromAssortment = IsModelIsPanelAndNeedGetPropFromAssortment();

                if (_isPanelDataFromAssortment)
                {
                    _panelTypeFromAssortment = GetPanelFromAssortment();
                }
            }
        }
        /// <summary>
        /// Номер марки
        /// </summary>
        public string Number
        {
            get => _first.Number.Value;
            // One transaction applies the edit to the whole group, so all elements change together
            // or not at all.
            set => ElementService.CreateTransaction(_first.Model.Document, "set number", ()
                => Elements?.ForEach(x => x.SetNumber(value)));
        }
        /// <summary>
        /// Номер марки занят параметром (количество элементов в группе > 1)
        /// </summary>
        public bool NumberIsExist => _first.Number.IsExist;
        /// <summary>
        /// Номер марки только для чтения
        /// </summary>
        public bool? NumberIsReadOnly => _first.Number.IsReadOnly;
        /// <summary>
        /// Код элемента
        /// </summary>
        public string VendorCode
        {
            get
            {
                // While a catalogue entry is matched, this getter returns the catalogue code
                // whatever value the setter has written to the parameters.
                if (_panelTypeFromAssortment != null)
                {
                    return _panelTypeFromAssortment.Code;
                }

                return _first.VendorCode.Value;
            }

            set => ElementService.CreateTransaction(_first.Model.Document, "set vendor code", ()
                => Elements?.ForEach(x => x.SetVendorCode(value)));
        }
        /// <summary>
        /// Код производителя занят параметром (количество элементов в группе > 1)
        /// </summary>
        public bool VendorCodeIsExist => _first.VendorCode.IsExist;
        /// <summary>
        /// Код производителя только для чтения
        /// </summary>
        public bool? VendorCodeIsReadOnly => _first.VendorCode.IsReadOnly;
        /// <summary>
        /// Наименование
        /// </summary>
        public string Name
        {
            get
            {
                if (_panelTypeFromAssortment != null)
                {
                    return _panelTypeFromAssortment.Name;
                }

                return _first.Name.Value;
            }

            set => ElementService.CreateTransaction(_first.Model.Document, "set name", ()
                => Elements?.ForEach(x => x.SetName(value)));
        }
        /// <summary>
        /// Наименование производителя занят параметром (количество элементов в группе > 1)
        /// </summary>
        public bool NameIsExist => _first.Name.IsExist;
        /// <summary>
        /// Наименование производителя только для чтения
        /// </summary>
        public bool? NameIsReadOnly => _first.Name.IsReadOnly;
        /// <summary>
        /// Ед.изм.
        /// </summary>
        public string Units
        {
            get
            {
                if (_panelTypeFromAssortment != null)
                {
                    // Catalogue panels show a fixed unit text instead of the parameter value.
                    return ElementService.ElementUnitsText;
                }
                return _first.Units.Value;
            }
            set => ElementService.CreateTransaction(_first.Model.Document, "set units", ()
                => Elements?.ForEach(x => x.SetUnits(value)));
        }
        /// <summary>
        /// Ед.изм. занят параметром (количество элементов в группе > 1)
        /// </summary>
        public bool UnitsIsExist => _first.Units.IsExist;
        /// <summary>
        /// Ед.изм. только для чтения
        /// </summary>
        public bool? UnitsIsReadOnly => _first.Units.IsReadOnly;
        /// <summary>
        /// Масса
        /// </summary>
        public string Mass
        {
            get
            {
                if (_panelTypeFromAssortment != null)
                {
                    // The mass is converted to text with the current culture's number format.
                    return _panelTypeFromAssortment.Mass.ToString();
                }

                return _first.Mass.Value;
            }

            set => ElementService.CreateTransaction(_first.Model.Document, "set mass", ()
                => Elements?.ForEach(x => x.SetMass(value)));
        }
        /// <summary>
        /// Масса занят параметром (количество элементов в группе > 1)
        /// </summary>
        public bool MassIsExist => _first.Mass.IsExist;
        /// <summary>
        /// Масса только для чтения
        /// </summary>
        public bool? MassIsReadOnly => _first.Mass.IsReadOnly;
        /// <summary>
        /// Примечание
        /// </summary>
        public string Notes
        {
            get => _first.Notes.Value;
            set => ElementService.CreateTransaction(_first.Model.Document, "set notes", ()
                => Elements?.ForEach(x => x.SetNotes(value)));
        }
        /// <summary>
        /// Примечание занят параметров (количество элементов в группе > 1)
        /// </summary>
        public bool NotesIsExist => _first.Notes.IsExist;
        /// <summary>
        /// Примечание только для чтения
        /// </summary>
        public bool? NotesIsReadOnly => _first.Notes.IsReadOnly;
        /// <summary>
        /// Имя сем-ва
        /// </summary>
        public string SymbolName
        {
            get
            {
                if (_panelTypeFromAssortment != null)
                {
                    return _panelTypeFromAssortment.ToString();
                }

                return _first.SymbolName;
            }
        }
        /// <summary>
        /// Процент запаса
        /// </summary>
        private double _reservePercent;
        /// <summary>
        /// Процент запаса
        /// </summary>
        public double ReservePercent
        {
            get => _reservePercent;
            set
            {
                _reservePercent = value;

                OnPropertyChanged(nameof(ReservePercent));
                // Count is derived from ReservePercent, so it must be announced too or the shown
                // quantity would not refresh.
                OnPropertyChanged(nameof(Count));
            }
        }
        /// <summary>
        /// Количество
        /// </summary>
        public double Count
        {
            get
            {
                var isCountByPiece = ElementService
                    .IsCountByPiece(_first.Model);

                // Beams not counted by piece keep a fractional total rounded to two places, while
                // everything else is rounded up to whole units. For example, three elements giving
                // 1.05 each sum to 3.15, which stays 3.15 for such a beam and becomes 4 otherwise.
                if (_first.IsBeam && !isCountByPiece)
                {
                    return Math.Round(Elements?.Sum(x
                        => x.GetCount(ReservePercent)) ?? 0, 2);
                }

                return Math.Ceiling(Elements?.Sum(x
                        => x.GetCount(ReservePercent)) ?? 0);
            }
        }
        /// <summary>
        /// "Клонировать"
        /// </summary>
        /// <returns></returns>
        public ElementGroupVM Clone()
            => new ElementGroupVM(Elements);
        /// <summary>
        /// Событие уведомления об изменениии
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Уведомить об изменениии
        /// </summary>
        /// <param name="prop">Имя проперти</param>
        public void OnPropertyChanged([CallerMemberName] string prop = "")
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// Метод определения есть ли необходимость в получении 
        /// параметров из справочника
        /// </summary>
        /// <returns></returns>
        private bool IsModelIsPanelAndNeedGetPropFromAssortment()
        {
            var model = _first.Model as Autodesk.Revit.DB.Panel;

            if (model is null)
            {
                return false;
            }

            // The catalogue is used when the first element lacks any one of the vendor code, units
            // or mass parameters. A match then overrides all three, plus the name and symbol name,
            // even where those parameters exist.
            return !_first.VendorCode.IsExist
                || !_first.Units.IsExist
                || !_first.Mass.IsExist;
        }
        /// <summary>
        /// Найти тип элемента в справочнике
        /// </summary>
        /// <returns></returns>
        private PanelAssortmentItem GetPanelFromAssortment()
        {
            // The first catalogue entry whose text appears anywhere in the model name wins, so
            // catalogue order decides between overlapping entries. With no match this returns
            // null, and the getters fall back to the parameters.
            return _panels.FirstOrDefault(x => _first.Model.Name
            .Contains(x.ToString()));
        }
    }
}
