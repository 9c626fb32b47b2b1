 /*
  * Main menu states; City is zero, so an unset value selects City.
  */
 namespace Lorvatia.UserInterface
{
public enum MainMenuState {
	City,
	Landscape
}
}
