 /*
  * String ids spelled exactly like the two OpeningOnAppstart enum member names.
  */
 namespace Lorvatia.Audio
{
public static class GlobalAudio
{
	public const string OpeningOnAppstartFirstTime = "OpeningOnAppstart_FirstTime";
	public const string OpeningOnAppstartReturn = "OpeningOnAppstart_Return";
}

}
