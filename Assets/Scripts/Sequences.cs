/*
 * Get turns one sequence's spec string into a fresh list of steps on every call. It splits the
 * spec at the bar, then walks the space-separated steps. For each step it takes off the "@Scene"
 * suffix first, then the ":kind" suffix. CreateEvent picks the event class and kind from that
 * suffix. Get then fills in the step's key and its scene: the suffix scene when there is one,
 * otherwise the spec's leading scene.
 */
using System;
using System.Collections.Generic;

namespace TutorialEventLists
{
	// The steps of each tutorial sequence, in order: "key", "key:N" when the NPC talks first, "key:S" for the save point; "@Scene" when the step belongs to another scene.
	public static class Sequences
	{
		/// <summary>
		/// Keyed by sequence type: a type missing here makes Get throw KeyNotFoundException. The
		/// text before the bar must be a GameManager.Scene member name, because Get parses it with
		/// Enum.Parse.
		/// </summary>
		static readonly Dictionary<TutorialSequenceType, string> specs = new Dictionary<TutorialSequenceType, string>
		{
			{ TutorialSequenceType.GamePlay, "Game|GamePlay_0 GamePlay_1 GamePlay_2 GamePlay_3 GamePlay_4:N GamePlay_5 GamePlay_6 GamePlay_7:N GamePlay_8 GamePlay_9 GamePlay_10 GamePlay_11 GamePlay_12:N GamePlay_12.5 GamePlay_13 GamePlay_14 GamePlay_15 GamePlay_16 GamePlay_16.5:N GamePlay_17 GamePlay_18 GamePlay_19:N GamePlay_20 GamePlay_21 GamePlay_22 GamePlay_23 GamePlay_24 GamePlay_25 GamePlay_26:N GamePlay_27 GamePlay_28 GamePlay_29:N GamePlay_29.1 GamePlay_30 GamePlay_31:N GamePlay_31.5 GamePlay_32 GamePlay_33 GamePlay_34:N GamePlay_35:N GamePlay_36 GamePlay_37" },
			{ TutorialSequenceType.CreateCharacter, "CreateNew|CreateCharacter_0:N CreateCharacter_1:N CreateCharacter_2 CreateCharacter_Save:S" },
			{ TutorialSequenceType.OpenGacha, "Shop|Shop_0:N Shop_1 Shop_2 Shop_2.5 Shop_3 Shop_3.5 Shop_4:N Shop_5 Shop_6 Shop_6.5 Shop_7 Shop_8 Shop_8.5 OpenGacha_Save:S Shop_9:N Shop_10" },
			{ TutorialSequenceType.GuardianSubmit, "Guardians|Guardian_0:N Guardian_1 Guardian_2:N Guardian_3:N Guardian_4 Guardian_5:N Guardian_6 Guardian_7 GuardianSubmit_Save:S@Home" },
			{ TutorialSequenceType.EquipNewbieSword, "Inventory|Inventory_0:N Inventory_1 Inventory_2 Inventory_3 EquipNewbieSword_Save:S" },
			{ TutorialSequenceType.Fusion, "Inventory|Inventory_4:N Inventory_5:N Inventory_6 Inventory_7:N Inventory_8:N Inventory_9 Inventory_10 Inventory_11:N Inventory_12 Inventory_13 Inventory_14:N Inventory_15 Inventory_16 Inventory_17 Fusion_Save:S" },
			{ TutorialSequenceType.Sell, "Inventory|Inventory_18:N Inventory_18.1 Inventory_19 Inventory_20 Inventory_20.1 Inventory_21 Inventory_22 Inventory_23 Inventory_24 Inventory_25 Inventory_26 Sell_Save:S Inventory_27:N Inventory_28 Inventory_29" },
			{ TutorialSequenceType.SkillUpgrade, "Skill|Skill_0:N Skill_1 Skill_2 Skill_3 SkillUpgrade_Save:S" },
			{ TutorialSequenceType.SkillSubmit, "Skill|Skill_4:N Skill_5 SkillSubmit_Save:S Skill_6 Skill_7:N Skill_8" },
			{ TutorialSequenceType.TrainingSubmit, "Training|Training_0:N Training_1 TrainingSubmit_Save:S Training_2:N Training_3:N Training_4 Training_5:N Training_6:N Training_7 Training_8" },
			{ TutorialSequenceType.WorldMap, "World|WorldMap_0:N WorldMap_1 WorldMap_2 WorldMap_3 WorldMap_4 WorldMap_5 WorldMap_6" },
			{ TutorialSequenceType.Friend, "Friends|Friend_0:N Friend_1 Friend_2 Friend_3 Friend_4 Friend_5" }
		};

		public static List<TutorialEvent> Get(TutorialSequenceType sequenceType)
		{
			// In every spec here the steps hold no bar, so spec[0] is the default scene name and
			// spec[1] the step list.
			string[] spec = specs[sequenceType].Split('|');
			List<TutorialEvent> events = new List<TutorialEvent>();
			foreach (string step in spec[1].Split(' '))
			{
				// Example: "GuardianSubmit_Save:S@Home" gives "GuardianSubmit_Save:S" and "Home".
				// The scene comes off before the colon split, so that split sees only key and
				// kind.
				string[] parts = step.Split('@');
				string[] keyAndKind = parts[0].Split(':');
				// A step with no colon, such as "GamePlay_1", gets an empty kind and so becomes an
				// Action.
				TutorialEvent tutorialEvent = CreateEvent(keyAndKind[0], keyAndKind.Length > 1 ? keyAndKind[1] : string.Empty);
				// The key keeps any dot suffix, such as "GamePlay_12.5"; TutorialManager passes
				// this key to the scene's callback.
				tutorialEvent.key = keyAndKind[0];
				// Enum.Parse throws on a name that is not a scene, so one wrong name fails the
				// whole Get call.
				tutorialEvent.scene = (GameManager.Scene)Enum.Parse(typeof(GameManager.Scene), parts.Length > 1 ? parts[1] : spec[0]);
				events.Add(tutorialEvent);
			}
			return events;
		}

		/// <summary>
		/// Only "N" gives a talking NPCEvent. Its single speech entry is "tutorial_" plus the key,
		/// e.g. "tutorial_Shop_0". "S" gives a Save BlackHoleEvent, and any other kind an Action.
		/// </summary>
		static TutorialEvent CreateEvent(string key, string kind)
		{
			if (kind == "N")
			{
				// TutorialManager.SpeakNext reads speakAnimation when it speaks each line.
				NPCEvent npcEvent = new NPCEvent { type = SequenceType.Talk, speakAnimation = true, npcAnimation = true };
				npcEvent.npcSpeak.Add("tutorial_" + key);
				return npcEvent;
			}
			return new BlackHoleEvent { type = kind == "S" ? SequenceType.Save : SequenceType.Action };
		}
	}
}
