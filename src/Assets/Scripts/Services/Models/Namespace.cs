namespace Assets.Scripts.Services.Models
{
}
