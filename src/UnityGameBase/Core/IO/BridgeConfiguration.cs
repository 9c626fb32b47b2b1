 /*
  * Storage flags combined by bitwise OR; a value of 3 selects both local and roaming.
  */
 using System;

namespace UnityGameBase.Core.IO
{
    [System.Flags]
    public enum BridgeConfiguration
    {
        useLocalStorage  = 1,
        useRoamingStorage  = 2
    }
}
