/*
 * Tutorial event data holding the NPC's lines, its emotion and two animation flags.
 */
using System.Collections.Generic;

public class NPCEvent : TutorialEvent {
	public List<string> npcSpeak = new List<string>();

	public TutorialEventLists.NPCEMotion emotion;

	public bool speakAnimation;
	public bool npcAnimation;
}
