/*
 * Binds one shared SceneService, which holds a single integer, into the scene's Zenject container.
 */
using Zenject;

public class SceneInstallerForTest : MonoInstaller<SceneInstallerForTest>
{
    public override void InstallBindings()
    {
        Container.Bind<SceneService>().AsSingle();
    }
}

public class SceneService
{
    public int testNumber;
}
