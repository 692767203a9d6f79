using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace CMS.Utility
{
    /// <summary>
    /// The texts of the suite's screens, read from the language file Language.xml in the program
    /// folder: one element per page, holding one element per text, named by its key.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// The pages of the language file; each name is the name of the page's element.
        /// </summary>
        public enum Page
        {
            _DevicesController
        }

        /// <summary>
        /// The name of the language file in the program folder.
        /// </summary>
        public const string FileName = "Language.xml";

        /// <summary>
        /// Reads the texts of one page from the language file in folder, keyed by element name.
        /// Without the file there, the application base of the running domain is read (the same
        /// folder for a program; the program's own folder when a host such as a test runner starts
        /// it). A page the file does not hold gives an empty table.
        /// </summary>
        public Hashtable LoadXML(string folder, Page page)
        {
            Hashtable htTexts = new Hashtable();
            string strFile = Path.Combine(folder, FileName);
            if (!File.Exists(strFile))
            {
                strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(strFile);
            XmlNode pageNode = doc.DocumentElement.SelectSingleNode(page.ToString());
            if (pageNode != null)
            {
                foreach (XmlNode text in pageNode.ChildNodes)
                {
                    if (text.NodeType == XmlNodeType.Element)
                    {
                        htTexts[text.Name] = text.InnerText;
                    }
                }
            }
            return htTexts;
        }
    }
}
