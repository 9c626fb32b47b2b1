 /*
  * Inventory interaction modes none, scroll or drag; zero is INVALID.
  */
 namespace Lorvatia.Configuration
{
public enum InventoryMode
{
	INVALID = 0,
	None = 1,
	Scroll = 2,
	Drag = 3,
	
}
}
