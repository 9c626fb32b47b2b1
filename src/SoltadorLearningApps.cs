/*
 * Game subclass whose setup fills the scene transition's fade texture with black, uploads it with
 * Apply, and sets a 0.25-second fade.
 */
using UnityEngine;

public class SoltadorLearningApps : UnityGameBase.Game
{
    protected override void Initialize()
    {
    }

    protected override void GameSetupReady()
    {
        Color fadeOutColor = Color.black;
        Color[] pixels = sceneTransition.fadeTexture.GetPixels();
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = fadeOutColor;
        }
        sceneTransition.fadeTexture.SetPixels(pixels);
        sceneTransition.fadeTexture.Apply();
        sceneTransition.fadeDuration = 0.25f;
    }
}
