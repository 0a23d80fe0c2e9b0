/*
 * Drives the player's LWF character on the information screen. When the LWF data loads,
 * OnloadComplete attaches a movie clip, registers SetPlayerEquiped for the "onload_complete" event
 * and applies the default pose. SetPlayerEquiped then dresses the character from the player's
 * equipped slots, mouth and eye, and brings it to the front. SetCharacterSet swaps in a single
 * piece through LWFPlayerManageUtil. StepBack and StepFront place the character behind or ahead of
 * other Default-layer renderers.
 */
using UnityEngine;
using LWF;
using System;

public class PlayerInfomationDisplayCharacter : DisplayCharacter
{
	public void StepBack()
	{
		// Order -5 draws behind Default-layer objects with a higher order, such as the 1 set by
		// StepFront.
		sortingLayerName = "Default";
		sortingOrder = -5;
	}
	
	public void StepFront()
	{
		sortingLayerName = "Default";
		sortingOrder = 1;
	}

	protected override void OnloadComplete(LWFObject lwfObj)
	{
		if(lwf.IsNotNull())
		{
			// The instance name appends the current attached count, so the first attach is named
			// linkage_name + "0" and each later one gets a distinct name.
			var  playerLwf =lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString(),-1,false,null, null, null, null, null, null);
			if(playerLwf.IsNotNull())
			{
				attached_movies.Add(playerLwf);
				// The dressing handler is added only when the attach succeeded, but the default
				// pose is applied either way.
				lwf.AddEventHandler("onload_complete", DosetCustom);
			}
			SetDefult();
		}
	}

	public void SetPlayerEquiped()
	{
            var costume = new CostumeLwf{
                player = this.gameObject,
                gender = Main.GameManager.player.gender
            };

			// A slot is applied only when the player has something equipped in it; mouth and eye
			// are applied only when their strings are not empty.
			if(Main.GameManager.player.helm.IsNotNull())
			{
                var helmCostume = new HelmCostumeLwf();
                helmCostume.player = costume.player;
                helmCostume.itemName = costume.itemName;
                helmCostume.bundle = costume.bundle;
                helmCostume.gender = costume.gender;
				MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterHelm (helmCostume);
			}
			if(Main.GameManager.player.suite.IsNotNull())
			{
				MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterSuite(costume);
			}
			if(Main.GameManager.player.weapon.IsNotNull())
			{
				MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterWeapon(costume);
			}
			if(Main.GameManager.player.shield.IsNotNull())
			{
				MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterShield(costume);
			}
			if(Main.GameManager.player.mouth != string.Empty)
			{
				SetCharacterSkin();
			}
			if(Main.GameManager.player.eye != string.Empty)
			{
				SetCharacterFace();
			}
			// Runs last so the dressed character draws in front and starts idling.
			StepFront();
			SetIdle();
    }

    private void DosetCustom(LWF.Movie movie, LWF.Button button)
	{
		SetPlayerEquiped();
	}

	public void SetCharacterSet(EquipmentInventory equip)
	{
			var costume = new CostumeLwf();
			costume.player = this.gameObject;
			costume.itemName = equip.path;
            // The asset bundle is resolved from the item's bundle ID before the code dispatches by
            // slot.
            costume.bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(equip.assetBundlePathID);
       		costume.gender = Main.GameManager.player.gender;
			switch (equip.equipmentType) {
            case EquipmentType.Helm:
                var helmCostume = new HelmCostumeLwf();
                helmCostume.player = costume.player;
                helmCostume.itemName = costume.itemName;
                helmCostume.bundle = costume.bundle;
                helmCostume.gender = costume.gender;
                // Helms also pass the item's style on as the hair style.
                helmCostume.hairStyle = equip.style.ToString();
				SetHelm (helmCostume);
				break;
			case EquipmentType.Suite:
				SetSuit (costume);
				break;
			case EquipmentType.Weapon:
				SetWeapon (costume);
				break;
			case EquipmentType.Shield:
				SetShield (costume);
				break;
			}
	}

	public void SetCharacterHair()
	{

	}

	public void SetHelm(HelmCostumeLwf costume)
	{
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterHelm (costume);
	}	

	public void SetSuit(CostumeLwf costume)
	{
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterSuite (costume);
	}		
	
	public void SetWeapon(CostumeLwf costume)
	{
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterWeapon (costume);
	}

	public void SetShield(CostumeLwf costume)
	{
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterShield (costume);
	}	
		
	public void SetCharacterSkin()
	{
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterMouth(new CostumeLwf{
                player = this.gameObject,
                gender = Main.GameManager.player.gender
			});
	}
	
	public void SetCharacterFace()
	{
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterEye(new CostumeLwf{
                player = this.gameObject,
                gender = Main.GameManager.player.gender
			});
	}

	public void SetEventHandle(string eventName, Action<Movie,Button> action)
	{
		// If no LWF is loaded yet, the handler is dropped rather than queued.
		if(lwf.IsNotNull())
		{
			lwf.AddEventHandler(eventName,action);
		}
	}
	
}
