namespace PelvoTor
{
    /// <summary>
    /// Carries a Uniform Resource Locator -- http://... for a file on disk.
    /// </summary>
    class URLParameter
    {
        public string m_property_name;
        /// <summary>
        /// Stored exactly as given; no format is checked here.
        /// </summary>
        public string m_url;

        public URLParameter(string property_name, string url)
        {
            m_property_name = property_name;
            m_url = url;
        }
    }
}
