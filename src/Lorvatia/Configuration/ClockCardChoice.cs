 /*
  * Rules for choosing a clock card; zero is INVALID, which marks an unset choice.
  */
 namespace Lorvatia.Configuration
{
public enum ClockCardChoice
{
	INVALID = 0,
	ValueEqualsClock = 1, //Module1 category only
	BiggestClock = 2,
	SmallestClock = 3,
}
}
