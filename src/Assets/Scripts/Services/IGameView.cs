/*
 * Names a view; ViewService switches on this name to configure the header bar.
 */
using UnityEngine;

namespace Assets.Scripts.Services
{
    public interface IGameView
    {
        string ViewName { get; }
    }
}
