 /*
  * Analogue or digital clock display; zero marks an unset INVALID mode.
  */
 namespace Lorvatia.Configuration
{
public enum ClockMode
{
	INVALID = 0,
	Analogue = 1,
	Digital = 2,
}
}
