/*
 * Asks the server for the current user's info and shows the name-entry panel with the native
 * keyboard only when the returned name is empty or null. A server error or an existing name hides
 * the panel, the keyboard object and the whole window instead. Start and CheckReg send the same
 * request and share OnRegistrationUser as the callback. UpdateName sends the typed name along with
 * the current coins. On success, OnUpdateUser hides the panel right away and closes the window one
 * second later through Wait; on failure it closes the window at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

namespace Assets.Scripts.UI.Windows 
{
    public class RegWindow : MonoBehaviour 
    {
        public Text input;
        public GameObject panel;
        public Text infoText;
        public GameObject Keyboard;

        /// <summary>
        /// Handle of the native touch keyboard opened when a name is needed; it is stored here but
        /// never read.
        /// </summary>
        TouchScreenKeyboard keyb;
        
        void Start () 
        {
            infoText.text = LanguageManager.Instance.GetTextValue("SET_NAME");

            RequestServer request = ApiServer.InfoUser(string.Empty);
            // The callback is attached before the coroutine starts, so a completion during the
            // first coroutine step still reaches the handler.
            request.Completed += OnRegistrationUser;
            StartCoroutine(request.Execute());
        }

        public void CheckReg()
        {
            RequestServer request = ApiServer.InfoUser(string.Empty);
            request.Completed += OnRegistrationUser;
            StartCoroutine(request.Execute());
        }

        public void ShowKeyboard()
        {
            Keyboard.SetActive(true);
        }

        void OnRegistrationUser (RequestServer request)
        {
            if (request.error == null) {
                InfoUserResponse response = new InfoUserResponse(request.result);
                // Both an empty and a null name count as not registered.
                if (response.name == string.Empty || response.name == null) {
                    panel.SetActive(true);
                    keyb = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, false, false, false, false);
                } else {
                    panel.SetActive(false);
                    gameObject.SetActive(false);
                    Keyboard.SetActive(false);
                }
            } else {
                panel.SetActive(false);
                gameObject.SetActive(false);
                Keyboard.SetActive(false);
            }
        }

        public void UpdateName ()
        {
            // An empty input sends nothing and gives no feedback.
            if (input.text != string.Empty) {
                string name = input.text;
                RequestServer request = ApiServer.UpdateUser(name, General.GetCoins(), 0, 0);
                request.Completed += OnUpdateUser;
                StartCoroutine(request.Execute());
            }
        }

        void OnUpdateUser (RequestServer request)
        {
            if (request.error == null) {
                Keyboard.SetActive(false);
                panel.SetActive(false);
                // The window stays active for one more second after the panel hides, then Wait
                // closes it.
                StartCoroutine(Wait());
            } else {
                Keyboard.SetActive(false);
                gameObject.SetActive(false);
            }
        }

        IEnumerator Wait()
        {
            yield return new WaitForSeconds(1);
            Keyboard.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
