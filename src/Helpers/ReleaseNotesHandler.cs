/*
 * Picks the "release notes not available" text by UI culture name. A name containing "de" gets the
 * German text, otherwise a name containing "zh" gets the Chinese text, and anything else gets the
 * default text. Because these are substring tests, "de" is checked first and matches anywhere in
 * the name.
 */
using System;
using System.Threading;

namespace AlnoRel.Helpers
{
    internal static class ReleaseNotesHandler
    {
        internal static string GetNotAvailableReleaseNotes()
        {
            var culture = Thread.CurrentThread.CurrentUICulture.Name;

            if (culture.Contains("de")) return Properties.Resources.BEY_FirmwareUpdater_Release_Notes_NotAvailable_DE;
            if (culture.Contains("zh")) return Properties.Resources.BEY_FirmwareUpdater_Release_Notes_NotAvailable_ZH;

            return Properties.Resources.BEY_FirmwareUpdater_Release_Notes_NotAvailable;


        }
    }
}
