 /*
  * Construct or shop display of the construction module; zero is INVALID.
  */
 namespace Lorvatia.Configuration
{
public enum ConstructionModuleDisplayMode {
	INVALID = 0,
	Construct = 1,
	Shop = 2,
	
}
}
