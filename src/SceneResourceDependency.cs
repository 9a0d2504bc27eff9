/*
 * Base for dependencies that load a scene asynchronously and then take the first component of type
 * T found in it. A subclass's Load starts the load through BeginSceneLoad. Update must only be
 * polled after that, because it reads the load operation.
 */
using Hello.Dependency;
using Hello;
using UnityEngine;

public abstract class SceneResourceDependency<T> : IDependency where T : Component
{
    private string _scene = string.Empty;
    private AsyncOperation _loadOperation;
    protected SceneResourceDependency()
    {
    }

    public void Update()
    {
        // Once the load is done, every Update call searches again and passes the result, which may
        // be null, to SetResult. If isLoaded is then false, an error is logged.
        if (_loadOperation.isDone)
        {
            SetResult(UnityEngine.Object.FindObjectOfType(typeof(T)) as T);
            if (!isLoaded)
            {
                Debug.LogError("Could not find resource " + typeof(T).Name + " in scene " + _scene);
            }
        }
    }

    protected void BeginSceneLoad(string pScene, bool pAdditive)
    {
        // The assignment inside the call records the scene name for the error message in Update.
        _loadOperation = pAdditive ? Application.LoadLevelAdditiveAsync(_scene = pScene) : Application.LoadLevelAsync(_scene = pScene);
    }

    protected abstract void SetResult(T pResult);
    public abstract void Load();
    public abstract bool isLoaded { get; }
}
