/*
 * Wraps one Revit element for the specification table. The constructor marks the element as a beam
 * when its type's family name starts with the service's beam prefix, and records whether the
 * element stands for a join. Each column value is fetched from ElementService on first read and
 * then cached. The matching setters write through the cached value's Parameter and do nothing for
 * joins. GetHashCode combines all of these values, so calling it loads every cache.
 */
using Autodesk.Revit.DB;
using System;
using VALVANIA.Revit.RaisedFloor.Common;
using VALVANIA.Revit.RaisedFloor.Common.Models;

namespace VALVANIA.Revit.RaisedFloor.Specification.Models
{
    /// <summary>
    /// Модель для отображения свойств выбранных элементов
    /// </summary>
    class ElementVM
    {
        //Кэширование параметров
        public ParameterVM _number;
        public ParameterVM _vendorCode;
        public ParameterVM _name;
        ParameterVM _units;
        ParameterVM _mass;
        ParameterVM _notes;
        public Element Model { get; private set; }
        public bool IsBeam { get; }
        public bool IsJoin { get; }
        
        /// <summary>
        /// Конструктор модели
        /// </summary>
        /// <param name="model">Revit-элемент</param>
        /// <param name="isJoin">Является ли соединением</param>
        public ElementVM (Element model, bool isJoin)
        {
            Model = model;
            // The type is found through the element's type id; when the family name lacks the
            // prefix, IsBeam keeps its default false.
            if ((model.Document.GetElement(model.GetTypeId()) as ElementType).FamilyName.StartsWith(ElementService.BeamFamilyPrefix)) IsBeam = true;
            IsJoin = isJoin;
        }

        /// <summary>
        /// Номер
        /// </summary>
        public ParameterVM Number
        {
            get
            {
                // A null result from the service is not cached, so the next read asks the service
                // again.
                if (_number == null) { _number = ElementService.GetNumber(Model); }
                return _number;
            }
        }
        public void SetNumber (string value)
        {
            // Reading Number here loads it if needed; the new value goes to the parameter only,
            // and the cached ParameterVM object is kept rather than replaced.
            if(!IsJoin)ElementService.SetParameter(Number.Parameter, value);
        }

        /// <summary>
        /// Артикул
        /// </summary>
        public ParameterVM VendorCode
        {
            get
            {
                // The vendor code, name, units and mass lookups pass IsJoin to the service; the
                // number and notes lookups do not.
                if (_vendorCode == null) { _vendorCode = ElementService.GetVendorCode(Model,IsJoin); }
                return _vendorCode;
            }
        }
        public void SetVendorCode(string value)
        {
            if (!IsJoin) ElementService.SetParameter(VendorCode.Parameter, value);
        }

        /// <summary>
        /// Наименование
        /// </summary>
        public ParameterVM Name
        {
            get
            {
                if (_name == null) { _name = ElementService.GetName(Model, IsJoin); }
                return _name;
            }
        }
        public void SetName(string value)
        {
            if (!IsJoin) ElementService.SetParameter(Name.Parameter, value);
        }

        /// <summary>
        /// Ед. изм.
        /// </summary>
        public ParameterVM Units
        {
            get
            {
                if (_units == null) { _units = ElementService.GetUnits(Model, IsJoin); }
                return _units;
            }
        }
        public void SetUnits(string value)
        {
            if (!IsJoin) ElementService.SetParameter(Units.Parameter, value);
        }

        /// <summary>
        /// Масса
        /// </summary>
        public ParameterVM Mass
        {
            get
            {
                if (_mass == null) { _mass = ElementService.GetMass(Model, IsJoin); }
                return _mass;
            }
        }
        public void SetMass(string value)
        {
            if (!IsJoin) ElementService.SetParameter(Mass.Parameter, value);
        }

        /// <summary>
        /// Примечание
        /// </summary>
        public ParameterVM Notes
        {
            get
            {
                if (_notes == null){ _notes = ElementService.GetNotes(Model);}
                return _notes;
            }
        }
        public void SetNotes(string value)
        {
            if (!IsJoin) ElementService.SetParameter(Notes.Parameter, value);
        }

        /// <summary>
        /// Расчет количество с учетом запаса
        /// </summary>
        /// <param name="percent">Запас</param>
        /// <returns>Количество</returns>
        public double GetCount(double percent)
        {
            // Not cached: the service recomputes the count with the given reserve percentage on
            // every call.
            return ElementService.GetCount(Model, percent, IsJoin);
        }


        /// <summary>
        /// Тип элемента в Revit
        /// </summary>
        public string SymbolName
        {
            get
            {
                // For ordinary elements this returns the element type's name, or null when the
                // type lookup yields nothing; joins get their type text from the service instead.
                if(!IsJoin) return Model.Document.GetElement(Model.GetTypeId())?.Name;

                return ElementService.GetJoinTypeRack(Model);
            }
        }

        public override int GetHashCode()
        {
            // Sums the hash codes of the type name and the six parameter values; the addition
            // wraps on overflow in C#'s default unchecked context.
            return SymbolName.GetHashCode() + Number.GetHashCode() + VendorCode.GetHashCode()+ Name.GetHashCode()+ Units.GetHashCode() + Mass.GetHashCode() + Notes.GetHashCode();
        }
    }
}
