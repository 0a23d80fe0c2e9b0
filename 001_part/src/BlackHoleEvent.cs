public class BlackHoleEvent: TutorialEvent {
}
