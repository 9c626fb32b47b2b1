namespace Lorvatia.UI
{
}
