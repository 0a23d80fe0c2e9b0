// The scene's holder of sound effect sources; they go with the scene.
public class SceneSoundUtil : MonoInstance<SceneSoundUtil>
{
}
