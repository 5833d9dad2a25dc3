/*
 * Tests MainForm with config files that startWith writes, mostly set to German so that a
 * translation is visible. The tests check the first translation, switching language through the
 * menu, help lookup for a control, for the window itself and for an item without help, and that
 * the window size is kept between runs.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ImageResize.Tests
{
    public class MainFormTests
    {
        static ToolStripMenuItem languageItem(MainForm mainForm, string code)
        {
            // DropDownItems can be indexed by code because the constructor names each item after
            // its language code.
            return (ToolStripMenuItem)((ToolStripMenuItem)mainForm.MainMenuStrip.Items["languageMenu"]).DropDownItems[code];
        }

        [Fact]
        public void comesUpTranslatedInTheConfiguredLanguage()
        {
            LanguageToolsTests.startWith("<config><default_lang>de-DE</default_lang></config>");
            using (MainForm mainForm = new MainForm())
            {
                Assert.Equal("&Sprache", mainForm.MainMenuStrip.Items["languageMenu"].Text);
                Assert.Equal("F1 drücken für Hilfe zu dem Element unter dem Mauszeiger.", mainForm.Controls["labelHelp"].Text);
                Assert.True(languageItem(mainForm, "de-DE").Checked);
            }
        }

        [Fact]
        public void choosingALanguageRetranslatesAndIsKept()
        {
            LanguageToolsTests.startWith("<config><default_lang>de-DE</default_lang></config>");
            using (MainForm mainForm = new MainForm())
            {
                // PerformClick raises the item's Click event and so runs languageItem_Click.
                languageItem(mainForm, "en-GB").PerformClick();

                Assert.Equal("&Language", mainForm.MainMenuStrip.Items["languageMenu"].Text);
                Assert.Equal("Press F1 for help on the item under the mouse pointer.", mainForm.Controls["labelHelp"].Text);
                Assert.True(languageItem(mainForm, "en-GB").Checked);
                Assert.False(languageItem(mainForm, "de-DE").Checked);
            }
            // A new window reads the language that the click saved.
            using (MainForm mainForm = new MainForm())
            {
                Assert.True(languageItem(mainForm, "en-GB").Checked);
            }
        }

        [Fact]
        public void helpOfTheControlOrTheWindowOrAMessage()
        {
            LanguageToolsTests.startWith("<config><default_lang>de-DE</default_lang></config>");
            using (MainForm mainForm = new MainForm())
            {
                // Showing the window places it on screen, so the point conversions here match
                // those in getHelp.
                mainForm.Show();
                string helpCaption, helpText;

                // The point (2, 2) lies inside labelHelp.
                mainForm.getHelp(mainForm.Controls["labelHelp"].PointToScreen(new Point(2, 2)), out helpCaption, out helpText);
                Assert.Equal("Hilfe", helpCaption);
                Assert.Equal("F1 zeigt die Hilfe zu dem Element unter dem Mauszeiger.", helpText);

                // The bottom-right corner of the client area lies under no child, so the form's
                // own help is returned.
                mainForm.getHelp(mainForm.PointToScreen(new Point(mainForm.ClientSize.Width - 2, mainForm.ClientSize.Height - 2)), out helpCaption, out helpText);
                Assert.Equal("ImageResize", helpCaption);
                Assert.StartsWith("Wählen Sie die Sprache", helpText);

                // At x = 300 the point is on the menu strip, which has no help entry, so message 1
                // is shown in German.
                mainForm.getHelp(mainForm.MainMenuStrip.PointToScreen(new Point(300, 2)), out helpCaption, out helpText);
                Assert.Equal("Für dieses Element gibt es keine Hilfe.", helpText);
            }
        }

        [Fact]
        public void windowSizeIsKept()
        {
            LanguageToolsTests.startWith(null);
            using (MainForm mainForm = new MainForm())
            {
                mainForm.Show();
                mainForm.Size = new Size(640, 400);
                // Close raises FormClosing, which writes 640 × 400 and saves the configuration.
                mainForm.Close();
            }
            using (MainForm mainForm = new MainForm())
            {
                mainForm.Show();
                // The second window's Load reads the saved size back.
                Assert.Equal(new Size(640, 400), mainForm.Size);
            }
        }
    }
}
