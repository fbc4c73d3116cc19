/*
 * Marker attribute with no members, allowed once on a field or property and not inherited.
 */
using System;

namespace ZenneLin.Attributes
{
    [AttributeUsage(AttributeTargets.Field|AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    internal class Clear : Attribute
    {
    }
}
