namespace Veltelio.Postprocessor.Dom.Fundamental
{
    using System;

    /// <summary>
    /// Marks a property that takes part in comparing two DOM elements
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ComparableAttribute : Attribute
    {
    }

    /// <summary>
    /// Id of the common resources' text that describes an enum item
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DescriptionLocalisedAttribute : Attribute
    {
        public DescriptionLocalisedAttribute(string a_id)
        {
            this.Id = a_id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// Text of an enum item in files
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class PlainTextDefinitionAttribute : Attribute
    {
        public PlainTextDefinitionAttribute(string a_text)
        {
            this.Text = a_text;
        }

        public string Text { get; }
    }
}
