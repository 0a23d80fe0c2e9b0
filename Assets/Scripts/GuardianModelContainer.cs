/*
 * Holds guardian definitions as a singleton list with an index by refID. Lookups return the
 * results of Clone rather than the stored instances. SetGuardiansList or Clear must run first,
 * because guardiansDict is null until then.
 */
using System.Collections.Generic;

public class GuardianModelContainer : Singleton<GuardianModelContainer> {

    public int theSlotToUnlock = 0;

    public List<Guardians> guardiansList { get; private set; }
    public Dictionary<int, Guardians> guardiansDict { get; private set; }

    /////////////////////////////////////define////////////////////////////////////////////

    public GuardianModelContainer() { }

    /////////////////////////////////////methods///////////////////////////////////////////

    public void Clear() {
        SetGuardiansList(new List<Guardians>());
    }

    public void SetGuardiansList(List<Guardians> list) {
        guardiansList = list;

        guardiansDict = new Dictionary<int, Guardians>();
        for (int i = 0; i < guardiansList.Count; i++) {
            Guardians item = guardiansList[i];
            // refID is cast to int for the key, and a duplicate refID makes Add throw partway
            // through the loop.
            guardiansDict.Add((int)item.refID, item);
        }
    }

    public Guardians GetGuardianByRefID(int refID) {
        if (guardiansDict.ContainsKey(refID)) {
            return (Guardians)guardiansDict[refID].Clone();
        }
        throw new KeyNotFoundException("GuardianModelContainer.GetGuardianByID Not found key \"" + refID + "\" in guardiansDict.");
    }

    public GuardianLevel GetGuardianLevelByID(int id, int level) {
        if (guardiansDict.ContainsKey(id)) {
            Guardians guardian = guardiansDict[id];
            if (guardian.guardianLevelDict.ContainsKey(level)) {
                // When the guardian exists but has no entry for the requested level, it throws the
                // same KeyNotFoundException, naming only the id.
                return (GuardianLevel)guardian.guardianLevelDict[level].Clone();
            }
        }
        throw new KeyNotFoundException("GuardianModelContainer.GetGuardianLevelByID Not found key \"" + id + "\" in guardiansDict.");
    }

    public Guardians GetGuardianBySoulStone(SoulStone soulStone) {
        // Uses the soul stone's refId, so it throws when no guardian has that refID.
        return GetGuardianByRefID(soulStone.refId);
    }
}
