 /*
  * Menu sprite identifiers; Background is the only member besides INVALID at zero.
  */
 namespace Lorvatia.Configuration
{
public enum MenuSpriteID {
	INVALID = 0,
	Background = 1,
}
}
