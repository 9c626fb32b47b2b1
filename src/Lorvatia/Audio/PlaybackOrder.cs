 /*
  * Playback ordering modes; RandomDefault is zero, so an unset field selects it.
  */
 using UnityEngine;
using Lorvatia.UserInterface;

namespace Lorvatia.Audio
{
public enum PlaybackOrder {
	RandomDefault = 0,
	UniqueRandom = 1,
	LoopedList = 2,
}

}
