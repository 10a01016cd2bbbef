/*
 * Bundles the names of one schedule parameter with the shared-parameter GUID used to find it on an
 * element.
 */
using System;

namespace VALVANIA.Revit.RaisedFloor.Common.Models
{
    /// <summary>
    /// Параметр, созданный по типу ADSK_Наименование параметра, будет отображаться в спецификации
    /// </summary>
    internal class ParameterCast
    {
        public string Name { get; }
        public string ADSK_Name { get; }
        public string Company_Name { get; }
        public Guid ADSK_Id { get; }

        public ParameterCast(string adskName, string companyParamName, Guid adskId)
        {
            Name = adskName;
            ADSK_Id = adskId;
            // For adskName "Mass", ADSK_Name becomes "ADSK_Mass" while Name stays "Mass".
            ADSK_Name = "ADSK_" + adskName;
            Company_Name = ElementService.PrefixName + "_" + companyParamName;
        }
    }
}
