 /*
  * Exposes the main menu's list of Module entries through a getter-only property.
  */
 using System.Collections.Generic;

namespace Lorvatia.Configuration
{
public interface IMainMenuConfiguration
{
	List<Module> Modules { get; }
}
}
