using System;
using System.Windows.Forms;

namespace AlnoRel.Helpers
{
    internal static class ProgressBarColorHandler
    {

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr w, IntPtr l);

        public static void SetState(this ProgressBar pBar, int state)
        {
            // Reading Handle creates the window handle if the control does not have one yet.
            SendMessage(pBar.Handle, 1040, (IntPtr)state, IntPtr.Zero);
        }

        /// <summary>
        /// value must lie between Minimum and Maximum, or setting Value throws
        /// ArgumentOutOfRangeException. E.g. Maximum 100, value 100: Maximum 101, Value 101,
        /// Maximum back to 100, then Value 100.
        /// </summary>
        public static void SetProgressNoAnimation(this ProgressBar progressBar, int value)
        {
            // To get around the progressive animation, we need to move the 
            // progress bar backwards.
            if (value == progressBar.Maximum)
            {
                // Special case as value can't be set greater than Maximum.
                progressBar.Maximum = value + 1;    // Temporarily Increase Maximum  
                progressBar.Value = value + 1;      // Move past
                progressBar.Maximum = value;        // Reset maximum
            }
            else
            {
                progressBar.Value = value + 1;      // Move past
            }
            progressBar.Value = value;          // Move to correct value
        }
    }
}
