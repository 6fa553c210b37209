using Logger;
using log4net;

namespace EdbEngine
{
    /// <summary>
    /// Versions share values, so converting a number back to a name gives only one of the names.
    /// </summary>
    enum PageHeadSize
    {
        Exchange2003 = 40,
        Exchange2007 = 40,
        Exchange2010 = 80,
        Exchange2013 = 80,
    }

    /// <summary>
    /// The gap between values means a version not listed here has no name.
    /// </summary>
    enum FormatVersion
    {
        EXCHANGE2003 = 11,
        EXCHANGE2007 = 12,
        EXCHANGE2010 = 17,
        EXCHANGE2013 = 20,
    }

    /// <summary>
    /// EXCHANGE2010_32K and EXCHANGE2013 are equal, so the page size alone cannot tell those two
    /// versions apart.
    /// </summary>
    enum PageSize
    {
        EXCHANGE2003 = 4096,
        EXCHANGE2007 = 8192,
        EXCHANGE2010_16K = 16384,
        EXCHANGE2010_32K = 32768,
        EXCHANGE2013 = 32768
    }
}
