namespace Veltelio.Postprocessor.Utilities
{
    using System;
    using Veltelio.Postprocessor.CommonResources.Properties;

    /// <summary>
    /// Error about a file; the message names the file
    /// </summary>
    public class uException : Exception
    {
        public uException(string a_message, string a_path)
            : base(a_message + " (" + a_path + ")")
        {
        }
    }

    /// <summary>
    /// Error whose message is the common resources' text of an id
    /// </summary>
    public class uExceptionLocalised : Exception
    {
        public uExceptionLocalised(string a_id)
            : base(Strings.ResourceManager.GetString(a_id, Strings.Culture))
        {
        }
    }
}
