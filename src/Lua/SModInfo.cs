/*
 * Describes the layout of a template mod's ModInfo XML for XmlSerializer: a version with major and
 * minor parts, and dependencies written as repeated dependency elements.
 */
using System.Xml.Serialization;

namespace Parhelion.Serialize.XML
{
    // A template mod's version
    public struct SModVersion
    {
        public int major;
        public int minor;
    }

    // A template mod's info file
    [XmlRoot("ModInfo")]
    public struct SModInfo
    {
        public bool load;
        public string name;
        public SModVersion version;
        [XmlArrayItem("dependency")]
        public string[] dependencies;
        public string luaFolder;
        public string luaMenuEntryFile;
    }
}
