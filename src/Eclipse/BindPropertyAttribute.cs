using System;

namespace Eclipse
{
    /// <summary>
    /// Marks the serialized field behind a bindable property, named by the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BindPropertyAttribute : Attribute
    {
        public BindPropertyAttribute(string propertyName)
        {
        }
    }
}
