using System.Collections.Generic;

namespace VelraRia
{
    /// <summary>
    /// Key/value result of an SDK call, handed to a CompletionHandler or ResultDelegate.
    /// </summary>
    public class Parameter : Dictionary<string, object>
    {
    }
}
