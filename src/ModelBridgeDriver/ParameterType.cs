/*
 * Kinds of bridge parameter, from plain text and passwords to files, repository items and dates.
 */
namespace ModelBridgeDriver
{
    public enum ParameterType
    {
        STRING,
        PASSWORD,
        ENUMERATED,
        NUMERIC,
        BOOLEAN,
        FILE,
        DIRECTORY,
        REPOSITORY_MODEL,
        REPOSITORY_SUBSET,
        DATE,
    }
}
