/*
 * Keeps a fixed snapshot of a PowerPoint shape's id, name, title, type, position, size and
 * z-order, so shapes can be held, compared and sorted without the live interop object. Equality
 * uses only Id, Name, Title and ShapeType, with names and titles compared case-insensitively under
 * the invariant culture; position, size and z-order play no part. A ShapeInfo can also be compared
 * directly with a live Shape. Two comparers give sort orders: by squared distance of the top-left
 * corner from the slide origin, and by z-order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class ShapeInfo : IEquatable<ShapeInfo>, IEquatable<Shape>
    {
        public ShapeInfo(int id, string name, string title, MsoShapeType shapeType, float left, float top, float width, float height, int zOrderPosition)
        {
            Id = id;
            Name = name;
            Title = title;
            ShapeType = shapeType;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            ZOrderPosition = zOrderPosition;

            // Worked out once at construction; only msoMedia counts as a media shape.
            IsMediaShape = MediaShapeTypes.Contains(shapeType);
        }

        private static readonly MsoShapeType[] MediaShapeTypes = {MsoShapeType.msoMedia};

        public static IEqualityComparer<ShapeInfo> ShapeInfoComparer { get; } = new ShapeInfoEqualityComparer();

        public int Id { get; }
        public string Name { get; }
        public string Title { get; }
        public bool IsMediaShape { get; }
        public float Left { get; }
        public float Top { get; }
        public float Width { get; }
        public float Height { get; }
        public int ZOrderPosition { get; }
        internal MsoShapeType ShapeType { get; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // A live Shape is tested first and compared field by field through Equals(Shape).
            if (obj is Shape) return Equals((Shape)obj);
            if (obj is ShapeInfo) return Equals((ShapeInfo)obj);
            return false;
        }

        public override int GetHashCode()
        {
            // Name and Title are hashed with the same case-insensitive comparer used in Equals, so
            // "Title 1" and "TITLE 1" hash alike as equal values must; a null string adds 0.
            return ((((Id * 397) ^ (Name != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name) : 0)) * 397) ^ (Title != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(Title) : 0)) * 397 ^ (int)ShapeType;
        }

        public override string ToString()
        {
            return $"{nameof(Id)}: {Id}, {nameof(Name)}: {Name}, {nameof(Title)}: {Title}, {nameof(IsMediaShape)}: {IsMediaShape}, {nameof(ShapeType)}: {ShapeType}";
        }

        /// <summary>
        /// Applies the same rules as Equals(ShapeInfo), taking the live shape's Type as its
        /// ShapeType.
        /// </summary>
        public bool Equals(Shape other)
        {
            if (other == null)
                return false;
            else
                return Id == other.Id
                       && string.Equals(Name, other.Name, StringComparison.InvariantCultureIgnoreCase)
                       && string.Equals(Title, other.Title, StringComparison.InvariantCultureIgnoreCase)
                       && ShapeType == other.Type;
        }

        public bool Equals(ShapeInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Id == other.Id
                   && string.Equals(Name, other.Name, StringComparison.InvariantCultureIgnoreCase)
                   && string.Equals(Title, other.Title, StringComparison.InvariantCultureIgnoreCase)
                   && ShapeType == other.ShapeType;
        }

        private sealed class ShapeInfoEqualityComparer : IEqualityComparer<ShapeInfo>
        {
            public bool Equals(ShapeInfo x, ShapeInfo y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                // Also requires the same runtime type, so an instance of a derived class never
                // matches a plain ShapeInfo through this comparer.
                if (x.GetType() != y.GetType()) return false;
                return x.Id == y.Id
                       && string.Equals(x.Name, y.Name, StringComparison.InvariantCultureIgnoreCase)
                       && string.Equals(x.Title, y.Title, StringComparison.InvariantCultureIgnoreCase)
                       && x.ShapeType == y.ShapeType;
            }

            public int GetHashCode(ShapeInfo obj)
            {
                return (((((obj.Id * 397) ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Name)) * 397) ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Title)) * 397) ^ (int)obj.ShapeType;
            }
        }
    }

    public sealed class ShapeInfoPositionComparer : IComparer<ShapeInfo>
    {
        public static IComparer<ShapeInfo> Instance { get; } = new ShapeInfoPositionComparer();

        public int Compare(ShapeInfo x, ShapeInfo y)
        {
            // A null ShapeInfo sorts before any non-null one.
            if (ReferenceEquals(x, y)) return 0;
            if (ReferenceEquals(y, null)) return 1;
            if (ReferenceEquals(x, null)) return -1;

            // Squared distance of the top-left corner from the origin; ordering needs no square
            // root. A shape at (30, 40) gives 2500 and one at (0, 60) gives 3600, so the first
            // sorts earlier; (40, 30) also gives 2500 and ties with (30, 40).
            float xDistance = x.Left * x.Left + x.Top * x.Top;
            float yDistance = y.Left * y.Left + y.Top * y.Top;

            return xDistance.CompareTo(yDistance);
        }
    }

    public sealed class ShapeInfoZOrderComparer : IComparer<ShapeInfo>
    {
        public static IComparer<ShapeInfo> Instance { get; } = new ShapeInfoZOrderComparer();

        public int Compare(ShapeInfo x, ShapeInfo y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (ReferenceEquals(y, null)) return 1;
            if (ReferenceEquals(x, null)) return -1;

            // Ascending ZOrderPosition, so shapes with a lower z-order come first.
            return x.ZOrderPosition.CompareTo(y.ZOrderPosition);
        }
    }
}
