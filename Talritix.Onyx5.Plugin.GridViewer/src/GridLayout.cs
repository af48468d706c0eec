/*
 * XML-serializable column layout: folder name, format version starting at 1.0, and for each column
 * its name, width, display position and visibility as attributes.
 */
using System.Xml.Serialization;

namespace Talritix.Onyx5.Plugin.GridViewer
{
    public sealed class GridLayout
    {
        [XmlElement]
        public string folderName;
        [XmlElement]
        public decimal version = 1.0m;
        [XmlArray]
        public GridLayoutCol[] cols;
    }

    public sealed class GridLayoutCol
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public int width;
        [XmlAttribute]
        public int displayIndex;
        [XmlAttribute]
        public bool visible = false;
    }
}
