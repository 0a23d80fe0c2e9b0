/*
 * Loads monster definitions. DataCallback wraps the callback-based Data request in an RSG promise
 * that stores the received EnemyData list in EnemyModelContainer and resolves on a success code.
 * Otherwise it rejects with a DataMethodException holding the method name, code and message, and
 * exceptions thrown out of the Data call reject with code 500.
 */
using RSG;
using System;

public class MonsterAPI : MonoSingleton<MonsterAPI>, IAPI_DataCallback
{
    public IPromise DataCallback()
    {
        Promise getEnemyPromise = new Promise(onResolveAndReject: (resolve, reject) =>
        {
            var methodName = new MonsterMethodData().methodName;
            try
            {
                Data(callback: (code, message, enemyList) =>
                {
                    if (API_Code.CodeIsSuccess(code))
                    {
                        EnemyModelContainer.Instance.SetEnemyListData(enemyList);
                        resolve();
                    }
                    else
                    {
                        reject(new DataMethodException(methodName, code, message));
                    }
                });
            }
            catch (Exception ex)
            {
                reject(new DataMethodException(methodName, 500, ex.Message));
            }
        });

        return getEnemyPromise;
    }

    public void Data(MonsterMethodData.DataCallback callback)
    {
        new MonsterMethodData { monoBehaviour = this }.GetData(callback);
    }
}
