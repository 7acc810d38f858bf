/*
 * Loads the app's three font families into static fields when a FontStyle is built, then applies
 * them to controls by font code. If the current culture's language is zh, one system font serves
 * all three families and every style becomes Regular. Otherwise, or if that font fails to load,
 * the families come from embedded font bytes loaded into private collections. The families are
 * static but isZHMode is per instance, so the most recently built instance decides the families
 * for all instances.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlnoRel.Helpers
{
    public sealed class FontStyle
    {
        private static FontFamily _regularFontFamily;
        private static FontFamily _boldRobotoFontFamily;
        private static FontFamily _boldMontFontFamily;
        /// <summary>
        /// A family stays usable only while its collection lives, so the collections are kept.
        /// </summary>
        private static readonly List<PrivateFontCollection> _fontCollections = new List<PrivateFontCollection>();

        private bool isZHMode;

        internal FontStyle()
        {
            // This checks CurrentCulture, whereas ReleaseNotesHandler checks CurrentUICulture.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "zh")
                InitializeZHFonts();
            else
                InitializeNormalFonts();

        }

        private void InitializeNormalFonts()
        {
            _boldRobotoFontFamily = GetPrivateFontCollection(Properties.Resources.Roboto_Bold);
            _regularFontFamily = GetPrivateFontCollection(Properties.Resources.Roboto_Regular);
            _boldMontFontFamily = GetPrivateFontCollection(Properties.Resources.Fontfabric_Mont_Bold);
        }
        private void InitializeZHFonts()
        {
            try
            {
                // Constructing a FontFamily from a name that is not installed throws
                // ArgumentException, which the catch turns into the embedded fonts.
                string font = "Microsoft YaHei";
                _boldRobotoFontFamily = new FontFamily(font);
                _regularFontFamily = new FontFamily(font);
                _boldMontFontFamily = new FontFamily(font);
                isZHMode = true;
                Logger.LogMessage("Loaded ZH font", LogType.LogFile);

            }
            catch
            {
                Logger.LogMessage("Failed to load ZH font, using default", LogType.LogFile);
                InitializeNormalFonts();
            }
        }

        private static FontFamily GetPrivateFontCollection(byte[] fontBytes)
        {
            try
            {
                var dataLength = fontBytes.Length;
                // AddMemoryFont takes a pointer, so the font bytes are copied to unmanaged memory
                // first. The collection reads that memory as long as it lives, which is as long as
                // the program, so it is not freed.
                var data = Marshal.AllocCoTaskMem(dataLength);

                Marshal.Copy(fontBytes, 0, data, dataLength);
                PrivateFontCollection fontCollection = new PrivateFontCollection();
                fontCollection.AddMemoryFont(data, dataLength);
                _fontCollections.Add(fontCollection);

                // Each collection holds a single font, so the first family is the one just added.
                // Any exception makes the method return null.
                return fontCollection.Families[0];
            }
            catch { }
            return null;
        }

        public void AllocateFontToControl(Control control, float size, System.Drawing.FontStyle fontStyle, int fontFamily)
        {

            // In zh mode a Bold request, for example, is drawn as Regular.
            var controlFontStyle = isZHMode ? System.Drawing.FontStyle.Regular : fontStyle;

            // Only codes 14, 15 and 16 set a font; any other code leaves the control's font
            // unchanged.
            switch (fontFamily)
            {
                case Constants.RobotoRegularFont:
                    control.Font = new Font(_regularFontFamily, size, controlFontStyle);
                    break;
                case Constants.RobotoBoldFont:
                    control.Font = new Font(_boldRobotoFontFamily, size, controlFontStyle);
                    break;
                case Constants.MontBoldFont:
                    control.Font = new Font(_boldMontFontFamily, size, controlFontStyle);
                    break;
                default:
                    break;

            }

        }
    }
}
