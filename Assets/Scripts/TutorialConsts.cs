/// <summary>
/// Holds equipID as a compile-time constant of 3, which is copied into each caller when it is
/// compiled.
/// </summary>
public class TutorialConsts {


    public const int equipID = 3;

}
