/*
 * On startup, initializes General, registers a new user with the server when no id is stored, and
 * shows the cartoon window once when General.cartoonShowed is set.
 */
using UnityEngine;
using System.Collections;

public class StartLoad : MonoBehaviour
{

    [SerializeField]
    private CartoonWindow cartoonWindow;
    
    void Start()
    {
        General.Init();
        UserInitValidate();
    }

    void UserInitValidate()
    {
        Debug.Log(General.GetId());
        // Registration is asynchronous, so the code below runs first and GetId stays null until
        // OnRegistrationUser stores the id.
        if (General.GetId() == null)
        {            
            RequestServer req = ApiServer.RegistrationUser();
            req.Completed += this.OnRegistrationUser;
            StartCoroutine(req.Execute());
            
        }

        if (General.cartoonShowed)
        {
            StartCoroutine(ShowCartoon());            
            // Cleared right away so the cartoon is started only once.
            General.cartoonShowed = false;
        }
    }

    IEnumerator ShowCartoon()
    {
        // Waits until the end of the current frame before opening the window.
        yield return new WaitForEndOfFrame();
        cartoonWindow.Show(null);
    }
    

    void OnRegistrationUser(RequestServer request)
    {
        // On failure nothing is stored, so the next launch tries to register again.
        if (request.error == null)
        {            
            var result = new RegistrationResponse(request.result);                        
            General.SetId(result.id);
        }
    }

}
