/*
 * Names the two transfer directions a bridge can run in.
 */
namespace ModelBridgeDriver
{
    public enum DirectionType
    {
        IMPORT, EXPORT
    }
}
