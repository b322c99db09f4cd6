/*
 * Adds testLoad2 on top of the loaded scenes at start, then three seconds later asynchronously
 * unloads testLoad1 by name.
 */
using MyGame.Logic.Signals.CString;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {
    private void Start() {
        SceneManager.LoadScene("testLoad2", LoadSceneMode.Additive);
        // Invoke finds the method by its name string, so renaming UnloadScene breaks this call
        // without a compile error.
        Invoke("UnloadScene", 3f);
    }

    private void UnloadScene() {
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName("testLoad1"));
    }
}
