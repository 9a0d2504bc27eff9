/*
 * On Start, loads the "Boot" level if no ApplicationRunner exists yet, then destroys its own
 * object in either case.
 */
using UnityEngine;

public class ApplicationStartup : MonoBehaviour {

    private ApplicationRunner runner
    {
        // Searches the loaded objects on every access; the result is not cached.
        get { return FindObjectOfType(typeof (ApplicationRunner)) as ApplicationRunner; }
    }

	void Start ()
	{
	    if (runner == null)
	    {
            Application.LoadLevel("Boot");
	    }
        Dispose();
	}

    private void Dispose()
    {
        Destroy(gameObject);
    }
}
