/*
 * Loads a per-user XML configuration and an XML language file that sits beside the executable,
 * then uses the selected language to set texts on Windows Forms controls and to supply messages.
 * The constructor reads or builds the configuration with its controls and default_lang children,
 * and only after that succeeds does it load the language file and select the saved default
 * language. loadLanguage rebuilds the language and component lists and keeps the components and
 * messages nodes that the lookup methods search. Setting defaultLang loads a language and, when
 * that works, writes its code to the configuration and saves it. translateForm walks a form's
 * controls and menus and replaces each text that has a matching component entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ImageResize
{
    class LanguageTools
    {
        // language
        string dataFile = Path.GetDirectoryName(Application.ExecutablePath) + @"\language.xml";
        /// <summary>
        /// Code of the language last selected by loadLanguage; updateDefault writes this value back
        /// to the configuration.
        /// </summary>
        string dataLang = "";
        XmlDocument xml = new XmlDocument();
        bool dataLoaded = false;
        /// <summary>
        /// The single "languages" element. It stays null when the configuration did not load, the
        /// file is missing, or the file has no single such element, and then every lookup returns
        /// false.
        /// </summary>
        System.Xml.XmlNode rootItem = null;
        System.Xml.XmlNode dataItem = null;
        System.Xml.XmlNode cmpNode = null;
        System.Xml.XmlNode msgNode = null;
        /// <summary>
        /// Each entry has the form "code=name", e.g. "en-GB=English".
        /// </summary>
        List<string> lngList = new List<string>();
        List<string> cmpList = new List<string>();


        // configuration
        string configFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ImageResize\config.xml";
        XmlDocument xmlConfig = new XmlDocument();
        System.Xml.XmlNode cfgNode = null, cfgControlNode = null, cfgDefaultLangNode = null;
        /// <summary>
        /// Gates saving, updateDefault, getConfigurationData and the loading of the language file.
        /// </summary>
        bool cfgLoaded = false;


        public LanguageTools()
        {
            System.Xml.XmlNodeList itemList = null;
            if (configurationExists)
            {
                // With no resolver, external DTDs and entities named in the file are not fetched
                // during Load.
                xmlConfig.XmlResolver = null;
                xmlConfig.Load(configurationFile);
                itemList = xmlConfig.GetElementsByTagName("config");
                // With zero or several "config" elements, cfgNode stays null and the loaded
                // document is replaced by a new one below.
                if (itemList.Count == 1) { cfgNode = itemList[0]; }
            }

            if (cfgNode == null)
            {
                // create new configuration
                xmlConfig = new XmlDocument();
                // The new document exists only in memory until saveConfiguration writes it.
                XmlDeclaration xmldecl = xmlConfig.CreateXmlDeclaration("1.0", "utf-8", null);
                cfgNode = xmlConfig.CreateElement("config");
                // DocumentElement is still null here, so the declaration is appended as the first
                // node and the config element then follows it.
                xmlConfig.InsertBefore(xmldecl, xmlConfig.DocumentElement);
                xmlConfig.AppendChild(cfgNode);
            }
            if (cfgNode != null)
            {
                // With creation allowed and cfgNode non-null, getChildByName returns true, so both
                // children exist afterwards and cfgLoaded is set.
                if (getChildByName(cfgNode, "controls", true, out cfgControlNode) &&
                    getChildByName(cfgNode, "default_lang", true, out cfgDefaultLangNode)
                )
                {
                    // An empty default_lang gets the assembly's neutral resource language, or
                    // "en-GB" if none is declared.
                    if (cfgDefaultLangNode.InnerText.Length == 0)
                    {
                        cfgDefaultLangNode.InnerText = defaultLangName();
                    }
                    cfgLoaded = true;
                }
            }

            // language
            if (configurationLoaded && languageFileExists)
            {
                xml.XmlResolver = null;
                xml.Load(languageFileName);
                // If no language element carries the saved code, loadLanguage leaves
                // languageDataLoaded false and the form texts are left unchanged.
                itemList = xml.GetElementsByTagName("languages");
                if (itemList.Count == 1)
                {
                    rootItem = itemList[0];
                    loadLanguage(defaultLang);
                }
            }
        }


        /// <summary>
        /// Returns the first child whose Name equals childName, using string.CompareTo. When none
        /// matches and creation is allowed, it appends a new empty element and returns it.
        /// parentNode must be non-null in that case. With creation off and no match it returns
        /// false and childNode is null.
        /// </summary>
        private bool getChildByName(XmlNode parentNode, string childName, bool createIfNotExists, out XmlNode childNode)
        {
            childNode = null;
            if (parentNode != null && parentNode.HasChildNodes)
            {
                foreach (XmlNode childFound in parentNode.ChildNodes)
                {
                    if (childFound.Name.CompareTo(childName) == 0)
                    {
                        childNode = childFound;
                        return true;
                    }
                }
            }
            if (createIfNotExists)
            {
                childNode = parentNode.OwnerDocument.CreateElement(childName);
                parentNode.AppendChild(childNode);
                return true;
            }
            return false;
        }


        #region language_file

        /// <summary>
        /// Reads the NeutralResourcesLanguage attribute of the executing assembly and falls back to
        /// "en-GB" when the attribute is absent.
        /// </summary>
        private string defaultLangName()
        {
            object[] attribList = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Resources.NeutralResourcesLanguageAttribute), false);
            if (attribList.Length > 0)
            {
                System.Resources.NeutralResourcesLanguageAttribute assemblyCultureAttribute = (System.Resources.NeutralResourcesLanguageAttribute)attribList[0];
                return assemblyCultureAttribute.CultureName;
            }
            return "en-GB";
        }

        /// <summary>
        /// Writes the code into the default_lang node and saves at once. Nothing happens when the
        /// configuration did not load.
        /// </summary>
        private void updateDefault(string langName)
        {
            if (configurationLoaded)
            {
                // change loaded node
                cfgDefaultLangNode.InnerText = langName;

                // save configuration
                saveConfiguration();
            }
        }

        /// <summary>
        /// Every language element with a non-empty code and name is added to lngList, even when it
        /// is not the one requested, so languageList shows all usable languages after any call. If
        /// several elements share the requested code, the last one wins because the loop does not
        /// stop. The lists are cleared first, so a failed call leaves them empty or holding only
        /// the language list.
        /// </summary>
        public bool loadLanguage(string langName)
        {
            dataLoaded = false;
            lngList.Clear();
            cmpList.Clear();
            if (rootItem != null)
            {
                if (rootItem.HasChildNodes)
                {
                    foreach (XmlNode childFound in rootItem.ChildNodes)
                    {
                        if (childFound.Name.CompareTo("language") == 0)
                        {
                            string childLang = childFound.Attributes["code"]?.InnerText ?? "";
                            if (childLang.Length > 0)
                            {
                                string childName = childFound.Attributes["name"]?.InnerText ?? "";
                                if (childName.Length > 0)
                                {
                                    lngList.Add(childLang + "=" + childName);
                                    // An exact match is required; a request for "en-gb" does not
                                    // select an element coded "en-GB".
                                    if (childLang.CompareTo(langName) == 0)
                                    {
                                        dataItem = childFound;
                                        cmpNode = dataItem["components"];
                                        if (cmpNode != null)
                                        {
                                            string cmpName = "";
                                            foreach (System.Xml.XmlNode cmp in cmpNode.ChildNodes)
                                            {
                                                // Text and comment children have null Attributes,
                                                // and the null-conditional operators turn them into
                                                // an empty name, so they are skipped.
                                                cmpName = cmp.Attributes?["name"]?.InnerText ?? "";
                                                if (cmpName.Length > 0)
                                                {
                                                    cmpList.Add(cmpName);
                                                }
                                            }
                                        }
                                        msgNode = dataItem["messages"];
                                        dataLang = langName;
                                        dataLoaded = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dataLoaded;
        }

        /// <summary>
        /// Finds the first child of the current components node whose name attribute equals
        /// componentName. It returns false with a null node when no components node has been found.
        /// </summary>
        public bool getComponentNode(string componentName, out System.Xml.XmlNode nodeData)
        {
            nodeData = null;
            if (cmpNode != null)
            {
                foreach (System.Xml.XmlNode node in cmpNode.ChildNodes)
                {
                    // Nodes without a name attribute give null here, which never equals 0, so they
                    // are skipped.
                    if (node.Attributes?["name"]?.InnerText.CompareTo(componentName) == 0)
                    {
                        nodeData = node;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A component whose text is empty counts as not found, so callers keep their existing
        /// text.
        /// </summary>
        public bool getComponentText(string componentName, out string compontentText)
        {
            compontentText = "";
            System.Xml.XmlNode nodeData = null;
            if (getComponentNode(componentName, out nodeData))
            {
                compontentText = nodeData.InnerText;
                if (compontentText.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The display name comes from the display_name attribute or, if that is empty, from the
        /// element text. The method returns true only when both the display name and the help are
        /// non-empty. Example: a component with help="Starts" and text "Go" gives "Go" and
        /// "Starts".
        /// </summary>
        public bool getComponentHelp(string componentName, out string componentDisplayName, out string componentHelp)
        {
            componentDisplayName = "";
            componentHelp = "";
            System.Xml.XmlNode nodeData = null;
            System.Xml.XmlAttribute attribData = null;
            if (getComponentNode(componentName, out nodeData))
            {
                attribData = nodeData.Attributes["display_name"];
                if (attribData != null)
                { 
                    componentDisplayName = attribData.InnerText;
                }
                if (componentDisplayName.Length == 0)
                {
                    componentDisplayName = nodeData.InnerText;
                }
                if (componentDisplayName.Length > 0)
                {
                    attribData = nodeData.Attributes["help"];
                    if (attribData != null)
                    {
                        componentHelp = attribData.InnerText;
                        if (componentHelp.Length > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// IDs are compared as strings with msgID.ToString(), so an attribute of "07" never matches
        /// 7. A match with empty text does not end the search, and a later node with the same ID
        /// can still supply text.
        /// </summary>
        public bool getMessageByID(int msgID, out string messageText)
        {
            messageText = "";
            if (msgNode != null)
            {
                foreach (System.Xml.XmlNode node in msgNode.ChildNodes)
                {
                    System.Xml.XmlAttribute attribData = node.Attributes?["messageid"];
                    if ((attribData != null) && (attribData.InnerText.CompareTo(msgID.ToString()) == 0))
                    {
                        messageText = node.InnerText;
                        if (messageText.Length > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Falls back to defaultValue when the ID is missing or its text is empty.
        /// </summary>
        public string getMessage(int msgID, string defaultValue)
        {
            string msgData = "";
            if (getMessageByID(msgID, out msgData))
            {
                return msgData;
            }
            return defaultValue;
        }

        /// <summary>
        /// Translates by the item's Name, then recurses into the drop-down items, so submenus at
        /// any depth are covered.
        /// </summary>
        private void translateToolStripItem(ToolStripItem menuItem)
        {
            if (menuItem != null)
            {
                string menuText = "";
                if (getComponentText(menuItem.Name, out menuText))
                {
                    menuItem.Text = menuText;
                }
                if (menuItem is ToolStripMenuItem)
                {
                    ToolStripDropDown dropDown = (menuItem as ToolStripMenuItem).DropDown;
                    if (dropDown != null)
                    {
                        foreach (ToolStripItem subMenuItem in dropDown.Items)
                        {
                            translateToolStripItem(subMenuItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the form's direct child controls are visited. Menu strips, list view column headers
        /// and context menus are handled by item name.
        /// </summary>
        public void translateForm(Form formData)
        {
            string compontentText = "";
            foreach (Control ctrl in formData.Controls)
            {
                if (ctrl is MenuStrip)
                {
                    MenuStrip menuStrip = ctrl as MenuStrip;
                    foreach (ToolStripItem menuItem in menuStrip.Items)
                    {
                        translateToolStripItem(menuItem);
                    }
                    // A MenuStrip's own text and its context menu are skipped once its items are
                    // done.
                    continue;
                }
                // For a ListView only the column headers are translated, each by its header Name,
                // and the control's own text is left as is.
                if (ctrl is ListView)
                {
                    ListView listViewCtrl = ctrl as ListView;
                    foreach (ColumnHeader ctrlHeader in listViewCtrl.Columns)
                    {
                        if (getComponentText(ctrlHeader.Name, out compontentText))
                        {
                            ctrlHeader.Text = compontentText;
                        }
                    }
                }
                else
                {
                    if (getComponentText(ctrl.Name, out compontentText))
                    {
                        ctrl.Text = compontentText;
                    }
                }

                // check for context menu
                ContextMenuStrip contextMenu = ctrl.ContextMenuStrip;
                // Context menu items are translated for every control that reaches this point,
                // including list views.
                if (contextMenu != null)
                {
                    foreach (ToolStripItem menuItem in contextMenu.Items)
                    {
                        translateToolStripItem(menuItem);
                    }
                }
            }
        }

        #endregion


        #region properties

        /// <summary>
        /// Reads the saved code straight from the configuration node.
        /// </summary>
        public string defaultLang
        {
            get { return cfgDefaultLangNode.InnerText; }
            // The configuration changes only when the code exists in the language file; an unknown
            // code leaves the saved default as it was but clears the loaded language.
            set { if (loadLanguage(value)) { updateDefault(dataLang); } }
        }

        public string languageFileName
        {
            get { return dataFile; }
        }

        public bool languageFileExists
        {
            get { return File.Exists(languageFileName); }
        }

        public bool languageDataLoaded
        {
            get { return dataLoaded; }
        }

        /// <summary>
        /// Returns the live list, which each loadLanguage call clears and refills.
        /// </summary>
        public List<string> languageList
        {
            get { return lngList; }
        }

        public List<string> componentList
        {
            get { return cmpList; }
        }

        #endregion


        #region configuration_file

        public string configurationFile
        {
            get { return configFile; }
        }

        public bool configurationExists
        {
            get { return File.Exists(configurationFile); }
        }

        public bool configurationLoaded
        {
            get { return cfgLoaded; }
        }

        public System.Xml.XmlNode configurationNode
        {
            get { return cfgNode; }
        }

        /// <summary>
        /// Creates the ImageResize folder first, because it may not exist on first use. When the
        /// configuration did not load, nothing is saved.
        /// </summary>
        public void saveConfiguration()
        {
            if (configurationLoaded)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(configurationFile));
                xmlConfig.Save(configurationFile);
            }
        }

        public System.Xml.XmlNode configurationControlsNode
        {
            get { return cfgControlNode; }
        }

        /// <summary>
        /// Returns the named child of the controls node and creates it if it is missing. New nodes
        /// reach disk only when saveConfiguration is called, and the method returns null when the
        /// configuration did not load.
        /// </summary>
        public System.Xml.XmlNode getConfigurationData(string configName)
        {
            if (configurationLoaded)
            {
                System.Xml.XmlNode nodeData = null;
                if (getChildByName(cfgControlNode, configName, true, out nodeData))
                {
                    return nodeData;
                }
            }
            return null;
        }

        public System.Xml.XmlNode configurationDefaultLangNode
        {
            get { return cfgDefaultLangNode; }
        }

        #endregion


    }
}
