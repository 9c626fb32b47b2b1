namespace Scripts.App2English.Models.Collision
{
}
