/*
 * Wraps a Revit parameter that may be missing and gives its value as display text, with existence
 * and read-only flags.
 */
using Autodesk.Revit.DB;

namespace VALVANIA.Revit.RaisedFloor.Common.Models
{
    /// <summary>
    /// Представляет параметр в общем виде для окна пользователя(Notification)
    /// </summary>
    internal class ParameterVM
    {
        public Parameter Parameter { get; private set; }
        public string Value => GetValueString();
        /// <summary>
        /// Null, not false, when there is no parameter.
        /// </summary>
        public bool? IsReadOnly => Parameter?.IsReadOnly;
        public bool IsExist
        {
            get
            {
                if (Parameter != null)
                    return true;
                else
                    return false;
            }
        }

        public ParameterVM(Parameter parameter)
        {
            Parameter = parameter;
        }

        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// The hash comes from the display text, so wrappers showing the same text hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        private string GetValueString()
        {
            if (Parameter != null)
            {
                // Non-empty text is returned as is; otherwise the formatted value with units is
                // used, and null from that becomes an empty string.
                if (!string.IsNullOrEmpty(Parameter.AsString()))
                    return Parameter.AsString();
                else
                    return Parameter.AsValueString() ?? string.Empty;
            }
            else
                return string.Empty;
        }
    }
}
