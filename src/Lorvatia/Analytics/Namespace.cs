namespace Lorvatia.Analytics
{
}
