using System;

namespace ObriRa.Common
{
    /// <summary>
    /// The board profile key of a property, which is also the name of its private backing field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigsKeyAttribute : Attribute
    {
        public ConfigsKeyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
