 /*
  * Audio playback categories; INVALID takes zero, the default of an unset field.
  */
 namespace Lorvatia.Audio
{

public enum AudioCategory
{
	INVALID = 0,
	Voice = 1,
	Effect = 2,
	Music = 3
}
}
