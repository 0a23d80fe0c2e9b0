/*
 * Singleton MonoBehaviour front for skill calls. It creates a new method object for each call and
 * attaches itself as the coroutine host. Upgrade and submit use the tutorial variants until the
 * player's tutorial is complete. DataCallback wraps the skill data fetch in an RSG promise that
 * stores the list in the skill model container before resolving.
 */
using System;
using RSG;

public class SkillSubmitRequest
{
    public int memberSkillID;
}

public class SkillUpgradeRequest
{
    public Int32 skillID;
}

public class SkillAPI : MonoSingleton<SkillAPI>, 
    IAPI_DataCallback
{
    /// <summary>
    /// Resolves only after SetSkillList has run, so anything chained on the promise sees the new
    /// list. A failing code rejects with DataMethodException carrying that code, and an exception
    /// thrown while starting the request rejects with code 500.
    /// </summary>
    public IPromise DataCallback()
    {
        var promise = new Promise(
            delegate(Action resolve, Action<Exception> reject) {
                // This object is built only to read its method name for error reports; it sends
                // nothing.
                var methodName = new SkillMethodData().methodName;
                try {
                    Data(delegate(
                        int code, string message,
                        System.Collections.Generic.List<Skill> skillList) {
                        if (API_Code.CodeIsSuccess(code)) {
                            Main.SkillManager.modelContainer.SetSkillList(
                                skillList);
                            resolve();
                        } else {
                            reject(new DataMethodException(
                                methodName, code, message));
                        }
                    });
                } catch (Exception error) {
                    reject(new DataMethodException(
                        methodName, 500, error.Message));
                }
            });
        return promise;
    }

    public void Data(SkillMethodData.DataCallback callback)
    {
        // A new method instance per call keeps each request's stored callback separate.
        new SkillMethodData{monoBehaviour = this}.GetData(callback);
    }

    /// <summary>
    /// For example, with isTutorialComplete false the request goes to member.skill.upgrade.tutorial
    /// instead of member.skill.upgrade.
    /// </summary>
    public void Upgrade(SkillUpgradeRequest request, 
        SkillMethodUpgrade.UpgradeCallback callback)
    {
        (Main.GameManager.player.isTutorialComplete ? new SkillMethodUpgrade{monoBehaviour = this} : new SkillMethodUpgradeTutorial{monoBehaviour = this}).Upgrade(
            request, callback);
    }

    public void Submit(SkillSubmitRequest request, 
        SkillMethodSubmit.SubmitCallback callback)
    {
        (Main.GameManager.player.isTutorialComplete ? new SkillMethodSubmit{monoBehaviour = this} : new SkillMethodSubmitTutorial{monoBehaviour = this}).Submit(
            request, callback);
    }
}
