using System.Collections.Generic;

namespace SAS
{
    /// <summary>
    /// A layout wizard group: its rows from top to bottom, each a StampConfig.
    /// </summary>
    public class GroupConfig : List<StampConfig>
    {
    }
}
