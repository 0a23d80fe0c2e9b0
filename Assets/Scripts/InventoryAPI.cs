/*
 * Singleton front end for the inventory server calls. Each call builds a fresh method object whose
 * monoBehaviour is this singleton, so its request coroutine runs here and its single stored
 * callback is never shared between calls. DataCallback wraps the load in an RSG promise that
 * stores the list in the inventory model container before resolving. Equip and Fusion switch to
 * the tutorial endpoints until the player has finished the tutorial.
 */
using RSG;
using System;

public class InventoryAPI : MonoSingleton<InventoryAPI>, IAPI_DataCallback
{
    public IPromise DataCallback()
    {
        Promise promise = new Promise((resolve, reject) => 
        {
            // Read from a throwaway instance only to label exceptions with the endpoint name.
            string methodName = new InventoryMethodData().methodName;
            try
            {
                this.Data((code, message, inventoryData) =>
                {
                    if (API_Code.CodeIsSuccess(code))
                    {
                        Main.InventoryManager.modelContainer.SetInventoryData(inventoryData);
                        resolve();
                    }
                    else
                    {
                        reject(new DataMethodException(methodName, code, message));
                    }
                });
            }
            catch (Exception error)
            {
                reject(new DataMethodException(methodName, 500, error.Message));
            }
        });
        return promise;
    }

    public void Data(InventoryMethodData.DataCallback callback)
    {
        new InventoryMethodData{ monoBehaviour = this }.GetData(callback);
    }

    public void Equip(InventoryEquipRequest request, InventoryMethodEquip.EquipCallback callback)
    {
        (Main.GameManager.player.isTutorialComplete ? new InventoryMethodEquip { monoBehaviour = this } : new InventoryMethodEquipTutorial { monoBehaviour = this }).Equip(request, callback);
    }

    public void Fusion(InventoryFusionRequest request, InventoryMethodFusion.FusionCallback callback)
    {
        (Main.GameManager.player.isTutorialComplete ? new InventoryMethodFusion { monoBehaviour = this } : new InventoryMethodFusionTutorial { monoBehaviour = this }).Fusion(request, callback);
    }

    public void Sell(InventorySellRequest request, InventoryMethodSell.SellCallback callback)
    {
        new InventoryMethodSell { monoBehaviour = this }.Sell(request, callback);
    }
}
