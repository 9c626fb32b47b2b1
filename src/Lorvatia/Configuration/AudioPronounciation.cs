 /*
  * Pronunciation regions for audio; INVALID is zero, so an unset value is invalid.
  */
 namespace Lorvatia.Configuration
{

public enum AudioPronounciation
{
	INVALID = 0,
	EastGerman = 1,
	WestGerman = 2,
}
}
