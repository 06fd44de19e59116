/*
 * Groups the two playlist file types (.jpl/.pls and .r3pl) and combines them into one "all
 * supported files" open-dialog filter. IsSupported accepts a path if either type does.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators
{
    public static class Rn3PlayListFileType
    {
        public static FileType RnPlayList { get; }
        public static FileType Rn3PlayList { get; }

        public static IEnumerable<FileType> AllTypes { get; }

        public static string AllName { get; }
        public static string AllSamplePart { get; }
        public static string AllFilterPart { get; }
        public static string AllFilter { get; }

        public static bool IsSupported(string path)
        {
            return AllTypes.Any(x => x.IsSupported(path));
        }



        static Rn3PlayListFileType()
        {
            AllName = "すべての対応ファイル";
            RnPlayList = new FileType("RealNarratorsプレイリスト", "RealNarratorsプレイリスト", new[] { ".jpl", ".pls" });
            Rn3PlayList = new FileType("RealNarrators3プレイリスト", "RealNarrators3プレイリスト", new[] { ".r3pl" });
            // Both types must be built before this line; the combined parts below take their
            // pieces in this order.
            AllTypes = new[] { RnPlayList, Rn3PlayList };
            AllSamplePart = string.Join(",", AllTypes.Select(x => x.SamplePart));
            AllFilterPart = string.Join(";", AllTypes.Select(x => x.FilterPart));
            // Sample parts are joined with commas and filter parts with semicolons, which matches
            // how each type's own parts are joined.
            AllFilter = AllName + " (" + AllSamplePart + ")" + "|" + AllFilterPart;
        }
    }
}
