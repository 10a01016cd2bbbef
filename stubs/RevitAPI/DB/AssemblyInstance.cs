// Stand-in for Autodesk Revit's API: an assembly of elements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An assembly: its members, its type name (which is also its name) and a Mark.
    /// </summary>
    public class AssemblyInstance : Element
    {
        private readonly List<ElementId> _memberIds;

        private AssemblyInstance(Document document, IEnumerable<ElementId> memberIds, string typeName)
            : base(document, BuiltInCategory.OST_Assemblies, typeName)
        {
            _memberIds = memberIds.ToList();
            AddBuiltInParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, null);
        }

        /// <summary>
        /// The assembly type's name; renaming is a model change and the name must be unique.
        /// </summary>
        public string AssemblyTypeName
        {
            get => Name;
            set => Name = value;
        }

        /// <summary>
        /// Makes an assembly of the elements, named after the naming category; a model change.
        /// </summary>
        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            if (assemblyMemberIds == null)
                throw new ArgumentNullException(nameof(assemblyMemberIds));
            if (namingCategoryId == null)
                throw new ArgumentNullException(nameof(namingCategoryId));
            document.EnsureModifiable();
            if (assemblyMemberIds.Count == 0)
                throw new ArgumentException("An assembly needs members.", nameof(assemblyMemberIds));
            CheckMembers(document, assemblyMemberIds);

            // Any naming category is accepted here, and an id that is no built-in category yields
            // the name Assembly; Revit instead throws when the naming category is not valid for
            // the members, as its IsValidNamingCategory check reports.
            var category = Enum.IsDefined(typeof(BuiltInCategory), namingCategoryId.IntegerValue)
                ? document.GetCategory((BuiltInCategory)namingCategoryId.IntegerValue).Name
                : "Assembly";
            var taken = document.Elements.OfType<AssemblyInstance>().Select(x => x.Name).ToList();
            var number = 1;
            while (taken.Contains($"{category} Assembly {number}"))
                number++;
            var assembly = new AssemblyInstance(document, assemblyMemberIds.Distinct(), $"{category} Assembly {number}");
            document.AddCreated(assembly);
            return assembly;
        }

        public ICollection<ElementId> GetMemberIds()
        {
            return _memberIds.ToList();
        }

        /// <summary>
        /// Adds elements to the assembly; a model change.
        /// </summary>
        public void AddMemberIds(ICollection<ElementId> memberIds)
        {
            if (memberIds == null)
                throw new ArgumentNullException(nameof(memberIds));
            Document.EnsureModifiable();
            var added = memberIds.Where(x => !_memberIds.Contains(x)).Distinct().ToList();
            CheckMembers(Document, added);
            Document.BeginChange(() => _memberIds.RemoveAll(added.Contains));
            _memberIds.AddRange(added);
        }

        /// <summary>
        /// The center of the box around the members.
        /// </summary>
        public XYZ GetCenter()
        {
            var box = get_BoundingBox(null) ?? throw new InvalidOperationException("The assembly has no member with a box.");
            return (box.Min + box.Max) / 2;
        }

        /// <summary>
        /// The union of the members' boxes.
        /// </summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            var boxes = _memberIds.Select(x => Document.GetElement(x)?.get_BoundingBox(view)).Where(x => x != null).ToList();
            return GeometryUtil.BoxOf(boxes.SelectMany(x => new[] { x.Min, x.Max }));
        }

        internal void RemoveMember(ElementId id)
        {
            var index = _memberIds.IndexOf(id);
            if (index < 0)
                return;
            Document.BeginChange(() => _memberIds.Insert(index, id));
            _memberIds.RemoveAt(index);
        }

        internal override void ValidateName(string name)
        {
            if (Document.Elements.OfType<AssemblyInstance>().Any(x => x != this && x.Name == name))
                throw new ArgumentException($"An assembly type named {name} exists already.");
        }

        private static void CheckMembers(Document document, IEnumerable<ElementId> memberIds)
        {
            var assemblies = document.Elements.OfType<AssemblyInstance>().ToList();
            foreach (var id in memberIds)
            {
                var element = document.GetElement(id ?? throw new ArgumentNullException(nameof(memberIds)));
                if (element == null || element is ElementType || element is AssemblyInstance)
                    throw new ArgumentException($"The element {id} cannot be put in an assembly.");
                if (assemblies.Any(x => x._memberIds.Contains(id)))
                    throw new ArgumentException($"The element {id} is in an assembly already.");
            }
        }
    }
}
