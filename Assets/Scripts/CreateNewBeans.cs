/// <summary>
/// Holds one character's chosen eye, hair and mouth names as strings.
/// </summary>
public class CreateNewBeans {
    public string eye { get; set; }
    public string hair { get; set; }
    public string mouth { get; set; }
}
