/*
 * Collects named bridge options, each with a value and client-specified text, and exposes them for
 * enumeration.
 */
namespace ModelBridgeDriver
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class MimbOption
    {
        public String Name
        {
            get;
            private set;
        }

        public String Value
        {
            get;
            private set;
        }

        public String ClientSpecifiedText
        {
            get;
            private set;
        }

        public MimbOption(String name, String value, String clientSpecifiedText)
        {
            this.Name = name;
            this.Value = value;
            this.ClientSpecifiedText = clientSpecifiedText;
        }
    }

    public class MimbOptions : IEnumerable<MimbOption>
    {
        /// <summary>
        /// Keyed by option name, so each name can appear only once.
        /// </summary>
        private Dictionary<String, MimbOption> options = new Dictionary<String, MimbOption>();

        // Methods
        public MimbOption addOption(String name, String value, String clientSpecifiedText)
        {
            // A null value is stored as an empty string, so Value is never null for options added
            // here.
            var option = new MimbOption(name, value == null ? "" : value, clientSpecifiedText);
            // Dictionary.Add throws ArgumentException on a duplicate name and
            // ArgumentNullException on a null name.
            options.Add(name, option);

            return option;
        }

        public IEnumerator<MimbOption> GetEnumerator()
        {
            // Yields options in the dictionary's value order, which is not guaranteed to match
            // insertion order.
            return options.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
