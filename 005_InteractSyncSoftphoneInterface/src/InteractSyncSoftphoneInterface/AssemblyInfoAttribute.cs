namespace Softphone
{
    using System;

    /// <summary>Marker attribute carrying a string value.</summary>
    class AssemblyInfoAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="AssemblyInfoAttribute"/> class. </summary>
        /// <param name="str">A string parameter.</param>
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
