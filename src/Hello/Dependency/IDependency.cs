/*
 * Contract for something that loads, is updated, and reports whether loading has finished.
 */
namespace Hello.Dependency
{
    public interface IDependency
    {
        bool isLoaded { get; }

        void Update();
        void Load();
    }
    
}//EOF namespace
