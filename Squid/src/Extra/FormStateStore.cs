/*
 * Keeps one form's settings as string pairs and stores them in formstate.xml under the given
 * folder, a file that several forms can share. The XML has a FormState root with one child element
 * per form name, and each child holds one element per key with the value as its text. Load merges
 * this form's entries from the file into State, and Save writes State back, replacing that form's
 * entries. Both ignore file and XML errors, so a missing or broken file just leaves State as it
 * was.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace SolvoZo.Squid.Extra
{
    public class FormStateStore
    {
        #region Private Fields

        private const string FORMSTATE_FILE = "formstate.xml";
        private string formName;
        private string fullPath;
        /// <summary>
        /// Filled by Load and by callers through State; Save writes exactly this content.
        /// </summary>
        private Dictionary<string, string> currentState;

        #endregion Private Fields

        #region Public Constructors

        public FormStateStore(string formName, string storePath)
        {
            this.formName = formName;
            this.fullPath = Path.Combine(storePath, FORMSTATE_FILE);
            this.currentState = new Dictionary<string, string>();
        }

        #endregion Public Constructors

        #region Public Properties

        public Dictionary<string, string> State
        {
            get { return currentState; }
        }

        #endregion Public Properties

        #region Public Methods

        public void Load()
        {
            try
            {
                if (File.Exists(fullPath))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // With no resolver, DTDs or external entities named in the file are not
                    // fetched while loading.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(fullPath);
                    XmlNode stateNode = xmlDocument.DocumentElement;

                    foreach (XmlNode form in stateNode.ChildNodes)
                    {
                        // If several elements carry this form's name, each is read in turn and
                        // later values win.
                        if (form.Name == this.formName)
                        {
                            foreach (XmlNode node in form.ChildNodes)
                            {
                                // Adds and overwrites keys but never removes ones already in
                                // State; DecodeName reverses SaveNode's escaping, for example
                                // Window_x0020_Size back to Window Size.
                                currentState[XmlConvert.DecodeName(node.Name)] = node.InnerText;
                            }
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (XmlException)
            {
            }
        }

        public void Save()
        {
            try
            {
                // A new file gets just an empty FormState root, so the load below always has a
                // document element.
                if (File.Exists(fullPath) == false)
                {
                    XmlWriter xw = new XmlTextWriter(fullPath, Encoding.UTF8);
                    xw.WriteStartDocument();
                    xw.WriteStartElement("FormState");
                    xw.WriteEndElement();
                    xw.WriteEndDocument();
                    xw.Close();
                }
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fullPath);
                XmlNode stateNode = xmlDocument.DocumentElement;

                bool found = false;
                foreach (XmlNode form in stateNode.ChildNodes)
                {
                    if (form.Name == formName)
                    {
                        found = true;
                        this.SaveNode(form, xmlDocument);
                    }
                }
                // A form saved for the first time gets a new element appended after any other
                // forms' elements.
                if (found == false)
                {
                    XmlNode newFormNode = xmlDocument.CreateNode(XmlNodeType.Element, formName, "");
                    SaveNode(newFormNode, xmlDocument);
                    stateNode.AppendChild(newFormNode);
                }
                xmlDocument.Save(fullPath);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (XmlException)
            {
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void SaveNode(XmlNode form, XmlDocument doc)
        {
            // RemoveAll clears the old children and attributes first, so keys dropped from State
            // disappear from the file too.
            form.RemoveAll();

            foreach (KeyValuePair<string, string> kvp in currentState)
            {
                // EncodeName turns keys that are not valid element names into legal ones; for
                // example, Window Size becomes Window_x0020_Size.
                XmlNode node = doc.CreateNode(XmlNodeType.Element, XmlConvert.EncodeName(kvp.Key), "");
                node.InnerText = kvp.Value;
                form.AppendChild(node);
            }
        }

        #endregion Private Methods
    }
}
