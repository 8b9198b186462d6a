/*
 * Loads a scene by name, or by this object's name with every "Rotation" removed, so "HomeRotation"
 * gives "Home".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

#pragma warning disable 0649

public class ChangeScene : MonoBehaviour
{

    public void SelectSceneFromObject() {

        string selectName = gameObject.name;
        string sceneName = selectName.Replace ("Rotation", string.Empty);

        SelectScene(sceneName);
    }

    public void SelectScene(string name) {
        SceneManager.LoadSceneAsync(name);
    }

}
