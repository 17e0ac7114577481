/*
 * Lists read, write, combined and default access modes.
 */
namespace ModelBridgeDriver
{
    public enum OpenModeType
    {
        READ,
        WRITE,
        READWRITE,
        DEFAULT,
    }
}
