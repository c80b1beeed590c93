// Stand-in for the SharpKml library (no package registry here serves it): the file that holds a
// KML document and saves it.
using System.IO;
using System.Text;
using System.Xml;
using SharpKml.Dom;

namespace SharpKml.Engine;

public class KmlFile
{
    private readonly Element root;

    private KmlFile(Element root)
    {
        this.root = root;
    }

    /// <summary>
    /// Wraps the root element. Ids are written as they are given, so duplicates is not looked at.
    /// </summary>
    public static KmlFile Create(Element root, bool duplicates)
    {
        return new KmlFile(root);
    }

    /// <summary>
    /// Writes the document as KML 2.2 in UTF-8.
    /// </summary>
    public void Save(Stream stream)
    {
        var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
        using var writer = XmlWriter.Create(stream, settings);
        writer.WriteStartDocument();
        this.root.Write(writer);
        writer.WriteEndDocument();
    }
}
