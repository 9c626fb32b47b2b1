 /*
  * Cell content kinds; INVALID at zero is distinct from None at 1.
  */
 namespace Lorvatia.Module
{
public enum CellContent
{
    INVALID = 0,
    None = 1,
    Ground = 2,
    Building = 3,
}
}
