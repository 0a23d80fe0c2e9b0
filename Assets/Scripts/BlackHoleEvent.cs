/// <summary>
/// A tutorial event type that declares no members of its own.
/// </summary>
public class BlackHoleEvent: TutorialEvent {
}
