/*
 * Static entry point that passes a JSON string to JSONNode.Parse and returns its result.
 */
using com.ootii.Utilities;
namespace com.ootii.Utilities
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
