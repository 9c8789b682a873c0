namespace Mango.Models
{
    /// <summary>
    /// App language.
    /// </summary>
    public class AppLanguage
    {
        /// <summary>
        /// The name of the language.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }


        /// <summary>
        /// The culture value.
        /// </summary>
        /// <value>The culture value.</value>
        public string CultureValue { get; set; }
    }
}
