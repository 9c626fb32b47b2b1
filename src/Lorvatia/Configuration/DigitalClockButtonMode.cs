 /*
  * Decrease or increase mode of a digital clock button; zero is INVALID.
  */
 namespace Lorvatia.Configuration
{
public enum DigitalClockButtonMode
{
	INVALID = 0,
	Decrease = 1,
	Increase = 2,
}
}
