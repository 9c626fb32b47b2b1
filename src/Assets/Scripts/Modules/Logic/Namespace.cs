namespace Assets.Scripts.Modules.Logic
{
}
