namespace Lorvatia.App2English.Utils
{
}
