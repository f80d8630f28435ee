/*
 * These tests cover the separate DeleteMenu program, which they load by assembly name and call
 * through reflection because its Main and DeleteAnyExistingMenu are non-public. A MenuBar.xml that
 * describes a leftover popup tagged LorriLiaMenu is written next to the Word interop assembly
 * before Main runs. The test then expects that Main shows no message and leaves the file as it
 * was, that a new Word instance has the popup, and that DeleteAnyExistingMenu removes it. Dispose
 * deletes the file again.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace LorriLia.WordAddIn.Tests
{
    public class DeleteMenuTests : IDisposable
    {
        private readonly Type _program = Assembly.Load("DeleteMenu").GetType("DeleteMenu.Program");
        private readonly string _menuBar = Path.Combine(Path.GetDirectoryName(typeof(Word.Application).Assembly.Location), "MenuBar.xml");
        /// <summary>
        /// No steps are ever queued, so this instance only records message box texts and closes
        /// every message box with OK.
        /// </summary>
        private readonly Dialogs _dialogs = new Dialogs();

        private Office.CommandBarControl FindLeftover(Word.Application app)
        {
            // Searches the active menu bar recursively for a visible popup with that tag, and
            // returns null when none is found.
            return app.CommandBars.ActiveMenuBar.FindControl(Office.MsoControlType.msoControlPopup, Type.Missing, "LorriLiaMenu", true, true);
        }

        private void DeleteAnyExistingMenu(Word.Application app)
        {
            // Passing true to CreateInstance allows a non-public constructor, and each call works
            // on a fresh instance.
            _program.GetMethod("DeleteAnyExistingMenu", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Activator.CreateInstance(_program, true), new object[] { app });
        }

        [Fact]
        public void DeleteMenuRemovesTheLeftoverMenuForTheSession()
        {
            string leftover = "<menubar><control type=\"msoControlPopup\" caption=\"LorriLia\" tag=\"LorriLiaMenu\">" +
                "<control type=\"msoControlButton\" caption=\"Campaign Info\" tag=\"\" /></control></menubar>";
            File.WriteAllText(_menuBar, leftover);

            _program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });

            Assert.Empty(_dialogs.Messages);
            // Main must not rewrite the file.
            Assert.Equal(leftover, File.ReadAllText(_menuBar));
            Word.Application app = new Word.ApplicationClass();
            Assert.NotNull(FindLeftover(app));
            DeleteAnyExistingMenu(app);
            Assert.Null(FindLeftover(app));
        }

        public void Dispose()
        {
            _dialogs.Dispose();
            File.Delete(_menuBar);
        }
    }
}
