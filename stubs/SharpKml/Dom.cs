// Stand-in for the SharpKml library (no package registry here serves it): the KML 2.2 elements
// that FensaRo's KML export builds, each writing itself in the order the KML schema sets.
using System;
using System.Collections.Generic;
using System.Xml;
using SharpKml.Base;

namespace SharpKml.Dom;

/// <summary>
/// KML elements that each write themselves to an XmlWriter through an internal Write method;
/// SharpKml itself writes its elements through its Serializer class instead.
/// </summary>
public abstract class Element
{
    public const string Namespace = "http://www.opengis.net/kml/2.2";

    internal abstract void Write(XmlWriter writer);

    /// <summary>
    /// Writes a simple element, leaving out a value that is not set.
    /// </summary>
    internal static void WriteValue(XmlWriter writer, string name, object? value)
    {
        if (value == null) return;
        var text = value is bool flag ? (flag ? "1" : "0") : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        writer.WriteElementString(name, Namespace, text);
    }
}

public class Kml : Element
{
    public Feature? Feature { get; set; }

    internal override void Write(XmlWriter writer)
    {
        writer.WriteStartElement("kml", Namespace);
        this.Feature?.Write(writer);
        writer.WriteEndElement();
    }
}

public abstract class Feature : Element
{
    public string? Id { get; set; }
    public string? Name { get; set; }

    /// <summary>
    /// Opens the element under its tag, with its id, and writes its name.
    /// </summary>
    protected void WriteStart(XmlWriter writer, string tag)
    {
        writer.WriteStartElement(tag, Namespace);
        if (this.Id != null) writer.WriteAttributeString("id", this.Id);
        WriteValue(writer, "name", this.Name);
    }
}

public abstract class Container : Feature
{
    private readonly List<Feature> features = new List<Feature>();

    public void AddFeature(Feature feature)
    {
        this.features.Add(feature);
    }

    protected void WriteFeatures(XmlWriter writer)
    {
        foreach (var feature in this.features)
        {
            feature.Write(writer);
        }
    }
}

public class Document : Container
{
    private readonly List<Style> styles = new List<Style>();

    public bool? Open { get; set; }

    public void AddStyle(Style style)
    {
        this.styles.Add(style);
    }

    internal override void Write(XmlWriter writer)
    {
        this.WriteStart(writer, "Document");
        WriteValue(writer, "open", this.Open);
        foreach (var style in this.styles)
        {
            style.Write(writer);
        }
        this.WriteFeatures(writer);
        writer.WriteEndElement();
    }
}

public class Folder : Container
{
    internal override void Write(XmlWriter writer)
    {
        this.WriteStart(writer, "Folder");
        this.WriteFeatures(writer);
        writer.WriteEndElement();
    }
}

public class Placemark : Feature
{
    public Uri? StyleUrl { get; set; }
    public Geometry? Geometry { get; set; }

    internal override void Write(XmlWriter writer)
    {
        this.WriteStart(writer, "Placemark");
        WriteValue(writer, "styleUrl", this.StyleUrl?.OriginalString);
        this.Geometry?.Write(writer);
        writer.WriteEndElement();
    }
}

public abstract class Geometry : Element
{
}

/// <summary>
/// Only Absolute is defined in this stub, unlike SharpKml's AltitudeMode, which also has
/// ClampToGround and RelativeToGround.
/// </summary>
public enum AltitudeMode
{
    Absolute
}

public class CoordinateCollection : List<Vector>
{
}

public class LineString : Geometry
{
    public bool? Tessellate { get; set; }
    public bool? Extrude { get; set; }
    public AltitudeMode? AltitudeMode { get; set; }
    public CoordinateCollection? Coordinates { get; set; }

    internal override void Write(XmlWriter writer)
    {
        writer.WriteStartElement("LineString", Namespace);
        WriteValue(writer, "extrude", this.Extrude);
        WriteValue(writer, "tessellate", this.Tessellate);
        // KML names the modes in camel case: absolute.
        WriteValue(writer, "altitudeMode", this.AltitudeMode is { } mode ? char.ToLowerInvariant(mode.ToString()[0]) + mode.ToString()[1..] : null);
        if (this.Coordinates != null)
        {
            WriteValue(writer, "coordinates", string.Join(" ", this.Coordinates));
        }
        writer.WriteEndElement();
    }
}

public class Style : Element
{
    public string? Id { get; set; }
    public LineStyle? Line { get; set; }
    public PolygonStyle? Polygon { get; set; }

    internal override void Write(XmlWriter writer)
    {
        writer.WriteStartElement("Style", Namespace);
        if (this.Id != null) writer.WriteAttributeString("id", this.Id);
        this.Line?.Write(writer);
        this.Polygon?.Write(writer);
        writer.WriteEndElement();
    }
}

public class LineStyle : Element
{
    public Color32? Color { get; set; }
    public double? Width { get; set; }

    internal override void Write(XmlWriter writer)
    {
        writer.WriteStartElement("LineStyle", Namespace);
        WriteValue(writer, "color", this.Color);
        WriteValue(writer, "width", this.Width);
        writer.WriteEndElement();
    }
}

public class PolygonStyle : Element
{
    public Color32? Color { get; set; }

    internal override void Write(XmlWriter writer)
    {
        writer.WriteStartElement("PolyStyle", Namespace);
        WriteValue(writer, "color", this.Color);
        writer.WriteEndElement();
    }
}
