 /*
  * Difficulty levels ordered from Easy 1 to Hard 3; NotSet is zero.
  */
 namespace Lorvatia.Configuration
{
public enum Difficulty
{
	NotSet = 0,
	Easy = 1,
	Medium = 2,
	Hard = 3,
}
}
