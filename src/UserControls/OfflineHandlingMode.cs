/*
 * Two states: offline handling is being switched on or off.
 */
using AlnoRel.Helpers;
using System.Windows.Forms;
using Ionic.Zip;

namespace AlnoRel.UserControls
{
    public enum OfflineHandlingMode
    {
        Enable,
        Disable
    }
}
