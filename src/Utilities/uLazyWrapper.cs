/*
 * Holds a value whose factory runs once, on the first Value read. Lazy<T>'s default mode makes
 * that first creation thread-safe and caches any exception the factory throws. uEnum parses enum
 * text.
 */
namespace Veltelio.Postprocessor.Utilities
{
    using System;

    /// <summary>
    /// Value made by the factory on first use
    /// </summary>
    public class uLazyWrapper<T>
    {
        private readonly Lazy<T> m_value;

        public uLazyWrapper(Func<T> a_factory)
        {
            this.m_value = new Lazy<T>(a_factory);
        }

        public T Value => this.m_value.Value;
    }

    public static class uEnum<T> where T : struct, Enum
    {
        public static T Parse(string a_text, bool a_ignoreCase)
        {
            return Enum.Parse<T>(a_text, a_ignoreCase);
        }
    }
}
