 using System;

namespace UnityGameBase.Core.Utils
{
    /// <summary>
    /// UnityGameBase version
    /// </summary>
    public static class UnityGameBaseVersion
    {
        /// <summary>
        /// Versioning scheme is [Major].[Non-breaking-changes].[Evolutionary-changes]
        /// </summary>
        public const string Version = "2.0.0";
    }
}
