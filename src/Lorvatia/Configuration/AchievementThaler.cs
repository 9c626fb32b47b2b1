 /*
  * Thaler achievement kinds; None is zero, the default of an unset field.
  */
 namespace Lorvatia.Configuration
{
public enum AchievementThaler
{
	None = 0,
	Mouse = 1,
	Owl = 2,
	Hare = 3,
	Bee = 4,
}
}
