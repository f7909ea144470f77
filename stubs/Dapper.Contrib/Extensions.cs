// Stand-in for the Dapper.Contrib package, which NuGet does not serve here: only the two mapping
// attributes the models carry. Nothing in the program reads them.
using System;

namespace Dapper.Contrib.Extensions
{
    /// <summary>Marks the key property of a mapped model.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }

    /// <summary>Marks a property that is not written back to the table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ComputedAttribute : Attribute
    {
    }
}
