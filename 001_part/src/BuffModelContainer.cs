public class BuffModelContainer : Singleton<BuffModelContainer> {

    public BuffTypeData buffTypeData { get; set; }

    public BuffModelContainer() {}
}
