/*
 * Tests the add-in's startup pieces: the ribbon built by App.OnStartup, the stored language, and
 * the manual PDF. The ribbon and language tests run under LanguageSetting, which sets a language
 * and puts the previous one back when disposed. Both tests share the language setting file, so the
 * collection attribute keeps them from running in parallel. The ribbon test also loads each
 * button's assembly and checks that the class it names is an IExternalCommand.
 */
using Autodesk.Revit.UI;
using VALVANIA.Revit.Share.Models;
using VALVANIA.Revit.Share.Services;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    /// <summary>
    /// The ribbon and the language share the language setting file, so they run one after another.
    /// </summary>
    [Collection("Language setting")]
    public class StartTests
    {
        [Fact]
        public void Ribbon_OnStartupMakesTheTabPanelsAndButtonsThatNameCommandsInTheOutputFolder()
        {
            // With English set, the button texts can be compared with fixed English strings.
            using (new LanguageSetting(LanguageType.ENG))
            {
                var ribbon = new UIControlledApplication();

                Assert.Equal(Result.Succeeded, new App().OnStartup(ribbon));

                var panels = ribbon.GetRibbonPanels(ProjectsConstNames.TabName);
                // Panels and buttons are checked in the order the ribbon holds them.
                Assert.Equal(new[] { "Rules and settings", "Frame" }, panels.Select(x => x.Name));
                var buttons = panels.SelectMany(x => x.GetItems()).Cast<PushButton>().ToList();
                Assert.Equal(new[] { "Checking", "Families", "Language", "Manual", "FrameGrid", "FrameBuilder", "Specification" }, buttons.Select(x => x.Name));
                Assert.Equal("Check template", buttons[0].ItemText);
                Assert.StartsWith("When you press the button", buttons[4].LongDescription);
                foreach (var button in buttons)
                {
                    // AppContext.BaseDirectory ends with a separator and GetDirectoryName returns
                    // none, so the trailing separator is trimmed before comparing.
                    Assert.Equal(AppContext.BaseDirectory.TrimEnd('/', '\\'), Path.GetDirectoryName(button.AssemblyName));
                    // Each button's assembly is loaded from its path, and its class is looked up
                    // by name; a null type fails the IsAssignableFrom check.
                    var commandType = Assembly.LoadFrom(button.AssemblyName).GetType(button.ClassName);
                    Assert.True(typeof(IExternalCommand).IsAssignableFrom(commandType), button.ClassName);
                }
            }
        }

        [Fact]
        public void Language_SetIsReadBackByANewServiceAndGivesItsDictionary()
        {
            using (new LanguageSetting(LanguageType.ENG))
            {
                var languageService = new LanguageService();
                Assert.Equal(LanguageType.ENG, languageService.GetLanguage());
                Assert.Equal("Rules and settings", languageService.GetDictionaryForViews(languageService.GetLanguage()).MainPanelName);

                // The language is set through one instance and read through fresh ones, so it must
                // be stored outside the instance.
                new LanguageService().SetLanguage(LanguageType.RUS);

                Assert.Equal(LanguageType.RUS, new LanguageService().GetLanguage());
                Assert.IsType<RusDictionary>(new LanguageService().GetDictionaryForViews(LanguageType.RUS));
            }
        }

        [Fact]
        public void Manual_ThePdfIsInTheAssembliesFolder()
        {
            var path = new CommonViewService().GetManualDocumentPath();

            Assert.True(File.Exists(path), path);
            // A PDF file starts with the "%PDF" header.
            Assert.StartsWith("%PDF", File.ReadAllText(path));
        }

        /// <summary>
        /// Sets the language through LanguageService and sets back the one read before.
        /// </summary>
        private class LanguageSetting : IDisposable
        {
            /// <summary>
            /// A field initializer runs before the constructor body, so the earlier language is
            /// read before the new one is set.
            /// </summary>
            private readonly LanguageType _before = new LanguageService().GetLanguage();

            public LanguageSetting(LanguageType language)
            {
                new LanguageService().SetLanguage(language);
            }

            public void Dispose()
            {
                // Putting back the earlier language keeps one test's setting from leaking into the
                // next.
                new LanguageService().SetLanguage(_before);
            }
        }
    }
}
