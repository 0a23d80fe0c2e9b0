using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeSceneLwfController : MonoBehaviour {
	#region Setter
	List<GuardianDisplayCharacter> gdLwfList = new List<GuardianDisplayCharacter>();
	public List<GameObject> guardianPos = new List<GameObject>();
	public GameObject guardianPref;

	public List <Guardians> currentGuardianDeck;
	#endregion

	/// <summary>
	/// Populate Guardian deck in home scene
	/// Please execute AFTER setup GuardianDeck in GuardianController (Now it is in StatusBar)!
	/// 
	/// back to top flow (USE SORTING)
	/// </summary>
	public void Init () {
		// The team is rebuilt only when the selected deck differs from the one last shown, or when
		// none has been shown yet.
		if (CheckReCreateGuardianTeam()) {
			guardianPos.ForEach((x) => {
				MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(x);
			});

			// populate lwf
			gdLwfList = new List<GuardianDisplayCharacter>();
			List<Guardians> GDList = GetPlayerGuardianList();
			int i = 0;
			GDList.ForEach((gd) => {
				// guardianPos needs at least as many entries as there are non-null guardians in
				// the deck. i pairs each guardian with the position at the same index.
				GuardianDisplayCharacter gdDC = MonoSingleton<GameObjectUtil>.Instance.AddChild(guardianPos[i], guardianPref).GetComponent<GuardianDisplayCharacter>();
				AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(gd.assetBundlePathID).www.assetBundle;
				gdDC.sortingOrder = -5;
				gdDC.Init(gd);
				i++;
				gdLwfList.Add(gdDC);
			});

			currentGuardianDeck = GDList;
			// The custom sort is applied after a short wait instead of in the same frame.
			StartCoroutine(Delay());
		}
	}

	private IEnumerator Delay () {
		yield return new WaitForSeconds(0.1f);
		ShowGuardianCustomSort(1,2,4);
	}

	// Control Order
	/// <summary>
	/// Set Guardian order to very bottom of Unity GameObject
	/// </summary>
	public void HideGuardian() {
		SetOrderLWF(-5);
	}

	public void ShowGuardian() {
		SetOrderLWF(1);
	}

	/// <summary>
	/// Sort is base on orderly between different GO 
	/// while if 3 GO all has no sort (1 , 1 , 1) will make it unorderly
	/// </summary>
	public void ShowGuardianCustomSort(int order1, int order2, int order3) {
		// This runs Init again. It only rebuilds when the deck changed, and a rebuild schedules
		// this sort once more.
		Init();
		List<int> orderCtrl = new List<int> {order1, order2, order3};
		// Only three orders exist, so a fourth guardian would index past orderCtrl.
		for (int i = 0; i < gdLwfList.Count; i++) {
			gdLwfList[i].sortingOrder = orderCtrl[i];
		}
	}

	/// <summary>
	/// Set the order of all LWF
	/// </summary>
	/// <param name="order"></param>
	private void SetOrderLWF(int order) {
		gdLwfList.ForEach((lwf) => {
			lwf.SetOrder(order);
		});
	}

	private List<Guardians> GetPlayerGuardianList() {
		List<Guardians> gdList = new List<Guardians>();
		Main.GameManager.player.guardians.selectedGuardianDeck.guardiansList.ForEach((x) => {
			if (x.IsNotNull()) {
				gdList.Add(x);
			}
		});
		return gdList;
	}


	/// <summary>
	/// Check is it necessary to ReCreateGuardianTeam
	/// According to currentGD(local static var) and PlayerGD(player models each refID)
	/// Compare 's refID
	/// </summary>
	/// <returns><c>true</c>, if re create guardian team was checked, <c>false</c> otherwise.</returns>
	private bool CheckReCreateGuardianTeam() {
		// Compares slot by slot up to the unlocked count. A refID mismatch, or a guardian present
		// on only one side, means the team must be rebuilt. Both lists have their nulls removed,
		// so positions are compared after compaction.
		int checkLocation = Main.GameManager.player.guardians.GetSlotUnlocked();
		List<Guardians> gdList = GetPlayerGuardianList();
		for (int i = 0; i < checkLocation; i++) {
			if (currentGuardianDeck.IsNotNull()) {
				Guardians gd = currentGuardianDeck.Count > i ? currentGuardianDeck[i] : null;
				Guardians gd2 = gdList.Count > i ? gdList[i] : null;

				if (gd.IsNotNull() && gd2.IsNotNull()) {
					if (gd.refID != gd2.refID) {
						return true;
					} else {
						continue;
					}
				} else if (gd.IsNotNull() || gd2.IsNotNull()) {
					return true;
				}
			}
		}
		return currentGuardianDeck == null;
	}


}
