/*
 * Builds a KML document with one style per flight event, then one folder per flight path holding
 * one line placemark per event, and writes it to disk. Styles take the event name as their id, and
 * each placemark's StyleUrl is "#" plus that same name; BuildStyles and DrawFlightPath both walk
 * the FlightEvents enum, so every reference finds its style. Coordinates come from
 * FlightPath.GetKMLVectorsForFlightEvent, and consecutive events are joined by reusing the last
 * point.
 */
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using FensaRo.Models;
using FensaRo.Models.Enums;

namespace FensaRo.Data.Services;

public class KMLFileService
{
    public async Task SaveToKMLFile(string FilePath, string documentName, List<FlightPath> paths)
    {
        var kmlFile = await CreateKMLFile(documentName, paths);

        // File.Create overwrites an existing file, and the using block disposes the stream even if
        // Save throws.
        using (var stream = File.Create(FilePath))
        {
            kmlFile.Save(stream);
        }
    }

    private async Task<KmlFile> CreateKMLFile(string documentName, List<FlightPath> paths)
    {
        var kml = new Kml();
        var document = new Document { Name = documentName, Open = true };
        kml.Feature = document;

        var styles = BuildStyles();
        foreach (var style in styles)
        {
            document.AddStyle(style);
        }

        // idx gives each folder a distinct id in list order: flightPath0, flightPath1 and so on.
        var idx = 0;
        foreach (var path in paths)
        {
            var folder = await DrawFlightPath(idx, path);
            document.AddFeature(folder);
            idx++;
        }

        return KmlFile.Create(kml, false);
    }

    private List<Style> BuildStyles()
    {
        var styles = new List<Style>();
        foreach (var evnt in Enum.GetValues<FlightEvents>())
        {
            // The id equals the enum name, which is exactly what the placemark's StyleUrl refers
            // to.
            var style = new Style { Id = evnt.ToString() };
            style.Line = new LineStyle();
            style.Line.Width = 5;
            style.Line.Color = GetPrimaryColorForFlightEvent(evnt);
            style.Polygon = new PolygonStyle();
            style.Polygon.Color = GetSecondaryColorForFlightEvent(evnt);
            styles.Add(style);
        }
        return styles;
    }
    private Color32 GetPrimaryColorForFlightEvent(FlightEvents evnt)
    {
        switch (evnt)
        {
            case FlightEvents.StartingPoint:
                return Color32.Parse("ffff00ff");
            case FlightEvents.Rollout:
                return Color32.Parse("ffff00ff");
            case FlightEvents.ClimbToPowerFailure:
                return Color32.Parse("ff00ff00");
            case FlightEvents.PilotDelay:
                return Color32.Parse("ff0000ff");
            case FlightEvents.PrimaryTurn:
                return Color32.Parse("ff0099ff");
            case FlightEvents.Glide:
                return Color32.Parse("ff00ffff");
            case FlightEvents.TurnBack:
                return Color32.Parse("ffffff00");
            case FlightEvents.Alignment:
                return Color32.Parse("ffffff00");
            case FlightEvents.Landing:
                return Color32.Parse("ffffff00");
            default:
                return Color32.Parse("ff000000");
        }
    }
    /// <summary>
    /// KML colours are aabbggrr hex; each value here differs from its primary counterpart only in
    /// the leading alpha byte, so the fill is drawn more transparent than the line.
    /// </summary>
    private Color32 GetSecondaryColorForFlightEvent(FlightEvents evnt)
    {
        switch (evnt)
        {
            case FlightEvents.StartingPoint:
                return Color32.Parse("ccff00ff");
            case FlightEvents.Rollout:
                return Color32.Parse("ccff00ff");
            case FlightEvents.ClimbToPowerFailure:
                return Color32.Parse("cc00ff00");
            case FlightEvents.PilotDelay:
                return Color32.Parse("cc0000ff");
            case FlightEvents.PrimaryTurn:
                return Color32.Parse("cc0099ff");
            case FlightEvents.Glide:
                return Color32.Parse("cc00ffff");
            case FlightEvents.TurnBack:
                return Color32.Parse("ccffff00");
            case FlightEvents.Alignment:
                return Color32.Parse("ccffff00");
            case FlightEvents.Landing:
                return Color32.Parse("ccffff00");
            default:
                return Color32.Parse("cc000000");
        }
    }

    private async Task<Folder> DrawFlightPath(int FlightPathNumber, FlightPath path)
    {
        // The folder name only says whether wind was ignored, so several paths can share a name;
        // the id keeps them apart.
        var withWind = path.IgnoresWind ? "No wind" : "With wind";
        var folder = new Folder { Id = $"flightPath{FlightPathNumber}", Name = withWind };
        // lastVal carries the final coordinate of one event into the next event's line, so the
        // segments join without a gap.
        Vector? lastVal = null;

        // Every event gets a placemark, even one with no vectors; such a line holds only the
        // carried-over point, or no points at all if it is the first event.
        foreach (var evnt in Enum.GetValues<FlightEvents>())
        {
            var lineString = new LineString();
            // Extrude with absolute altitude drops a wall from the line to the ground, and that
            // wall takes the style's polygon colour.
            lineString.Tessellate = true;
            lineString.Extrude = true;
            lineString.AltitudeMode = AltitudeMode.Absolute;
            lineString.Coordinates = new CoordinateCollection();
            if (lastVal != null)
            {
                lineString.Coordinates.Add(lastVal);
            }

            foreach (var vec in path.GetKMLVectorsForFlightEvent(evnt))
            {
                lineString.Coordinates.Add(vec);
                lastVal = vec;
            }
            var placemark = new Placemark
            {
                Name = evnt.ToString(),
                StyleUrl = new Uri("#" + evnt.ToString(), UriKind.Relative),
                Geometry = lineString
            };
            folder.AddFeature(placemark);
        }
        return folder;

    }
}
