/*
 * Singleton MonoBehaviour front for daily stage calls; it builds a new method object for each
 * request, with itself as the coroutine host. DataCallback wraps the daily stage fetch in an RSG
 * promise that stores the list in the stage model container before resolving, or rejects with
 * DataMethodException on a failing code. None of its calls switch to tutorial variants.
 */
using System;
using RSG;

public class StageDailyAPI : MonoSingleton<StageDailyAPI>,
    IAPI_DataCallback
{
    public IPromise DataCallback()
    {
        // This object is built only to read its name for error reports.
        var methodName = new StageDailyMethodData().methodName;
        var promise = new Promise(delegate(Action resolve, 
            Action<Exception> reject) {
            Data(delegate(int code, string message, 
                StageDailyData stageDailyData) {
                if (API_Code.CodeIsSuccess(code)) {
                    Main.StageManager.modelContainer.SetStageDailyList(
                        stageDailyData.stageDailyList);
                    resolve();
                } else {
                    reject(new DataMethodException(methodName, 
                        code, message));
                }
            });
        });
        return promise;
    }

    public void Data(StageDailyMethodData.DataCallback callback)
    {
        new StageDailyMethodData{monoBehaviour = this}.GetData(callback);
    }

    public void MemberData(StageDailyMethodMemberData.DataCallback callback)
    {
        new StageDailyMethodMemberData{monoBehaviour = this}.GetData(callback);
    }

    public void StageDailyStart(StageDailyStartRequest requestData, 
        StageDailyMethodStart.DataCallback callback)
    {
        new StageDailyMethodStart{monoBehaviour = this}.Start(requestData, 
            callback);
    }
        
    public void Submit(StageDailySubmitRequest requestData, 
        StageDailyMethodSubmit.DataCallback callback)
    {
        new StageDailyMethodSubmit{monoBehaviour = this}.Submit(requestData, 
            callback);
    }
}
