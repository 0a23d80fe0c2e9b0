/*
 * Loads the in-app catalogue in a promise. On a success code it stores the coin, diamond and
 * energy lists on the purchase manager and then initialises its store products. Purchase creates a
 * fresh InAppMethodPurchase per call, bound to this component.
 */
using System;
using UnityEngine;
using RSG;

public class InAppPurchaseAPI : MonoSingleton<InAppPurchaseAPI>, IAPI_DataCallback
{
    public IPromise DataCallback()
    {
        IPromise promise = new Promise((resolve, reject) =>
        {
            var methodName = new InAppMethodData().methodName;
            // Only exceptions thrown while the request is being started are caught here, and they
            // reject with code 500.
            try
            {
                Data(delegate (int code, string message, InAppDataResult iapData)
                {
                    if (API_Code.CodeIsSuccess(code))
                    {
                        Main.InAppPurchaseManager.coinList = iapData.coins;
                        Main.InAppPurchaseManager.diamondList = iapData.diamonds;
                        Main.InAppPurchaseManager.energyList = iapData.energies;
                        // Runs after all three lists are assigned, so the store setup sees this
                        // reply's products.
                        Main.InAppPurchaseManager.InitInAppStoreProduct();
                        resolve();
                    }
                    else
                    {
                        reject(new DataMethodException(methodName, code, message));
                    }
                });
            }
            catch (Exception e)
            {
                reject(new DataMethodException(methodName, 500, e.Message));
            }
        });
        return promise;
    }

    public void Data(InAppMethodData.DataCallback callback)
    {
        var method = new InAppMethodData();
        method.monoBehaviour = this; //授權
        method.GetData(callback);
    }

    public void Purchase(InAppPurchaseRequire require, InAppMethodPurchase.DataCallback callback)
    {
        var method = new InAppMethodPurchase();
        method.monoBehaviour = this;
        method.GetData(require, callback);
    }
}
