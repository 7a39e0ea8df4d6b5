using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Default
{
    /// <summary>
    /// Loading screen kept across scenes: Show fills it with the recipe picture, title and note and
    /// loads the scene; the loaded scene calls Hide once it is ready.
    /// </summary>
    public class LoadLevel : MonoBehaviour
    {
        [SerializeField]
        private Image image = null;
        [SerializeField]
        private Text title = null;
        [SerializeField]
        private Text note = null;

        private static LoadLevel instance;

        public static void Show(string scene, Sprite sprite = null, string title = "", string note = "")
        {
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<LoadLevel>("UI/LoadLevel"));
                DontDestroyOnLoad(instance.gameObject);
            }

            instance.image.sprite = sprite;
            // Without a picture the image is hidden rather than drawn as a blank rectangle.
            instance.image.gameObject.SetActive(sprite != null);
            instance.title.text = title;
            instance.note.text = note;
            instance.gameObject.SetActive(true);

            // The settings window may have paused the game.
            Time.timeScale = 1;
            SceneManager.LoadScene(scene);
        }

        public static void Hide()
        {
            if (instance != null)
                instance.gameObject.SetActive(false);
        }

        public static void RestartLevel()
        {
            Show(SceneManager.GetActiveScene().name);
        }
    }
}
