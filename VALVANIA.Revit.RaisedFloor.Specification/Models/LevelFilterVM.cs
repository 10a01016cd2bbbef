/*
 * Holds one level and its check box state for filtering. Levels start checked, and every
 * assignment to IsChecked stores the value and then calls CheckedAction, even when the value is
 * unchanged.
 */
using Autodesk.Revit.DB;
using System;

namespace VALVANIA.Revit.RaisedFloor.Specification.Models
{
    /// <summary>
    /// Модель для чекбоксов выбора уровня
    /// </summary>
    class LevelFilterVM
    {
        //Событие по клику чекбокса
        public Action CheckedAction { get; set; }
        public Level Level { get; private set; }

        private bool _isChecked = true;
        public bool IsChecked
        {
            get => _isChecked;
            set { 
                _isChecked = value;
                CheckedAction?.Invoke();
            }
        }

        public LevelFilterVM(Level level)
        {
            Level = level;
        }
    }
}
