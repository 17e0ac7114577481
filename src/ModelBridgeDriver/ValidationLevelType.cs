/*
 * Validation depth for runs, sent by name in RunMimbExtendedRequest.
 */
namespace ModelBridgeDriver
{
    public enum ValidationLevelType
    {
        NONE, BASIC, ADVANCED
    }
}
