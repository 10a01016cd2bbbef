/*
 * Supplies the Russian text for every member of IDictionaryForViews, and through it for every
 * member of all the dictionary interfaces. Each property is a getter with no arguments and no
 * state that returns a fixed literal, so calls can come in any order and each one returns the same
 * interned string. The regions do not follow the interfaces exactly: the Preview region mixes
 * frame-building and placement labels, BuildFrame holds IDictionaryForPlaceElements buttons, and
 * CommonProperties also holds Message_GoToLevelPlan and several status texts.
 */
namespace VALVANIA.Revit.Share.Models
{
    /// <summary>
    /// Because the class implements the combined interface, any member added to one of the
    /// dictionary interfaces must also be added here, or the class stops compiling.
    /// </summary>
    internal class RusDictionary : IDictionaryForViews
    {
        /// <summary>
        /// The thirteen properties before the first region implement IDictionaryForSpecification:
        /// two table captions, nine column headers and two buttons.
        /// </summary>
        public string CommonTable
        {
            get
            {
                return "Общая таблица";
            }
        }
        public string DetailedTable
        {
            get
            {
                return "Детализированная";
            }
        }
        /// <summary>
        /// Number is a position label ("Позиция", item position), not a numeric value.
        /// </summary>
        public string Number
        {
            get
            {
                return "Позиция";
            }
        }
        /// <summary>
        /// "Артикул" is the article or catalogue code column.
        /// </summary>
        public string VendorCode
        {
            get
            {
                return "Артикул";
            }
        }
        public string Name
        {
            get
            {
                return "Наименование";
            }
        }
        /// <summary>
        /// The abbreviation "Ед. изм." (unit of measure) keeps its periods as part of the caption.
        /// </summary>
        public string Units
        {
            get
            {
                return "Ед. изм.";
            }
        }
        public string Mass
        {
            get
            {
                return "Масса";
            }
        }
        public string Notes
        {
            get
            {
                return "Примечание";
            }
        }
        public string Count
        {
            get
            {
                return "Кол-во";
            }
        }
        /// <summary>
        /// Symbol returns the word for "type", not anything glyph-like.
        /// </summary>
        public string Symbol
        {
            get
            {
                return "Тип";
            }
        }
        /// <summary>
        /// "Запас" is the reserve or spare-quantity column.
        /// </summary>
        public string Reserve
        {
            get
            {
                return "Запас";
            }
        }

        public string Btn_Update
        {
            get
            {
                return "Обновить";
            }
        }
        /// <summary>
        /// Btn_Excel returns a whole phrase about exporting the specification, which is much longer
        /// than the other button captions.
        /// </summary>
        public string Btn_Excel
        {
            get
            {
                return "Выгрузить спецификацию в Excel";
            }
        }

        #region Preview
        /// <summary>
        /// From View_BeamDirection onward, this region implements IDictionaryForPlaceElements
        /// rather than IDictionaryForBuildFrame.
        /// </summary>
        public string Preview
        {
            get
            {
                return "Предпросмотр";
            }
        }
        public string BuildType
        {
            get
            {
                return "Тип построения";
            }
        }
        /// <summary>
        /// Btn_Build and Btn_Create both return "Построить" (build), so any two buttons that use
        /// them read the same.
        /// </summary>
        public string Btn_Build
        {
            get
            {
                return "Построить";
            }
        }
        /// <summary>
        /// The "+" is part of the caption and joins "split" and "cleanup".
        /// </summary>
        public string Btn_SeparateAndClear
        {
            get
            {
                return "Разбить + Чистка";
            }
        }
        public string Btn_DeleteElement
        {
            get
            {
                return "Удалить элемент";
            }
        }
        public string Btn_AddLine
        {
            get
            {
                return "Добавить линию";
            }
        }
        public string Btn_AddPoint
        {
            get
            {
                return "Добавить точку";
            }
        }
        /// <summary>
        /// Labels the raised-floor height; View_HeightIsTooSmall, further down, is the matching
        /// warning.
        /// </summary>
        public string View_Height
        {
            get
            {
                return "Высота фальшпола";
            }
        }
        public string View_PlaceFace
        {
            get
            {
                return "Поверхность размещения";
            }
        }
        /// <summary>
        /// The offset is measured from the placement surface that View_PlaceFace labels.
        /// </summary>
        public string View_Offset
        {
            get
            {
                return "Смещение от поверхности размещения";
            }
        }
        /// <summary>
        /// The text means "place in the project", not "move".
        /// </summary>
        public string View_Move
        {
            get
            {
                return "Разместить в проекте";
            }
        }

        /// <summary>
        /// The X and Y offset labels differ only in the axis letter, which stays Latin in the
        /// Russian text.
        /// </summary>
        public string View_XOffset
        {
            get
            {
                return "Смещение по X";
            }
        }

        public string View_YOffset
        {
            get
            {
                return "Смещение по Y";
            }
        }

        /// <summary>
        /// View_Level, View_Slab and View_Floor are three plain nouns: level, floor slab and floor.
        /// </summary>
        public string View_Level
        {
            get
            {
                return "Уровень";
            }
        }

        public string View_Slab
        {
            get
            {
                return "Плита перекрытия";
            }
        }

        public string View_Floor
        {
            get
            {
                return "Пол";
            }
        }
        public string View_BeamDirection
        {
            get
            {
                return "Направление балок";
            }
        }
        public string View_RackType
        {
            get
            {
                return "Тип стойки";
            }
        }
        public string View_BeamType
        {
            get
            {
                return "Тип балки";
            }
        }
        public string View_FloorType
        {
            get
            {
                return "Тип фальшпола";
            }
        }
        /// <summary>
        /// The text reads "direction of the long beams", so "main" here means the long beams.
        /// </summary>
        public string View_MainBeamDirection
        {
            get
            {
                return "Направление длинных балок";
            }
        }
        public string View_Material
        {
            get
            {
                return "Материал";
            }
        }
        #endregion

        #region BuildFrame
        /// <summary>
        /// Btn_SelectFrame asks the user to pick a frame ("выбрать каркас").
        /// </summary>
        public string Btn_SelectFrame
        {
            get
            {
                return "Выбрать каркас";
            }
        }
        public string Btn_Create
        {
            get
            {
                return "Построить";
            }
        }
        #endregion

        #region CheckProject
        /// <summary>
        /// View_FamiliesInProject states that the families are loaded; the four Checking labels
        /// that follow name checks for frame families, profile families, rack families and panel
        /// types.
        /// </summary>
        public string View_FamiliesInProject
        {
            get
            {
                return "Семейства загружены";
            }
        }
        public string View_FrameFamiliesChecking
        {
            get
            {
                return "Проверка семейств для каркаса";
            }
        }
        /// <summary>
        /// The text says "profiles" rather than beams.
        /// </summary>
        public string View_BeamsFamiliesChecking
        {
            get
            {
                return "Проверка семейств профилей";
            }
        }
        public string View_RacksFamiliesChecking
        {
            get
            {
                return "Проверка семейств стоек";
            }
        }
        /// <summary>
        /// Returns the same text as Tr_CheckPanels.
        /// </summary>
        public string View_PanelTypesChecking
        {
            get
            {
                return "Проверка типов панелей";
            }
        }
        #endregion

        #region FamilyLoader
        /// <summary>
        /// A question that ends in "?" ("Families are loaded. Load again?"), so it expects a yes or
        /// no answer.
        /// </summary>
        public string Msg_FamiliesAreInProject_LoadAgain
        {
            get
            {
                return "Семейства загружены. Загрузить еще раз?";
            }
        }
        #endregion

        #region Transactions
        /// <summary>
        /// Each Tr_ text is a short noun phrase for an action, with no trailing punctuation.
        /// </summary>
        public string Tr_CreateElements
        {
            get
            {
                return "Создание элементов";
            }
        }
        public string Tr_CreateAssembly
        {
            get
            {
                return "Создание сборки";
            }
        }
        public string Tr_CreateGrid
        {
            get
            {
                return "Создание сетки";
            }
        }
        /// <summary>
        /// Uses the same words as FamilyLoaderBtnText.
        /// </summary>
        public string Tr_LoadFamily
        {
            get
            {
                return "Загрузка семейств";
            }
        }
        public string Tr_SetFrameName
        {
            get
            {
                return "Присвоение имени для каркаса";
            }
        }
        public string Tr_CreateFrame
        {
            get
            {
                return "Создание каркаса";
            }
        }
        public string Tr_CreateFrameAssembly
        {
            get
            {
                return "Создание сборки каркаса";
            }
        }
        /// <summary>
        /// A bare noun ("dimensions"), unlike the action phrases around it.
        /// </summary>
        public string Tr_Dimensions
        {
            get
            {
                return "Размеры";
            }
        }
        public string Tr_CreateFloor
        {
            get
            {
            return "Создание пола";
            }
        }
        public string Tr_CreateVoids
        {
            get
            {
            return "Создание пустот";
            }
        }
        public string Tr_CreatePanels
        {
            get
            {
            return "Создание панелей";
            }
        }

        /// <summary>
        /// The four Tr_Check texts match the CheckProject labels; Tr_CheckBeams also says
        /// "profiles".
        /// </summary>
        public string Tr_CheckFrame
        {
            get
            {
                return "Проверка каркаса";
            }
        }
        public string Tr_CheckBeams
        {
            get
            {
                return "Проверка профилей";
            }
        }
        public string Tr_CheckRacks
        {
            get
            {
                return "Проверка стоек";
            }
        }
        public string Tr_CheckPanels
        {
            get
            {
                return "Проверка типов панелей";
            }
        }
        #endregion

        #region CommonProperties
        /// <summary>
        /// This region also holds Message_GoToLevelPlan from IDictionaryForViews and status texts
        /// from IDictionaryForPlaceElements and IDictionaryForBuildFrame.
        /// </summary>
        public string Controls
        {
            get
            {
                return "Управление";
            }
        }
        /// <summary>
        /// Horizontal and Vertical are neuter adjective forms, which agree with a neuter noun such
        /// as "направление" in View_BeamDirection.
        /// </summary>
        public string Horizontal
        {
            get
            {
                return "Горизонтальное";
            }
        }
        public string Vertical
        {
            get
            {
                return "Вертикальное";
            }
        }
        /// <summary>
        /// Asks the user to switch to a floor plan; this is the only member that
        /// IDictionaryForViews declares itself.
        /// </summary>
        public string Message_GoToLevelPlan
        {
            get
            {
                return "Перейдите на план этажа";
            }
        }

        /// <summary>
        /// The two panel names are "controls and settings" and "frame".
        /// </summary>
        public string MainPanelName
        {
            get
            {
                return "Управление и настройки";
            }
        }
        public string FramePanelName
        {
            get
            {
                return "Каркас";
            }
        }

        /// <summary>
        /// Each button has a short Name and a longer Text; here they are "check" and "checking and
        /// setting up the template".
        /// </summary>
        public string MainBtnName
        {
            get
            {
                return "Проверка";
            }
        }
        public string MainBtnText
        {
            get
            {
                return "Проверка и настройка шаблона";
            }
        }

        public string FamilyLoaderBtnName
        {
            get
            {
                return "Семейства";
            }
        }
        public string FamilyLoaderBtnText
        {
            get
            {
                return "Загрузка семейств";
            }
        }

        /// <summary>
        /// The Text for the language button reads "choosing the interface language".
        /// </summary>
        public string SetLanguageBtnName
        {
            get
            {
                return "Язык";
            }
        }
        public string SetLanguageBtnText
        {
            get
            {
                return "Выбор языка интрефейса";
            }
        }

        public string SpecificationBtnName
        {
            get
            {
                return "Спецификации";
            }
        }
        /// <summary>
        /// ManualBtnName is "help" and ManualBtnText is "user guide".
        /// </summary>
        public string ManualBtnName
        {
            get
            {
                return "Справка";
            }
        }
        public string ManualBtnText
        {
            get
            {
                return "Руководство пользователя";
            }
        }

        /// <summary>
        /// SpecificationBtnText sits apart from SpecificationBtnName; member order does not affect
        /// how the interface is implemented.
        /// </summary>
        public string SpecificationBtnText
        {
            get
            {
                return "Настройка спецификаций";
            }
        }

        public string FrameGridBtnName
        {
            get
            {
                return "Сетка каркаса";
            }
        }
        /// <summary>
        /// States a precondition in words: a room must be set before this command can be chosen.
        /// </summary>
        public string FrameGridBtnText
        {
            get
            {
                return "Для выбора необходимо задать помещение";
            }
        }
        /// <summary>
        /// Only literals are joined, so the text is one constant. Its two "\n" pieces split it into
        /// three paragraphs: choosing a room and the preview window, the preview tools, and the
        /// assembly of simple 3D elements that is selected for editing.
        /// </summary>
        public string FrameGridBtnLongDescription
        {
            get
            {
                return "При нажатии на кнопку вызывается команда выбора помещения. " +
                    "После выбора появляется модальное окно со схемой помещения и инструментами для создания предварительного эскиза." +
                    "\n" +
                    "В инструменты входят: схема расстановки стоек, удаление лишних элементов, размещение стойки на предварительный просмотр, " +
                    "выбор привязки стоек, перенос предварительного просмотра в проект." +
                    "\n" +
                    "После перенесения, окно предварительного просмотра закрывается и создаётся сборка из простых 3D элементов " +
                    "для последующего размещения элементов фальшпола. Сборка автоматически выделяется в проекте для " +
                    "возможности вызова редактирования сборки с помощью стандартных инструментов Revit. На этом этапе можно " +
                    "внести корректировки в схему построения каркаса фальшпола.";
            }
        }

        public string PlaceElementsBtnName
        {
            get
            {
                return "Построение каркаса";
            }
        }
        /// <summary>
        /// Ties this button to the frame-grid command: a frame grid must be created first.
        /// </summary>
        public string PlaceElementsBtnText
        {
            get
            {
                return "Для выбора необходимо создать сетку каркаса";
            }
        }
        /// <summary>
        /// Also one constant, with two "\n" pieces giving three paragraphs: a three-part window
        /// that does not block Revit, the left part's grid selection with its beam layout, and the
        /// middle part's rack image. The escaped quotes keep "сетки каркаса" quoted in the text.
        /// </summary>
        public string PlaceElementsBtnLongDescription
        {
            get
            {
                return "При нажатии на кнопку появляется окно, разделенное на 3 части. Окно не блокирует основной интерфейс Revit." +
                   "\n" +
                   "В левой части находится кнопка для вызова команды выбора построенного экземпляра \"сетки каркаса\". После выбора сетки " +
                   "над кнопкой отображается схема расположения балок, с учетом выбранной конфигурации в правой части окна." +
                   "\n" +
                   "В средней части появляется изображение выбранного типа стойки.";
            }
        }
        /// <summary>
        /// "Racks built" and "beams built"; together with View_From ("из", of), the wording suits a
        /// count such as "Построено стоек 12 из 40".
        /// </summary>
        public string View_BuildRacks
        {
            get
            {
            return "Построено стоек";
            }
        }
        public string View_BuildBeams
        {
            get
            {
            return "Построено балок";
            }
        }

        public string View_From
        {
            get
            {
                return "из";
            }
        }

        /// <summary>
        /// View_Done is "done" and Btn_Start is "start".
        /// </summary>
        public string View_Done
        {
            get
            {
                return "Сделано";
            }
        }
        public string Btn_Start
        {
            get
            {
                return "Старт";
            }
        }
        /// <summary>
        /// Returns "Да" (yes), not "OK".
        /// </summary>
        public string Btn_OK
        {
            get
            {
                return "Да";
            }
        }
        public string Btn_NO
        {
            get
            {
                return "Нет";
            }
        }

        /// <summary>
        /// "Already built".
        /// </summary>
        public string View_AlreadyBuild
        {
            get
            {
                return "Уже построено";
            }
        }

        /// <summary>
        /// Asks the user to check the rack type and the beam type.
        /// </summary>
        public string View_CheckRack_and_Beam_type
        {
            get
            {
                return "Проверьте тип стойки и балки";
            }
        }

        /// <summary>
        /// Reports that no frame grids have been built on the view.
        /// </summary>
        public string View_ThereAreNotAnyAssembliesInView
        {
            get
            {
                return "Нет построеных сеток каркаса на виде";
            }
        }

        /// <summary>
        /// View_LineSymbolIsNull and View_PointSymbolIsNull implement IDictionaryForBuildFrame and
        /// say the line type or the point type is empty.
        /// </summary>
        public string View_LineSymbolIsNull
        {
            get
            {
                return "Тип линии пуст";
            }
        }

        public string View_PointSymbolIsNull
        {
            get
            {
                return "Тип точки пуст";
            }
        }

        /// <summary>
        /// Only the warning text lives here; the threshold for "too small" is not set in this
        /// class.
        /// </summary>
        public string View_HeightIsTooSmall
        {
            get
            {
                return "Высота очень мала";
            }
        }

        #endregion
    }
}
