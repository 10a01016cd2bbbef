/*
 * Keeps the chosen UI language in a small text file in the Temp folder and hands out the matching
 * view dictionary. SetLanguage writes the enum's number and remembers it. GetLanguage prefers the
 * remembered value, otherwise reads the file, and falls back to RUS. GetDictionaryForViews maps
 * the language to an English or Russian dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using VALVANIA.Revit.Share.Models;

namespace VALVANIA.Revit.Share.Services
{
    internal class LanguageService
    {
        public LanguageType? Language { get; private set; }

        string SettingsTempFilePath;

        public LanguageService()
        {
            string tempPath = Path.GetTempPath();
            // Trailing backslashes give empty parts, which are dropped. When the last part is not
            // "temp", as in ...\Temp\2\, that part is removed so the file lands directly in
            // ...\Temp.
            var splitedPath = tempPath.Split(new[] { '\\' }).Where(x => !string.IsNullOrEmpty(x)).ToList();
            if (splitedPath.LastOrDefault().ToLower() != "temp")
                splitedPath.Remove(splitedPath.LastOrDefault());

            var tempPathLessTemp = string.Join("\\", splitedPath);
            SettingsTempFilePath = tempPathLessTemp + "/VALVANIA_settings.txt";
        }

        public void SetLanguage(LanguageType language)
        {
            // Language changes only when the write succeeds; a write error reaches the caller.
            File.WriteAllText(SettingsTempFilePath, ((int)language).ToString());
            Language = language;
        }

        public LanguageType GetLanguage()
        {
            if (!Language.HasValue)
            {
                try
                {
                    var firstLine = File.ReadLines(SettingsTempFilePath).FirstOrDefault();
                    if (!string.IsNullOrEmpty(firstLine))
                    {
                        // On a parse failure languageNumber is 0 and is compared like any other
                        // number. A value matching neither member falls through to the RUS
                        // default, and the value read is returned without being stored in
                        // Language.
                        int.TryParse(firstLine, out int languageNumber);
                        if (languageNumber == (int)LanguageType.RUS)
                            return LanguageType.RUS;
                        if (languageNumber == (int)LanguageType.ENG)
                            return LanguageType.ENG;
                    }
                }
                catch { }
            }
            return Language ?? LanguageType.RUS;
        }

        /// <summary>
        /// Метод возвращает словарь для всех стандартных чатей интерфейса, в тч для окон (Не для Revit окон/кнопок)
        /// </summary>
        /// <param name="language">Язык: RUS или ENG</param>
        /// <returns></returns>
        public IDictionaryForViews GetDictionaryForViews(LanguageType language)
        {
            // Any language other than ENG gets the Russian dictionary.
            IDictionaryForViews dictionary = new RusDictionary();
            if (language == LanguageType.ENG)
                dictionary = new EngDictionary();

            return dictionary;
        }
    }
}
