/*
 * Holds the player's guardian collection, their decks and their deck slots, and keeps lookup
 * dictionaries in step with the lists they index. The Set methods must run before any lookup,
 * because the dictionaries are built there and every getter reads them. Guardians are found by id
 * for deck contents and by refID for experience and level data. Decks are found by deckIndex.
 * UpdatePlayerGuardiansDeckList rebuilds deck contents from submitted guardian ids and then
 * reselects the active deck. Compare checks a server list against the local one to flag newly
 * obtained guardians.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerGuardians
{
    public GuardiansDeck selectedGuardianDeck { get; private set; }
    public List<Guardians> guardiansList { get; private set; }
    public Dictionary<int, Guardians> idGuardiansDict { get; private set; }
    public Dictionary<int, Guardians> refIdGuardiansDict { get; private set; }

    public List<GuardiansDeck> guardiansDeckList { get; private set; }
    public Dictionary<int, GuardiansDeck> deckIndexGuardiansDeckDict { get; private set; }
    public List<PlayerGuardianSlot> guardianSlots { get; private set; }

    public void SetPlayerGuardiansList(List<Guardians> guardiansList)
    {
        this.guardiansList = guardiansList;

        // Both maps are rebuilt from scratch on each call. A duplicate id or refID in the list
        // makes Add throw.
        this.idGuardiansDict = new Dictionary<int, Guardians>();
        this.refIdGuardiansDict = new Dictionary<int, Guardians>();
        this.guardiansList.ForEach(guardians =>
        {
            // A guardian with id 0 is left out of the id map, so GetPlayerGuardianByID cannot
            // reach it. It is still indexed by refID.
            if (guardians.id != 0)
            {
                idGuardiansDict.Add(guardians.id, guardians);
            }
            refIdGuardiansDict.Add(guardians.refID, guardians);
        });
    }

    public void SetPlayerGuardiansDeckList(List<GuardiansDeck> guardiansDeckList)
    {
        this.guardiansDeckList = guardiansDeckList;
        // The map is keyed by deckIndex, not by list position. A duplicate deckIndex throws.
        this.deckIndexGuardiansDeckDict = new Dictionary<int, GuardiansDeck>();

        this.guardiansDeckList.ForEach(guardianDeck =>
        {
            deckIndexGuardiansDeckDict.Add(guardianDeck.deckIndex, guardianDeck);
        });
    }

    public void SetPlayerGuardianSlotsList(List<PlayerGuardianSlot> guardianSlots)
    {
        this.guardianSlots = guardianSlots;
    }

    public void SetPlayerSelectedGuardianDeckByIndex(int index)
    {
        // Throws KeyNotFoundException when no deck has this deckIndex.
        selectedGuardianDeck = GetPlayerGuardianDeckByIndex(index);
    }

    public void SetPlayerSelectedGuardianDeck(GuardiansDeck guardianDeck)
    {
        selectedGuardianDeck = guardianDeck;
    }

    public void AddGuardianToDeckSlot(Guardians newGuardian, int deskIndex, int slotIndex)
    {
        var lastDeck = GetPlayerGuardianDeckByIndex(deskIndex);
        // Any slotIndex at or past the end appends instead, so the guardian lands at position
        // Count and not at slotIndex. For example, slotIndex 5 on a 3-entry deck makes it entry 3.
        if (slotIndex >= lastDeck.guardiansList.Count)
        {
            lastDeck.guardiansList.Add(newGuardian);
        }
        else if (slotIndex >= 0 && lastDeck.guardiansList[slotIndex] == null)
        {
            // Only an empty (null) slot is filled. An occupied slot, or a negative index, leaves
            // the deck unchanged.
            lastDeck.guardiansList[slotIndex] = newGuardian;
        }
    }

    public void RemoveGuardianFromDeckSlot(int deskIndex, int slotIndex)
    {
        var lastDeck = GetPlayerGuardianDeckByIndex(deskIndex);
        if (slotIndex < lastDeck.guardiansList.Count)
        {
            // RemoveAt shifts later guardians down one position and shortens the list. It does not
            // leave a null gap.
            lastDeck.guardiansList.RemoveAt(slotIndex);
        }
    }

    public Guardians GetPlayerGuardianByID(int id)
    {
        if (idGuardiansDict.ContainsKey(id))
        {
            return idGuardiansDict[id];
        }
        else
        {
            throw new KeyNotFoundException("PlayerGuardians.GetGuardianByID Not found key " + "\"" + id + "\"" + " in guardiansDict.");
        }
    }

    public Guardians GetPlayerGuardianByRefID(int refId)
    {
        if (refIdGuardiansDict.ContainsKey(refId))
        {
            return refIdGuardiansDict[refId];
        }
        else
        {
            throw new KeyNotFoundException("PlayerGuardians.GetPlayerGuardianByRefID Not found key " + "\"" + refId + "\"" + " in guardiansDict.");
        }
    }

    public GuardiansDeck GetPlayerGuardianDeckByIndex(int index)
    {
        // Unlike the guardian getters, this relies on the dictionary indexer, which throws its own
        // KeyNotFoundException for a missing index.
        return deckIndexGuardiansDeckDict[index];
    }

    public GuardianLevel GetGuardianLevelByRefID(int refId, int level)
    {
        if (refIdGuardiansDict.ContainsKey(refId))
        {
            var guardian = refIdGuardiansDict[refId];
            if (guardian.guardianLevelDict.ContainsKey(level))
            {
                // Returns a clone, so changes to the result do not touch the guardian's level
                // table. An unknown refID or level gives null rather than an exception.
                return (GuardianLevel)guardian.guardianLevelDict[level].Clone();
            }
        }
        return null;
    }

    public int GetSlotUnlocked()
    {
        int unlocked = 0;
        var slot = guardianSlots;
        slot.ForEach(slotUnlocked =>
        {
            if (slotUnlocked.isUnlock)
            {
                unlocked++;
            }
        });

        return unlocked;
    }

    public bool AddGuardianExp(int id, int val)
    {
        // Throws when the refID is unknown.
        Guardians gd = GetPlayerGuardianByRefID(id);
        if (gd.IsNotNull())
        {
            gd.soul += val;
            GuardianLevel guardianLevel = gd.GetNextGuardianLevel();
            // At most one level is gained per call, and the overflow is carried over. For example,
            // soul 80 plus val 30 against maxSoul 100 gives soul 10 and one more level, and
            // returns true. With soul 230 the guardian still gains only one level and keeps 130.
            if (guardianLevel.IsNotNull() && gd.soul >= guardianLevel.maxSoul && gd.level < guardianLevel.level)
            {
                int soul = gd.soul - guardianLevel.maxSoul;
                gd.soul = soul;
                gd.level++;
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public int CheckGuardianObtained()
    {
        // Counts guardians with level above 0. Level 0 marks a guardian not yet obtained, as
        // Compare also assumes.
        return guardiansList.FindAll(x=>x.level > 0).Count;
    }

    public void UpdatePlayerGuardianList(Guardians gd)
    {
        // Replaces the entry with a matching refID. The two dictionaries are not rebuilt, so they
        // still hold the old object.
        int index = guardiansList.FindIndex(x => x.refID == gd.refID);
        guardiansList[index] = gd;
    }

    public void UpdatePlayerGuardiansDeckList(GuardianSubmitData guardianSubmitData)
    {
        // Guardian Deck
        for (int i = 0; i < guardianSubmitData.guardianDeckIDList.Count; i++)
        {
            var deck = guardiansDeckList[i];
            deck.guardiansList.Clear();

            var guardianIDs = guardianSubmitData.guardianDeckIDList[i];
            for (int j = 0; j < guardianIDs.Count; j++)
            {
                int guardianID = guardianIDs[j];
                // Ids go through the id map, so an unknown or zero id throws here.
                deck.guardiansList.Add(GetPlayerGuardianByID(guardianID));
            }
            // Each deck is padded with null entries to at least three slots. For example, ids [5]
            // give [g5, null, null], and AddGuardianToDeckSlot can later fill those nulls.
            while (deck.guardiansList.Count < 3)
            {
                deck.guardiansList.Add(null);
            }
        }
        // Set
        SetPlayerGuardiansDeckList(guardiansDeckList);
        SetPlayerSelectedGuardianDeckByIndex(guardianSubmitData.selectedGuardianDeckIndex);
    }

    public void UpdatePlayerGuardianSlots(int guardianSlotUnlock)
    {
        // Unlocks the first guardianSlotUnlock slots in list order. It never locks any slot, and a
        // count above the slot total throws.
        for (int i = 0; i < guardianSlotUnlock; i++)
        {
            guardianSlots[i].isUnlock = true;
        }
    }    

    public PlayerNotificationNewGuardian Compare(List<Guardians> serverGuardian)
    {
        var newGuardian = new PlayerNotificationNewGuardian();

        serverGuardian.ForEach(serverGd =>
        {
            var playerGuardian = guardiansList.Find(playerGd => playerGd.refID == serverGd.refID);
            // Sets the flag when a guardian is at level 0 locally and at level 1 on the server. A
            // server guardian with no local refID match makes playerGuardian null here.
            if(playerGuardian.level == 0 && serverGd.level == 1)
            {
                newGuardian.newGuardian = true;
            }
        });

        return newGuardian;        
    }
}
