/*
 * Wraps a single parameter value as a string; here it carries a parameter's default.
 */
using System;

namespace ModelBridgeDriver
{
    public class BridgeParameterValue
    {
        public String value { get; set; }
    }
}
