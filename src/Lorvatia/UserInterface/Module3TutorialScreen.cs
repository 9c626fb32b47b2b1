/*
 * Screen for the module 3 tutorial; Show and Hide only pass the optional completion callback on to
 * BaseScreen.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityEngine.UI;
using Lorvatia.Configuration;
using UnityGameBase.Core;
using Assets.Scripts.Services;
using System;
using Scripts.App1Uhrzeit.Game;
using Lorvatia.Audio;

namespace Lorvatia.UserInterface
{
    public class Module3TutorialScreen : BaseScreen
    {
        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);
        }

        public override void Hide(System.Action onDone = null)
        {
            base.Hide(onDone);
        }
    }
}
