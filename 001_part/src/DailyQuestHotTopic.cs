public class DailyQuestHotTopic {}
