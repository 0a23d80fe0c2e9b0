/*
 * Plain containers for tutorial progress: a list of entries, each holding a tutorial sequence type
 * and a completion flag that can be changed later, which defaults to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTutorials
{    
    public List<PlayerTutorial> playerTutorialList { get; private set; }

    public PlayerTutorials(List<PlayerTutorial> playerTutorialList)
    {
        this.playerTutorialList = playerTutorialList;
    }
}

public class PlayerTutorial
{
    public TutorialSequenceType sequenceType { get; private set; }
    public bool isComplete { get; set; }

    public PlayerTutorial (TutorialSequenceType sequenceType, bool isComplete = false)
    {
        this.sequenceType = sequenceType;
        this.isComplete = isComplete;
    }
}
