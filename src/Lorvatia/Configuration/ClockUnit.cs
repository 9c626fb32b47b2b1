 /*
  * Clock units, minute or hour; zero is INVALID.
  */
 namespace Lorvatia.Configuration
{

public enum ClockUnit
{
	INVALID = 0,
	Minute = 1,
	Hour = 2,
	
}
}
