/*
 * Holds a fixed list of tool ids, and IsSurface reports whether a given id is in that list.
 */
using System.Linq;
namespace Indexer
{
    public class ToolInfo
    {
        public ToolInfo()
        {
        }

        public static bool IsSurface(int toolID)
        {
            return _surfaceBoxIDs.Contains(toolID);
        }
        static int[] _surfaceBoxIDs = new int[] { 9003, 9011, 9014, 9015, 9016, 9017, 9018, 9029, 9025, 9026, 9030, 9033 };
    }
}
