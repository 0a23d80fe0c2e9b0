/// <summary>
/// Player name and appearance parts, plus a request holding name, hair, upper face, lower face and
/// gender, whose constructor copies each argument into its field.
/// </summary>
public class MemberCreateData
{
    public string playerName;
    public string playerHair;
    public string playerUpperFace;
    public string playerLowerFace;
}

public class MemberCreateRequest
{
    public string name;
    public string hair;
    public string upperFace;
    public string lowerFace;
    public Gender gender;

    public MemberCreateRequest(string name, string hair, string upperFace, string lowerFace, Gender gender)
    {
        this.name = name;
        this.hair = hair;
        this.upperFace = upperFace;
        this.lowerFace = lowerFace;
        this.gender = gender;
    }
}
