 /*
  * Scroll direction of a button; zero is INVALID, so an unset value is invalid.
  */
 namespace Lorvatia.Configuration
{
public enum ScrollButtonMode
{
	INVALID = 0,
	Decrease = 1,
	Increase = 2,
	
}
}
