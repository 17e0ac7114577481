/*
 * Abstract request channel: request sends one XML request string and returns the reply text, and
 * Create always builds a ModelBridgeImpl for the given home and token.
 */
namespace ModelBridgeInterfaceDotNet
{
    public abstract class ModelBridgeInterface
    {
        public abstract string request(string request, ILogHandler logHandler);

        public static ModelBridgeInterface Create(string mimbHome, string oemLicenseToken)
        {
            return new ModelBridgeImpl(mimbHome, oemLicenseToken);
        }

    }
}
