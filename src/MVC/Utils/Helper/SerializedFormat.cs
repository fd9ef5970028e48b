/*
 * Chooses between Binary and Document serialization; Binary is 0, so it is the default value.
 */
namespace NORLENIA.MVC.Utils.Helper
{
    public enum SerializedFormat
    {
        Binary,
        Document
    }
}
