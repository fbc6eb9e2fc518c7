/*
 * Survives scene loads. At start it logs into Kii Cloud with the username and password set in the
 * inspector, and falls back to registering that account with the email if login fails. loggedIn
 * becomes true only after a successful login; registering does not set it.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class LogIn : MonoBehaviour
{
    public bool loggedIn;
    public string username;
    public string password;
    public string email;
     
    void Start ()
    {
        DontDestroyOnLoad(gameObject);
        LoggingIn();
    }

    void LoggingIn()
    {
        // Any error, network or otherwise, leads to SignUp rather than a retry.
        KiiUser.LogIn(username, password, (user, e) => {
            // Handle error or continue to main page.
            Debug.Log("log in");
            if (e != null)
            {
                Debug.Log("asking for signup");
                SignUp();
            }
            else
            {
                loggedIn = true;
                print("signed in");
            }
        });
    }

    public void SignUp()
    {
        KiiUser.Builder builder = KiiUser.BuilderWithName(username);
        builder.WithEmail(email);
        KiiUser user = builder.Build();
        user.Register(password, (registeredUser, e) =>
        {
            // e!=null when register() failed
            if (e != null)
            {
                //error
                Debug.Log("error adding user");
                return;
            }else{
                // e == null, the user was registered successfully.
                Debug.Log("user added");
            }
        });
    }
}
