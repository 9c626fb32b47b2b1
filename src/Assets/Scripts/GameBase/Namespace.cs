namespace Assets.Scripts.GameBase
{
}
