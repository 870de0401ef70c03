/*
 * Button handler: Play loads the scene named in Level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    [SerializeField] private string Level;
    public void Play()
    {
        SceneManager.LoadScene(Level);
    }

}
