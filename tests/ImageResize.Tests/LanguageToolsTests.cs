/*
 * Tests LanguageTools against the real settings folder, which startWith resets before each test to
 * either no folder or a chosen config.xml. The tests check the defaults on a first run, that a
 * chosen language is saved and read back, and which config files are passed over. They also check
 * fallbacks for missing text and entries without names, and that translation reaches list-view
 * columns, context menus and nested menus. One test rewrites the language file and restores it
 * afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

// All tests share one config.xml and Mono's Windows Forms.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageResize.Tests
{
    public class LanguageToolsTests
    {
        /// <summary>
        /// The folder under the user's application data; the tests expect config.xml to appear
        /// here.
        /// </summary>
        internal static readonly string configFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ImageResize");

        /// <summary>
        /// Starts a test as a first run: no settings folder, or one config.xml with the given text.
        /// </summary>
        internal static void startWith(string configText)
        {
            if (Directory.Exists(configFolder))
            {
                // The recursive delete removes config.xml and anything else, so nothing carries
                // over from an earlier test.
                Directory.Delete(configFolder, true);
            }
            // A null argument stands for a first run with no folder at all.
            if (configText != null)
            {
                Directory.CreateDirectory(configFolder);
                File.WriteAllText(Path.Combine(configFolder, "config.xml"), configText);
            }
        }

        [Fact]
        public void firstStartSavesSettingsThatTheNextStartReads()
        {
            startWith(null);
            LanguageTools languageTools = new LanguageTools();
            Assert.Equal("en-GB", languageTools.defaultLang);
            // Asking for a form's node does not by itself mark the configuration as existing.
            languageTools.getConfigurationData("MainForm");
            Assert.False(languageTools.configurationExists);

            languageTools.defaultLang = "de-DE";

            // Setting defaultLang writes the file at once, and a new instance reads "de-DE" back
            // from it.
            Assert.True(File.Exists(Path.Combine(configFolder, "config.xml")));
            Assert.Equal("de-DE", new LanguageTools().defaultLang);
        }

        [Fact]
        public void emptyDefaultLangIsFilledWithEnglish()
        {
            // An element that is present but empty still yields the English default.
            startWith("<config><controls/><default_lang></default_lang></config>");
            Assert.Equal("en-GB", new LanguageTools().defaultLang);
        }

        /// <summary>
        /// Neither case has exactly one config element: the first has none and the second has two.
        /// </summary>
        [Theory]
        [InlineData("<?xml version=\"1.0\" encoding=\"utf-8\"?><settings/>")]
        [InlineData("<settings><config/><config/></settings>")]
        public void fileWithoutExactlyOneConfigIsPassedOver(string configText)
        {
            startWith(configText);
            LanguageTools languageTools = new LanguageTools();
            // The node is its own document's root, which shows that the read <settings> wrapper
            // was not used.
            Assert.Same(languageTools.configurationNode, languageTools.configurationNode.OwnerDocument.DocumentElement);
            Assert.Equal("en-GB", languageTools.defaultLang);
        }

        [Fact]
        public void unknownLanguageLeavesSettingAndFileUnchanged()
        {
            startWith(null);
            LanguageTools languageTools = new LanguageTools();
            languageTools.defaultLang = "de-DE";
            // A snapshot taken before the unknown code is set, used to show the file is not
            // rewritten.
            string savedText = File.ReadAllText(languageTools.configurationFile);

            languageTools.defaultLang = "xx-XX";

            Assert.Equal("de-DE", languageTools.defaultLang);
            Assert.Equal(savedText, File.ReadAllText(languageTools.configurationFile));
        }

        [Fact]
        public void getMessageFallsBackToItsDefaultText()
        {
            startWith(null);
            // Message 99 is absent, so the caller's default text is returned.
            Assert.Equal("fallback", new LanguageTools().getMessage(99, "fallback"));
        }

        [Fact]
        public void commentsAndEntriesWithoutNamesInTheLanguageFileArePassedOver()
        {
            startWith(null);
            // The test edits the real language file, so its text is kept for restoring.
            string languageFile = new LanguageTools().languageFileName;
            string languageText = File.ReadAllText(languageFile);
            try
            {
                // This adds a language with no name, a comment and a component with no name
                // attribute, and a comment among the messages.
                File.WriteAllText(languageFile, languageText.Replace("<languages>", "<languages><language code=\"fr-FR\"/>")
                    .Replace("<components>", "<components><!-- note --><component>unnamed</component>")
                    .Replace("<messages>", "<messages><!-- note -->"));
                LanguageTools languageTools = new LanguageTools();
                string menuText;

                // The nameless fr-FR entry is left out, and the two named languages keep their
                // file order.
                Assert.Equal(new[] { "en-GB=English", "de-DE=Deutsch" }, languageTools.languageList);
                Assert.True(languageTools.getComponentText("languageMenu", out menuText));
                Assert.Equal("&Language", menuText);
                Assert.Equal("No help is available for this item.", languageTools.getMessage(1, "fallback"));
            }
            finally
            {
                // Restoring in finally keeps the edited file from leaking into later tests even
                // when an assertion fails.
                File.WriteAllText(languageFile, languageText);
            }
        }

        [Fact]
        public void translateFormReachesColumnsContextMenusAndNestedMenus()
        {
            startWith(null);
            using (Form form = new Form())
            {
                ListView listView = new ListView();
                // Columns.Add(key, text) makes "labelHelp" the column's Name, so it gets
                // labelHelp's translation.
                ColumnHeader column = listView.Columns.Add("labelHelp", "column");
                Label label = new Label();
                label.Name = "MainForm";
                label.Text = "kept";
                label.ContextMenuStrip = new ContextMenuStrip();
                ToolStripItem contextItem = label.ContextMenuStrip.Items.Add("context");
                // A context-menu item is reached only through the label's ContextMenuStrip, not
                // through Controls.
                contextItem.Name = "languageMenu";
                MenuStrip menuStrip = new MenuStrip();
                ToolStripMenuItem outerItem = new ToolStripMenuItem("outer");
                ToolStripItem nestedItem = outerItem.DropDownItems.Add("nested");
                nestedItem.Name = "languageMenu";
                menuStrip.Items.Add(outerItem);
                form.Controls.AddRange(new Control[] { listView, label, menuStrip });

                new LanguageTools().translateForm(form);

                Assert.Equal("Press F1 for help on the item under the mouse pointer.", column.Text);
                Assert.Equal("&Language", contextItem.Text);
                Assert.Equal("&Language", nestedItem.Text);
                // The outer item has no Name, so its text is left unchanged.
                Assert.Equal("outer", outerItem.Text);
                // MainForm's entry has help but an empty translation
                Assert.Equal("kept", label.Text);
            }
        }
    }
}
