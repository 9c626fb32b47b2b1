 /*
  * Module indexes start at zero, so an unset field means Module1; INVALID follows at 3.
  */
 namespace Lorvatia.Configuration
{

public enum ModuleConfigId
{
	Module1 = 0,
	Module2 = 1,
	Module3 = 2,
	
	INVALID = 3
}
}
