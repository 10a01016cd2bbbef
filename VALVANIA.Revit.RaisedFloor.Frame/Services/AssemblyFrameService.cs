/*
 * Reads frame assemblies for raised-floor placement, working only from the document passed to the
 * base class. Line-family members become curves and point-family members become plan points,
 * flattened to Z = 0, along with a height parameter. Height and base-level offset are read from
 * the first point-family member that is found. The room or space holding an assembly is looked up
 * first through an element id stored in the mark parameter, and otherwise by a point-in-room or
 * point-in-space test. GetLevelFromAssembly builds on that space lookup.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using VALVANIA.Revit.RaisedFloor.Common;
using System.Collections.Generic;
using System.Linq;
using Space = Autodesk.Revit.DB.Mechanical.Space;

namespace VALVANIA.Revit.RaisedFloor.Frame.Services
{
    internal class AssemblyFrameService: CommonRevitElementService
    {

        public AssemblyFrameService(Document doc): base(doc)
        {
        }

        /// <summary>
        /// Members are sorted by their element Name. Any member matching neither family name is
        /// ignored, so an assembly with no matching members returns two empty lists and height 0.
        /// </summary>
        public (List<Curve> curves, List<XYZ> points, double heightForRack) GetFrameElementsFromFrameAssembly(AssemblyInstance frameAssembly)
        {
            var curveResult = new List<Curve>();
            var pointResult = new List<XYZ>();
            var height = 0.0;
            foreach (var memberElement in frameAssembly.GetMemberIds())
            {
                var member = _doc.GetElement(memberElement);
                if (member.Name == ElementService.FrameLineFamilyName)
                {
                    var curve = (member.Location as LocationCurve).Curve;
                    curveResult.Add(curve);
                }
                else if (member.Name == ElementService.FramePointFamilyName)
                {
                    var point = (member.Location as LocationPoint).Point;
                    // Z is dropped so the points are plan positions. Height travels separately in
                    // the third tuple value.
                    pointResult.Add(new XYZ(point.X, point.Y, 0));
                    // Height is read from point members until one gives a nonzero value, and later
                    // ones are not read. For example, a first point at 0 and a second at 3.5 gives
                    // 3.5.
                    if (height == 0)
                    {
                        height = member.LookupParameter(ElementService.PointHeightParameterName).AsDouble();
                    }
                }
            }
            return (curveResult, pointResult, height);
        }

        public Level GetLevelFromAssembly(AssemblyInstance frameAssembly)
        {
            // Null when the assembly is in no room or space.
            var space = GetSpaceFromAssembly(frameAssembly);
            return space == null ? null : _doc.GetElement(space.LevelId) as Level;
        }

        public Level GetLevelFromSpace(SpatialElement space)
        {
            return _doc.GetElement(space.LevelId) as Level;
        }

        /// <summary>
        /// Unlike GetFrameElementsFromFrameAssembly, this takes the first point member's value even
        /// when it is 0. It returns 0 when the assembly has no point member.
        /// </summary>
        public double GetHeightFromAssembly(AssemblyInstance frameAssembly)
        {
            var frameMembers = frameAssembly.GetMemberIds();
            var height = 0.0;

            foreach (var memberElement in frameMembers)
            {
                var member = _doc.GetElement(memberElement);
                if (member.Name == ElementService.FramePointFamilyName)
                {
                    height = member.LookupParameter(ElementService.PointHeightParameterName).AsDouble();
                    break;
                }
            }
            return height;
        }

        /// <summary>
        /// Reads the built-in base level offset of the first point-family member, or returns 0 when
        /// there is none.
        /// </summary>
        public double GetOffsetFromRackPoint(AssemblyInstance frameAssembly)
        {
            var frameMembers = frameAssembly.GetMemberIds();
            var offset = 0.0;

            foreach (var memberElement in frameMembers)
            {
                var member = _doc.GetElement(memberElement);
                if (member.Name == ElementService.FramePointFamilyName)
                {
                    offset = member.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).AsDouble();
                    break;
                }
            }
            return offset;
        }

        /// <summary>
        /// First tries the element id stored in the mark parameter. If that fails, it looks for the
        /// room or space on the first member's level (or host) that contains the assembly center.
        /// It returns null if nothing matches, or if the first member is no family instance.
        /// </summary>
        public SpatialElement GetSpaceFromAssembly(AssemblyInstance frameAssembly)
        {
            var parameterForMark = frameAssembly.get_Parameter(ElementService.ParameterForMark).AsString();          
            if (!string.IsNullOrEmpty(parameterForMark))
            {
                // A mark that is not an integer, such as "A12", falls through to the geometric
                // search. An id that resolves to a non-spatial element returns null here instead
                // of searching.
                if (int.TryParse(parameterForMark, out var spaceId))
                {
                    var elem = _doc.GetElement(new ElementId(spaceId));
                    if (elem != null)
                    {
                        return elem as SpatialElement;
                    }
                }
            }

            // The assembly center is the single test point, so an assembly spanning two rooms is
            // assigned by where its center lies.
            var refPoint = frameAssembly.GetCenter();
            var firstElement = _doc.GetElement(frameAssembly.GetMemberIds().FirstOrDefault()) as FamilyInstance;
            var collector = new FilteredElementCollector(_doc);
            collector.OfClass(typeof(SpatialElement));
            var spaceElements = collector
                .Where(s => s.LevelId == firstElement?.LevelId || s.LevelId == firstElement?.Host?.Id)
                .Cast<SpatialElement>()
                .Where(s =>
                {
                    if (s is Autodesk.Revit.DB.Architecture.Room room)
                    {
                        return room.IsPointInRoom(refPoint);
                    }
                    else if (s is Space space)
                    {
                        return space.IsPointInSpace(refPoint);
                    }
                    return false;
                }
                );
            // When several rooms or spaces contain the point, the first one in collector order
            // wins.
            return spaceElements.FirstOrDefault();
        }
    }
}
