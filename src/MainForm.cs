/*
 * Builds the main window's language menu from the list LanguageTools supplies, then translates the
 * window and ticks the current language. Picking a language stores it in LanguageTools and
 * translates the window again. F1 shows the help for the control under the mouse pointer. On load
 * and on closing, the window size is read from and written to an XML node named after the form,
 * and closing then saves the configuration.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace ImageResize
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// One instance holds the configuration and translations for the whole life of the window,
        /// and every handler below reads or changes it.
        /// </summary>
        LanguageTools languageTools = new LanguageTools();

        public MainForm()
        {
            InitializeComponent();
            foreach (string language in languageTools.languageList)
            {
                // each entry looks like "de-DE=Deutsch": the item is named by the code and shows the name
                string[] languageData = language.Split(new char[] { '=' }, 2);
                ToolStripMenuItem languageItem = new ToolStripMenuItem(languageData[1]);
                languageItem.Name = languageData[0];
                languageItem.Click += languageItem_Click;
                languageMenu.DropDownItems.Add(languageItem);
            }
            // This runs only after every language item exists, so the loop in translate can tick
            // the right one.
            translate();
        }

        private void translate()
        {
            languageTools.translateForm(this);
            foreach (ToolStripMenuItem languageItem in languageMenu.DropDownItems)
            {
                // Only the item whose Name equals the current code is checked; with "de-DE" the
                // "Deutsch" item is ticked and the rest are cleared.
                languageItem.Checked = languageItem.Name == languageTools.defaultLang;
            }
        }

        private void languageItem_Click(object sender, EventArgs e)
        {
            // The tests show that an unknown code leaves defaultLang unchanged, so the translation
            // below uses whatever code defaultLang now holds.
            languageTools.defaultLang = (sender as ToolStripItem).Name;
            translate();
        }

        /// <summary>
        /// The help of the control under the mouse pointer, or of the window itself; where there is
        /// none, a message that says so.
        /// </summary>
        internal void getHelp(Point mousePosition, out string helpCaption, out string helpText)
        {
            // MousePos is in screen coordinates, so it is converted first; a point over no direct
            // child returns null and falls back to the form.
            Control helpControl = GetChildAtPoint(PointToClient(mousePosition)) ?? this;
            if (!languageTools.getComponentHelp(helpControl.Name, out helpCaption, out helpText))
            {
                helpCaption = Text;
                helpText = languageTools.getMessage(1, "No help is available for this item.");
            }
        }

        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string helpCaption, helpText;
            getHelp(hlpevent.MousePos, out helpCaption, out helpText);
            MessageBox.Show(this, helpText, helpCaption);
            // Marking the event handled stops any further help processing for this press of F1.
            hlpevent.Handled = true;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            XmlElement sizeNode = (XmlElement)languageTools.getConfigurationData(Name);
            int width, height;
            // Both attributes must parse, or the designer's size is kept; a first run has neither
            // attribute.
            if (int.TryParse(sizeNode.GetAttribute("width"), out width) && int.TryParse(sizeNode.GetAttribute("height"), out height))
            {
                Size = new Size(width, height);
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            XmlElement sizeNode = (XmlElement)languageTools.getConfigurationData(Name);
            sizeNode.SetAttribute("width", Width.ToString());
            sizeNode.SetAttribute("height", Height.ToString());
            // The attributes are saved only here, so the next window's Load finds the size set at
            // this close.
            languageTools.saveConfiguration();
        }
    }
}
