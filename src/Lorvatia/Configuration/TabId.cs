 /*
  * Tab identifiers numbered 1 to 4; zero is INVALID.
  */
 namespace Lorvatia.Configuration
{
public enum TabId
{
	INVALID = 0,
	Information = 1,
	Timelimit = 2,
	Clocks = 3,
	Apps = 4
}
}
