/*
 * Starts a Word instance, removes a custom popup menu from the active menu bar if one is found,
 * then quits Word.
 */
using System;

using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

namespace DeleteMenu
{
    class Program
    {
        void DeleteAnyExistingMenu(Word.Application app)
        {
            try
            {
                // Searches recursively for a visible popup whose tag matches; a failed cast or COM
                // error lands in the catch.
                Office.CommandBarPopup existingMenu = (Office.CommandBarPopup)app.CommandBars.ActiveMenuBar.FindControl(Office.MsoControlType.msoControlPopup, System.Type.Missing, "LorriLiaMenu", true, true);
                if (existingMenu != null)
                {
                    // Passing true deletes the control for the current session only.
                    existingMenu.Delete(true);
                }
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message);
            }
        }

        static void Main(string[] args)
        {
            Word.Application app = new Word.ApplicationClass();

            new Program().DeleteAnyExistingMenu(app);
            
            object missingObj = System.Reflection.Missing.Value;
            // Missing for each argument leaves the save, format and routing options at their
            // defaults.
            app.Quit(ref missingObj, ref missingObj, ref missingObj);
        }
    }
}
