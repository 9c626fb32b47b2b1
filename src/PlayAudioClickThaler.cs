/*
 * While the shop screen is open, a click plays Shop_Thaler as Voice instead of the configured
 * file. Otherwise the base handler runs.
 */
using Lorvatia;
using Lorvatia.Audio;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayAudioClickThaler : PlayAudioFileClickHandler
{
	public override void OnPointerClick(PointerEventData eventData)
	{
		if (ShopScreen.shopIsOpened) {
			GameManager.audioController.Play (AudioFile.Shop_Thaler,AudioCategory.Voice);	
		} else {
			base.OnPointerClick (eventData);
		}
	}
}
