using System;

namespace DALMEVIA.PCSuit.View.EBook.Import
{
    /// <summary>
    /// Display text of an enum value: a short name and a longer description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class ToolTipAttribute : Attribute
    {
        public ToolTipAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Description { get; set; }
    }
}
