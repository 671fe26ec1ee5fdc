/*
 * Reads an XML file from streaming assets into a tree of ConfigNode objects, one per element, each
 * holding its attributes, its joined text and its child nodes. ConfigManager is a singleton
 * created on first use. Its LoadConfigFile wraps the root node in a ConfigFile. A missing file is
 * logged and yields a ConfigFile whose Root is null.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Parhelion.Logger;

namespace Parhelion.Config
{
    // One XML element: its attributes, its text and its child elements
    public class ConfigNode
    {
        public string m_szName;
        /// <summary>
        /// Stays null when the element has no text or CDATA of its own.
        /// </summary>
        public string m_szValue;
        public Dictionary<string, string> m_dAttributes = new Dictionary<string, string>();
        public List<ConfigNode> m_lChildren = new List<ConfigNode>();

        public ConfigNode(XmlElement oElement)
        {
            m_szName = oElement.Name;
            foreach (XmlAttribute oAttribute in oElement.Attributes)
            {
                m_dAttributes[oAttribute.Name] = oAttribute.Value;
            }
            foreach (XmlNode oChild in oElement.ChildNodes)
            {
                if (oChild is XmlElement)
                {
                    // Children are built recursively and kept in document order.
                    m_lChildren.Add(new ConfigNode((XmlElement)oChild));
                }
                else if (oChild is XmlText || oChild is XmlCDataSection)
                {
                    // Text and CDATA pieces are each trimmed and then joined with no separator;
                    // for example, the text pieces " a " and " c " around a child element give
                    // "ac". Other node kinds, such as comments, are ignored.
                    m_szValue += oChild.Value.Trim();
                }
            }
        }
    }

    public class ConfigFile
    {
        private ConfigNode m_oRoot;

        public ConfigFile(ConfigNode oRoot)
        {
            m_oRoot = oRoot;
        }

        public ConfigNode Root { get { return m_oRoot; } }
    }

    public class ConfigManager
    {
        private static ConfigManager ms_sInstance;

        public static ConfigManager Instance
        {
            get
            {
                if (ms_sInstance == null)
                {
                    ms_sInstance = new ConfigManager();
                }
                return ms_sInstance;
            }
        }

        // Reads an XML file, its path relative to the streaming assets; a missing file has no root
        public ConfigFile LoadConfigFile(string szPath)
        {
            string szFile = Path.Combine(Application.streamingAssetsPath, szPath);
            if (!File.Exists(szFile))
            {
                Log.Instance.Write(Log.ELogLevel.Error, "Config file not found: {0}", szFile);
                return new ConfigFile(null);
            }
            XmlDocument oDocument = new XmlDocument();
            // Malformed XML throws here. Only a missing file is handled.
            oDocument.Load(szFile);
            return new ConfigFile(new ConfigNode(oDocument.DocumentElement));
        }
    }
}
