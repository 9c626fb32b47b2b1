 /*
  * Kinds of construction element; zero is INVALID, marking an unset type.
  */
 namespace Lorvatia.Configuration
{


public enum ConstructElementType
{
	INVALID = 0,
	Building = 1,
	Decoration = 2,
	
}

}
