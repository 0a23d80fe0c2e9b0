/*
 * Singleton holding forced tutorials as a first-in, first-out queue and optional ones as a list,
 * both set by callers.
 */
using System.Collections.Generic;

public class TutorialModelContainer : Singleton<TutorialModelContainer> {
	public Queue<Tutorial> forceQueue { get; private set; }
	public List<Tutorial> freedomList { get; private set; }

	public void SetForceQueue(Queue<Tutorial> forceQueue) {
		this.forceQueue = forceQueue;
	}

	public void SetFreedomList(List<Tutorial> freedomList) {
		this.freedomList = freedomList;
	}
}
