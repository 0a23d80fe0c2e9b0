/*
 * Exposes a server time sync on a singleton MonoBehaviour and wraps the parsed server time in
 * TimeSyncResult.
 */
using UnityEngine;
using System;

public class TimeSyncResult {
    public DateTime timeStamp;

    public TimeSyncResult(DateTime timeStamp) {
        this.timeStamp = timeStamp;
    }
}

public class TimeAPI : MonoSingleton<TimeAPI> {

    public void Sync(TimeMethodSync.Callback callback) {
        // A new method object for each call, with this singleton hosting the request coroutine.
        TimeMethodSync method = new TimeMethodSync();
        method.monoBehaviour = this;

        method.Sync(callback);
    }
}
